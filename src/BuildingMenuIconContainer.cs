/*
 * A single room icon in the building list, filled by SetProps with the room's name, lock state and
 * level. The PropName setter uses the sprite "icn_" + slug + "_2731x1536" when the atlas contains
 * it. It labels the icon with the name, or with "Level N" when locked. The icon is re-activated
 * only when that sprite was found. Update turns the collider off while the details view is
 * displayed and back on afterwards.
 */
using UnityEngine;
using System.Linq;

using Dranorel;

[System.Serializable]
public class BuildingMenuIconContainer : DranorelBehaviour
{
    public string Name;
    public UISprite Child;
    public GameObject Lock;
    public GameObject Parent;
    public UILabel Label;
    public int RoomId;
    bool _islocke;
    public UISprite NewSptrite;
    string _propname;
    bool _containedResources;
    int RoomLvl;
    
    protected override void Start()
    {
        // this is left as a reference for another method of tutorial setup
        Apps app = Apps.Instance;
        
        // The tutorial hooks in only the icon for room 1.
        if(app.IsTutorialActivate() && RoomId == 1) 
        { 
            app.GetTutorial.BuildingIconSetup(this); 
        }
    }
    
    public bool IsLocked { 
        get
        {
            return _islocke;
        }
        set
        {
            // Locked icons show the lock object and draw the room sprite at half alpha.
            Lock.SetActive (value);
            Child.alpha = value ? 0.5f : 1f;
            _islocke = value;
        }
    }

    private string PropName {
        get
        {
            return _propname;
        }
        set
        {
            // A null name logs a warning, yet _propname and Name are still set to null below.
            if (value != null)
            {
                string newspname = "icn_" + Dranorel.Utility.WString.Slug(value, "_") + "_2731x1536";
                //ohyea, sugaring is an expencise effort so we do a check here.

                if (Child.atlas.GetListOfSprites().Contains(newspname))
                {
                    Child.spriteName = newspname;
                    _containedResources = true;
                }
                else
                {
                    Debug.LogWarning("Sprite name " + newspname + " does not exists.");
                }

                if (IsLocked)
                {
                    Label.text = "Level " + RoomLvl.ToString();
                }
                else
                {
                    Label.text = value;
                }
            }
            else
            {
                Debug.LogWarning("Cannot have Props Name as empty " + value);
            }

            _propname = value;
            Name = value;
        }
    }

    public void OnDisable()
    {
        _containedResources = false;
        Parent.gameObject.SetActive (false);
        Child.gameObject.SetActive (false);
    }
    
    public override void OnEnable()
    {
        Child.transform.parent = Parent.gameObject.transform;
        Child.gameObject.SetActive(true);
        Parent.gameObject.SetActive(true);
    }
    
    public GameObject SetProps(string propName, bool locked, int lvl)
    {
        //object assignment.
        gameObject.SetActive(false);
        // RoomLvl and IsLocked must be set before PropName, because its setter reads both to
        // choose the label.
        RoomLvl = lvl;
        IsLocked = locked;
        PropName = propName;

        if (_containedResources)
        {
            gameObject.SetActive(true);
            Child.transform.localScale = new Vector3(256f,256f,1f);
        
        }

        // Only z is reset to 0; x and y keep the position the list gave.
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0f);

        return gameObject;
    }
    
    public override void Update()
    {
        if (Apps.Menu.BuildingMenuObject.InformationIsDisplay && collider.enabled)
        {
            collider.enabled = false;
        }
        else if (!Apps.Menu.BuildingMenuObject.InformationIsDisplay && !collider.enabled)
        {
            collider.enabled = true;
        }
    }
}
