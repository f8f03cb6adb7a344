/*
 * Passes NGUI press, drag and hover messages on to BColl's GameObject, whose collider is disabled
 * at Start. It sends an OnClick there when a press is released with no drag since it began.
 */
using UnityEngine;

public class IconListScrollButton : MonoBehaviour {

    public BoxCollider BColl;

    bool isDragged = false;
    bool _firstPress = false;

    void Start()
    {
        BColl.enabled = false;
    }

    bool FirstPressed
    {
        get
        {
            return _firstPress;
        }
        set
        {
            // Click is called when press and released and not drag
            if (value == false && _firstPress == true)
            {
                // A drag anywhere during the press cancels the click, and the flag resets on every
                // release.
                if (isDragged == false)
                {
                    // Unlike the other relays, OnClick is sent with the default options, so Unity
                    // logs an error if nothing receives it.
                    BColl.gameObject.SendMessage("OnClick");
                }
                isDragged = false;
            }
            _firstPress = value;
        }
    }

    void OnDrag(Vector2 vect)
    {
        isDragged = true;
        BColl.gameObject.SendMessage("OnDrag",vect, SendMessageOptions.DontRequireReceiver);
    }
    
    void OnPress(bool is_press)
    {
        if (is_press)
        {
            if (!FirstPressed)
            {
                FirstPressed = true;
            }
        }
        else
        {
            FirstPressed = false;
        }
        BColl.gameObject.SendMessage("OnPress",is_press, SendMessageOptions.DontRequireReceiver);
    }

    void OnHover(bool is_hover)
    {
        BColl.gameObject.SendMessage("OnHover",is_hover, SendMessageOptions.DontRequireReceiver);
    }
}
