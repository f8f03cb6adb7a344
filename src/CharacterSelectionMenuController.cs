/*
 * Drives the new-game character screen. The two characters slide in from beyond the screen edges,
 * and clicking one enlarges it, plays its greeting, attaches the particle effect and brings in the
 * name field and start button. The start button and the tutorial prompt's two buttons all call
 * StartGame. StartGame rejects a name an existing profile already uses, shows the tutorial prompt
 * on its first success, and on the next call creates the profile, stores gender and name, copies
 * the template database and starts the loading scene. _chosenGender and _spawnTutorialBox carry
 * state between these clicks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Dranorel;
using Dranorel.Utility;

public class CharacterSelectionMenuController : MonoBehaviour
{

    /// <summary>
    /// The value is saved as an integer under Character.Gender, so FEMALE is stored as 0 and MALE
    /// as 1; reordering the members changes the stored numbers.
    /// </summary>
    enum ChosenGender { FEMALE , MALE, NONE}

    public SplashScene SScene;

    #region GAMEOBJECT_FIELD
    private ChosenGender _chosenGender = ChosenGender.NONE;
    public GameObject MaleCharacter;
    public GameObject FemaleCharacter;
    #endregion GAMEOBJECT_FIELD

    #region INPUT_CONTROLS
    public UIInput NameInput;
    public UIButton StartButton;
    #endregion INPUT_CONTROLS

    #region PRIVATE_ICON_POS
    private Vector3 _maleIconInitPos;
    private Vector3 _femaleIconInitPos;

    private Vector3 _startIconPos;

    private Vector3 _inputSelectionInitPos;

    private Camera _uiCamera;
    #endregion PRIVATE_ICON_POS

    #region EXPOSED_VARIABLE
    /// <summary>
    /// Multiplied into the selected character's localScale and divided out again when the other
    /// character is picked, so a scale of 1 becomes 1.5 and then returns to 1.
    /// </summary>
    public float CharacterScale = 1.5f;

    public GameObject CharacterSelectionParticle;
    public float ParticleOffsetLocalY = 100;
    #endregion EXPOSED_VARIABLE

    #region BACKGROUND
    public GameObject CharSelectionBg;
    #endregion BACKGROUND

    #region DUPLICATE_SERIALIZE_PLAYER_NAME
    public GameObject PopUpNameUsed;
    private UIButton PopUpNameUsedBtn;
    /// <summary>
    /// Filled once in Awake, so uniqueness checks compare against the profile names that existed
    /// when the scene loaded.
    /// </summary>
    private List<string> _nameList = new List<string>();
    #endregion DUPLICATE_SERIALIZE_PLAYER_NAME

    #region DEFAULT_NAME
    public string DefaultName;
    #endregion DEFAULT_NAME

    #region UNITY API
    /// <summary>
    /// Removes the click handlers added in Start so these objects no longer call into the destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        UIEventListener.Get(this.MaleCharacter).onClick -= ChosenMale;
        UIEventListener.Get(this.FemaleCharacter).onClick -= ChosenFemale;
        UIEventListener.Get(this.StartButton.gameObject).onClick -= StartGame;

        UIEventListener.Get(this.PopUpNameUsedBtn.gameObject).onClick -= ConfirmNameUsed;

        // reset validator
        this.NameInput.validator = null;
    }

    /// <summary>
    /// Runs before Start, so the background is already transparent when Start fades its alpha up to
    /// 1 over one second, and the popup button exists before Start subscribes to it.
    /// </summary>
    void Awake()
    {
        // level initial color of background
        CharSelectionBg.renderer.material.color = new Color(1, 1, 1, 0);

        // attach name validator to player input name
        NameInput.validator = NguiInputValidator.AlphaNumericWithoutSpace;

        // grap all profile names
        _nameList = Dranorel.ProfileManager.GetAllProfileNames();

        // pop up button
        PopUpNameUsedBtn = PopUpNameUsed.GetComponentInChildren<UIButton>();

        if (PopUpNameUsedBtn == null)
        {
            Debug.LogError("Cannot find pop up button!");
        }
    }

	void Start ()
    {
        TutorialSkipMenu.SetActive(false);

        // The editor-placed positions are captured before InitPos overwrites them, because they
        // are the targets the slide-in tweens return to.
        this._maleIconInitPos = MaleCharacter.transform.position;
        this._femaleIconInitPos = FemaleCharacter.transform.position;
        this._inputSelectionInitPos = NameInput.transform.position;
        this._startIconPos = this.StartButton.transform.position;

        this._uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

        InitPos();

        UIEventListener.Get(this.MaleCharacter).onClick += ChosenMale;
        UIEventListener.Get(this.FemaleCharacter).onClick += ChosenFemale;
        UIEventListener.Get(this.StartButton.gameObject).onClick += StartGame;

        UIEventListener.Get(this.PopUpNameUsedBtn.gameObject).onClick += ConfirmNameUsed;

        this.NameInput.onSubmit += TextOnSubmit;
        this.NameInput.text = DefaultName;

        // The button stays hidden until SpawnStartButton shows it after a character is chosen.
        StartButton.gameObject.SetActive(false);

        AnimateSelection();
        // Both characters start on the looping Idle1 animation; a selection switches the chosen
        // one to Harlo.
        SetAnimationDummy(ChosenGender.MALE, "Idle1");
        SetAnimationDummy(ChosenGender.FEMALE, "Idle1");
        CharacterSelectionParticle.SetActive(false);

        PopUpNameUsed.SetActive(false);

        iTween.FadeTo(CharSelectionBg, 1, 1);
    }
    #endregion UNITY API

    #region INTERNAL_LOGIC
    private void InitPos()
    {
        // Viewport (0,0) and (1,1) are opposite screen corners in world space; only their x values
        // are used, to find the left and right screen edges.
        Vector3 topLeft = this._uiCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
        Vector3 rightBottom = this._uiCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));

        // here's the description of this algorithm
        // 1. set icon to init position
        // 2. let world camera scale do the magic


		// Animate both icons to initial position
		MaleCharacter.transform.position = new Vector3(topLeft.x - MaleCharacter.collider.bounds.extents.x, _maleIconInitPos.y, _maleIconInitPos.z);
        // Offsetting by half the collider width puts each object just beyond an edge. The male
        // character goes past the left edge; the female character, name field and start button go
        // past the right. Each keeps its original y and z, so the later tweens move it only
        // horizontally.
        FemaleCharacter.transform.position = new Vector3(rightBottom.x + FemaleCharacter.collider.bounds.extents.x, _femaleIconInitPos.y, _femaleIconInitPos.z);
		
		// Animate button and input to inital position
        NameInput.transform.position = new Vector3(rightBottom.x + NameInput.collider.bounds.extents.x, _inputSelectionInitPos.y, _inputSelectionInitPos.z);
		Debug.Log("[NEW_GAME] Play button Y " + gameObject.transform.position.y);
        StartButton.transform.position = new Vector3(rightBottom.x + StartButton.collider.bounds.extents.x, _startIconPos.y, _startIconPos.z);
    }

    public void AnimateSelection()
    {
        // Both tweens last two seconds and end at the positions captured in Start.
        iTween.MoveTo(MaleCharacter, _maleIconInitPos, 2f);
        iTween.MoveTo(FemaleCharacter, _femaleIconInitPos, 2f);
    }

    private void SetAnimationDummy(ChosenGender gender, string animationName)
    {
        // NONE matches neither branch and changes nothing.
        if (gender == ChosenGender.MALE)
        {
            MaleCharacter.GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(animationName, true);
        }
        else if (gender == ChosenGender.FEMALE)
        {
            FemaleCharacter.GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(animationName, true);
        }
    }

    private void ChosenMale(GameObject go)
    {
        // Clicking the already selected character does nothing, so the scale is multiplied only
        // once per selection.
        if (_chosenGender != ChosenGender.MALE)
        {
            // Undo the other character's enlargement and greeting before enlarging this one.
            if (_chosenGender == ChosenGender.FEMALE)
            {
                FemaleCharacter.transform.localScale /= CharacterScale;
                SetAnimationDummy(ChosenGender.FEMALE, "Idle1");
            }
            // Called before _chosenGender is assigned, because AnimateInputBox moves the name
            // field only while the gender is still NONE, that is, on the first pick.
            AnimateInputBox();
            _chosenGender = ChosenGender.MALE;
            go.transform.localScale *= CharacterScale;
            SetAnimationDummy(ChosenGender.MALE, "Harlo");
            MoveParticle(go, 1f);
            SpawnStartButton();
        }
    }

    /// <summary>
    /// Mirrors ChosenMale with the two characters' roles swapped.
    /// </summary>
    private void ChosenFemale(GameObject go)
    {
        if (_chosenGender != ChosenGender.FEMALE)
        {
            if (_chosenGender == ChosenGender.MALE)
            {
                MaleCharacter.transform.localScale /= CharacterScale;
                SetAnimationDummy(ChosenGender.MALE, "Idle1");
            }
            AnimateInputBox();
            _chosenGender = ChosenGender.FEMALE;
            go.transform.localScale *= CharacterScale;
            SetAnimationDummy(ChosenGender.FEMALE, "Harlo");
            MoveParticle(go, 1f);
            SpawnStartButton();
        }
    }

    private void MoveParticle(GameObject targetObj, float zDepth)
    {
        if (!CharacterSelectionParticle.activeSelf)
            CharacterSelectionParticle.SetActive(true);

        // Parenting makes the effect follow the chosen character. The local offset, (0, 100, 1)
        // with the defaults, is in that character's local space and so is scaled with it.
        CharacterSelectionParticle.transform.parent = targetObj.transform;
        CharacterSelectionParticle.transform.localPosition = new Vector3(0, 0, zDepth) + Vector3.up * ParticleOffsetLocalY;
    }

    private void AnimateInputBox()
    {
        // move back player input name to original position
        if (_chosenGender == ChosenGender.NONE)
            iTween.MoveTo(NameInput.gameObject, _inputSelectionInitPos, 1f);
    }
    #endregion INTERNAL_LOGIC

    private bool IsUniqueName(string inputName)
    {
        // An empty name is checked as DefaultName, since StartGame substitutes that name before
        // creating the profile.
        if (inputName == string.Empty)
        {
            inputName = DefaultName;
            Debug.Log("Player did not enter name at all: "+inputName);
        }

        if (_nameList.Count == 0)
            return true;

        for (int i = 0; i < _nameList.Count; i++)
        {
            // The comparison is exact and case-sensitive, so a name differing only in letter case
            // counts as unique.
            if (inputName == _nameList[i]) //fail test
                return false;
        }
        return true;
    }

    /// <summary>
    /// Closing the popup re-enables the colliders that StartGame disabled when it showed the popup.
    /// </summary>
    void ConfirmNameUsed(GameObject go)
    {
        PopUpNameUsed.SetActive(false);
        ActivateAllCollider();
    }

    void TextOnSubmit(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            NameInput.text = DefaultName;
        }
    }

    void SpawnStartButton()
    {
		Debug.Log("start to spawn Play button");
        // Needs a non-empty name and a still-hidden button, so switching characters after the
        // first pick does not replay the slide-in.
        if (StartButton.gameObject.activeSelf == false  && string.IsNullOrEmpty(NameInput.text) == false)
        {
			Debug.Log("Animate play button");
            //spawn button
            StartButton.gameObject.SetActive(true);
            iTween.MoveTo(StartButton.gameObject, _startIconPos, 2);
        }
    }

    #region Spawn Tutorial Prompt Box
    /// <summary>
    /// _spawnTutorialBox makes StartGame show the prompt only on its first successful call;
    /// _skipTutorial records which prompt button was pressed, for use on the next call.
    /// </summary>
    private bool _spawnTutorialBox = false;
    private bool _skipTutorial = false;
    public GameObject TutorialSkipMenu;

    void SpawnTutoriaPrompt()
    {
        TutorialSkipMenu.SetActive(true);

        TutorialSkipController menuController = TutorialSkipMenu.GetComponent<TutorialSkipController>();
        // Both handlers call StartGame again, which then passes the prompt check and creates the
        // profile.
        UIEventListener.Get(menuController.AcceptButton).onClick += AcceptTutorial;
        UIEventListener.Get(menuController.DeniedButton).onClick += DenyTutorial;
    }

    private void DenyTutorial(GameObject go)
    {
        _skipTutorial = true;
        StartGame(go);
    }

    private void AcceptTutorial(GameObject go)
    {
        _skipTutorial = false;
        StartGame(go);
    }
    #endregion

    private void DeactivateAllCollider()
    {
        MaleCharacter.collider.enabled = false;
        FemaleCharacter.collider.enabled = false;
		NameInput.collider.enabled = false;
        StartButton.collider.enabled = false;
    }

    private void ActivateAllCollider()
    {
        MaleCharacter.collider.enabled = true;
        FemaleCharacter.collider.enabled = true;
        NameInput.collider.enabled = true;
        StartButton.collider.enabled = true;
    }

    void StartGame(GameObject go)
    {
        // check if name is unique, if not pop up pure violence
        if (!IsUniqueName(NameInput.text))
        {
            Debug.Log("That name already used!!");
            PopUpNameUsed.SetActive(true);
            DeactivateAllCollider();
            return;
        }


        // On the first pass this shows the tutorial prompt and locks the selection controls; the
        // game starts only when a prompt button calls back in.
        if (_spawnTutorialBox == false)
        {
            SpawnTutoriaPrompt();
            _spawnTutorialBox = true;
            DeactivateAllCollider();
            return;
        }

        // create new bookmark file
        // copy profile txt from private ---> persistent
		// change db name of profile based on player input name
        MaleCharacter.collider.enabled = false;
        FemaleCharacter.collider.enabled = false;
		NameInput.collider.enabled = false;
		
        string oldName = DefaultName;

        if (string.IsNullOrEmpty(NameInput.text))
            NameInput.text = oldName;

        Dranorel.ProfileManager.CreatePath(Dranorel.ProfileManager.CurrProfileType, NameInput.text);


		Debug.Log("[CHARACTER_SELECTION]Path: " + Apps.Paths.Public);
		Configure.Bootstrap();

        if (_skipTutorial)
        {
            Configure.SetTutorialKey();
        }

		// The start button appears only after ChosenMale or ChosenFemale has run, so a gender has
		// been picked by this point.
		Configure.SetInt("Character.Gender", (int)_chosenGender);
		Configure.SetString("DB.Player", NameInput.text);
		
		// oldName is reused as the destination file path: the public path followed by the player
		// name just stored under DB.Player.
		oldName = Apps.Paths.Public + Configure.GetString("DB.Player", NameInput.text);
		
		// The template users.sqlite is copied with overwrite set, so any existing file at that
		// path is replaced.
		File.Copy(Apps.Paths.Private + "Skeleton/users.sqlite", oldName, true);
		// Flush follows all the configuration writes above.
		Configure.Flush();
		
        // The splash scene object is activated before its loading is started.
        SScene.gameObject.SetActive(true);
        SScene.InitateLoadingScene();
    }
}
