/*
 * Drives the sky background through a chain of BackgroundState objects. Start activates
 * StartState, and whenever the tick count is a multiple of the current state's TimeToTransition
 * (and its IsEnd is false), the current state fades out and its TargetBackground becomes current.
 * Entering a state named Night2, Morning or Evening toggles the night star particles or starts a
 * bird-spawning coroutine. Every state object that becomes active is recorded in a list, so that
 * each new day can deactivate all of them except StartState. The class also owns a lazily created
 * Dimmer, shared through Dim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dranorel;
using Dranorel.Event;

public class BackgroundManager : DranorelBehaviour {
    #region members
    public bool useDimmer;


    public GameObject SunPrefab;
    public GameObject MoonPrefab;

    public UIPanel TargetPanel;

    public BackgroundState StartState;
    /// <summary>
    /// Moves along TargetBackground links as states change, and ResetBackground puts it back to
    /// StartState.
    /// </summary>
    private BackgroundState _currentState;
    /// <summary>
    /// Each state object that has been activated, kept without duplicates by IsAdded;
    /// ResetBackground hides these.
    /// </summary>
    private List<GameObject> _backgroundGameObjList = new List<GameObject>();
    public GameObject ParticleNightStar;

    private bool _playBird;
    private Dimmer _dimmer;
    private float _smoothFadeValue = 0.01f;

    public Color DIMMERCOLOUR;

    public int NumClouds = 1;
    public int NumStars = 5;
    public int NumBirds = 1;
    #endregion

    #region custom methods

    /// <summary>
    /// Creates the Dimmer only when none exists yet. Awake and the Dim getter both call it, so the
    /// dimmer exists before Start reads its colour. The size is the screen size times 92: for
    /// example, 1024x768 becomes 94208x70656. SetDimmerSize also hides the full-screen cover.
    /// </summary>
    void _init_dimmer(){
 		if(_dimmer == null) {
			_dimmer = new Dimmer();
			_dimmer.SetDimmerSize(new Vector3((float)(Screen.width * 92), (float)(Screen.height * 92), 0f));
 		}
    }

    protected override void Awake(){
        base.Awake();
        _init_dimmer();
    }

    // Use this for initialization
    protected override void Start () {
        base.Start();

        // check start state for background manager
        if(StartState == null)
        {
            Debug.LogError("StartState is not assigned in BackgroundManager! Please drag Night gameObj from SkyTransitionObj to StartState in BackgroundManager!!");
        }

        if(ParticleNightStar == null)
        {
            Debug.LogError("Attach ParticleStarNight to the BackgroundManager!");
        }

        // Relies on Awake having already created _dimmer; the field only mirrors the colour at
        // start.
        DIMMERCOLOUR = _dimmer.DimmerColor;

        _currentState = StartState;
        _currentState.gameObject.SetActive(true);
        // Registers the start state so later resets know about it, even though ResetBackground
        // keeps the current state visible anyway.
        IsAdded(_currentState.gameObject);

        SpawnClouds();
        SpawnStars();
    }



    #endregion

    #region methods
    
    public float SmoothFadeValue{get {return _smoothFadeValue;}}

    /// <summary>
    /// Loads the bird prefab and creates NumBirds birds from the "Environment" pool under the Main
    /// panel, initialising each one. The coroutine waits a random 1–2 seconds after every bird,
    /// including the last, so three birds keep it running for about 3 to 6 seconds.
    /// </summary>
    IEnumerator SpawnBirds()
    {
        Debug.Log("[BackgroundManager] Start spawn bird");
        GameObject birdPrefab = global::Dranorel.Resources.Load("Prefabs/Environment/BirdObject");

        for (int i = 0; i < NumBirds; i++)
        {
            GameObject go = SpawnManager.Instance.GetPool("Environment").Create(birdPrefab, Dranorel.Apps.Panel.Main.transform, Vector3.zero, Quaternion.identity);
            go.GetComponent<Bird>().Init();
            float delay = Random.Range(1f, 2f);
            yield return new WaitForSeconds(delay);
        }

        Debug.Log("[BackgroundManager] End spawn bird");
    }

    /// <summary>
    /// All clouds come from the "Environment" pool at Vector3.zero and are parented to TargetPanel.
    /// </summary>
    void SpawnClouds(){
        GameObject cloudPrefab = global::Dranorel.Resources.Load("Prefabs/Environment/Cloud");
        for(int i = 0; i < NumClouds; i++){
            SpawnManager.Instance.GetPool("Environment").Create(cloudPrefab, TargetPanel.gameObject.transform, Vector3.zero, Quaternion.identity);
        }
    }

    /// <summary>
    /// The stars are a single particle object, so spawning, respawning and despawning only toggle
    /// its active flag.
    /// </summary>
    void SpawnStars()
    {
        ParticleNightStar.SetActive(true);
    }

    void RespawnStars() {
        ParticleNightStar.SetActive(true);
    }

    void DespawnStars()
    {
        ParticleNightStar.SetActive(false);
    }

    /// <summary>
    /// The Contains check keeps the list free of duplicates when the same state is reached again on
    /// later days.
    /// </summary>
    public void IsAdded(GameObject gameObject){

        if (!_backgroundGameObjList.Contains(gameObject)) {
            _backgroundGameObjList.Add(gameObject);
        }
    }

    /// <summary>
    /// Hides every recorded state object except StartState. Stars and any birds already spawned are
    /// left as they are.
    /// </summary>
    void ResetBackground(){
        _currentState = StartState;
        _currentState.gameObject.SetActive(true);

        for (int i = 0; i < _backgroundGameObjList.Count; i ++) {
            if(_currentState.gameObject != _backgroundGameObjList[i]){
                _backgroundGameObjList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Advances exactly one state right away, ignoring tick timing and IsEnd, with the same
    /// name-based effects as UpdateOnTick. With no TargetBackground, the current state fades but
    /// stays current.
    /// </summary>
    public void SetTutorialMorning()
    {
        Debug.Log("SET_TUTORIAL_MORNING!");

        _currentState.FadeOut();

        if (_currentState.TargetBackground != null){
            _currentState = _currentState.TargetBackground;
            _currentState.gameObject.SetActive(true);
            IsAdded(_currentState.gameObject);

            if(_currentState.gameObject.name == "Night2")
            {
                RespawnStars();
            }
            else if (_currentState.gameObject.name == "Morning"){
                DespawnStars();
                StartCoroutine(SpawnBirds());
            }
            else if (_currentState.gameObject.name == "Evening")
            {

                StartCoroutine(SpawnBirds());
            }
        }
    }

    public override void UpdateOnTick(int no_of_tick_so_far){
        
        // Uses the absolute tick count, not the ticks spent in the state. For example, if a state
        // with period 30 moves at tick 30 to a state with period 40, the next move comes at tick
        // 40, only 10 ticks later.
        if(no_of_tick_so_far % _currentState.TimeToTransition == 0 && _currentState.IsEnd == false){
            _currentState.FadeOut();

            if (_currentState.TargetBackground != null) {
                _currentState = _currentState.TargetBackground;
                _currentState.gameObject.SetActive(true);
                IsAdded(_currentState.gameObject);

                if(_currentState.gameObject.name == "Night2")
                {
                    RespawnStars();
                }
                else if (_currentState.gameObject.name == "Morning"){
                    DespawnStars();
                    StartCoroutine(SpawnBirds());
                }
                else if (_currentState.gameObject.name == "Evening")
                {

                    StartCoroutine(SpawnBirds());
                }
            } else {
                // Returning here also skips the once-per-day sound check below for this tick.
                return;
            }
        }
        // Plays the start sound once per day, on the first tick after tick 1; UpdateOnDay clears
        // the flag.
        if(!_playBird && no_of_tick_so_far > 1){
            SfxManager.PlaySfx(SfxManager.SfxName.sfx_bg_start, false);
            _playBird = true;
        }
    }

    protected override void UpdateOnDay(int no_of_days_passed){
        _playBird = false;
        ResetBackground();
    }

	public Dimmer Dim{get {
            _init_dimmer();
            return _dimmer;}}

    public override void Update(){
        base.Update();
    }

    #endregion
}
