using UnityEngine;

using Dranorel;

/// <summary>
/// Building menu tap controller.
/// </summary>
public class BuildingMenuTapController : DranorelBehaviour
{
    /// <summary>
    /// The icon for this button to use.
    /// </summary>
    public UISprite Icon;

    /// <summary>
    /// The background.
    /// </summary>
    public UISprite Background;
    
    /// <summary>
    /// The root controller of BuildingMenu.
    /// </summary>
    BuildingMenuController _rootController;
    
    /// <summary>
    /// The category ID reference to Room Category.
    /// </summary>
    public int CategoryID;

    /// <summary>
    /// if button has been pressed.
    /// </summary>
    bool _selfActive;
    
    /// <value>
    /// Sets same as Icon.spriteName.
    /// </value>
    public string SetIcon{
        set{
            if(Icon != null)
            {
                Icon.spriteName = value;
            }
        }
    }

    protected override void Start()
    {
        base.Start ();
        // Expects the BuildingMenuController on the direct parent.
        _rootController = transform.parent.GetComponent<BuildingMenuController>();
    }

    /// <value>
    /// If this instance ID is the same with the RootController current category is set or not.
    /// </value>
    public bool Active{
        get { return _selfActive; }
        set{ 
            if (value) {
                // The selected tab draws its background at depth 3, above the others at 0.
                Background.depth = 3;
            } else {
                Background.depth = 0;
            }

            _selfActive = value;
        }
    }

    private void _activate(int id)
    {
        if (id != CategoryID)
        {
            Active = false;
        }
        else
        {
            Active = true;
        }
    }

    public void OnClick()
    {
        _activate (CategoryID);
        _rootController.Render (BuildingMenuController.View.List, CategoryID);
    }
}
