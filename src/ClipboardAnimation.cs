/*
 * Moves a clipboard along a fixed path in local space, stepping Speed units on y each frame.
 * Play(true) lifts it at the back, jumps it forward at the top and drops it at the front, then
 * starts Swinger and an iTween bounce. Play(false) stops the swing, lifts it at the front, jumps
 * it back and drops it behind. Stop snaps it to the back rest position.
 */
using UnityEngine;

using Dranorel;

public class ClipboardAnimation:MonoBehaviour
{
    public float           Speed;
    
    public Swing           Swinger;

    //Animation path
    private Vector3        front = new Vector3(-31.11f,  -43.8f, 000f);
    /// <summary>
    /// Rest positions sit at y -43.8 and raised ones at 920. z is 0 at the front and 520 at the
    /// back, and z changes only by a jump at the top.
    /// </summary>
    private Vector3        topback = new Vector3(-31.11f, 920f, 520f);
    private Vector3        topfront = new Vector3(-31.11f, 920f, 000f);
    private Vector3        back  = new Vector3(-31.11f, -43.8f, 520f);

    /// <summary>
    /// Update moves the clipboard only while this is true.
    /// </summary>
    private bool           _animates;
    Pos                    _locate;

    public Pos Locate {
        get
        {
            return _locate;
        }
    }

    public void Play(bool gofwd)
    {
        if (gofwd)
        {
            // Going forward starts with the rise at the back; the BackUp case then hands over to
            // FowardDown.
            _locate = Pos.BackUp;
        }
        else
        {
            Swinger.Stop();
            _locate = Pos.FowardUp;
        }
        
        _animates = true;
    }

    public void Stop()
    {
        // _animates is not cleared here. If a move is running, the next Update finds the position
        // equal to back and ends it.
        _locate = Pos.BackDown;
        transform.localPosition = back;
    }

    public enum Pos
    {
        FowardUp,
        FowardDown,
        BackUp,
        BackDown
    }

    void Update ()
    {
        if (_animates)
        {
            //Matrix alteration.
            Vector3 trans = Speed * Vector3.up;

            switch (Locate)
            {
                case Pos.BackDown:
                    if (transform.localPosition != back) {
                        // Steps ignore frame time, and the last one snaps to the target. With
                        // Speed 100 from y 920, the clipboard reaches -80 and then snaps to -43.8.
                        if(gameObject.transform.localPosition.y > back.y)
                        {
                            gameObject.transform.localPosition -= trans;
                        }
                        else
                        {
                            gameObject.transform.localPosition = back;
                        }
                    }
                    else
                    {
                        _animates = false;
                    }
                    break;

                case Pos.BackUp:
                    if (transform.localPosition != topback) {
                        if(gameObject.transform.localPosition.y < topback.y)
                        {
                            gameObject.transform.localPosition += trans;
                        }
                        else
                        {
                            gameObject.transform.localPosition = topback;
                        }
                    }
                    else
                    {
                        // At the top of the back, it jumps to the front (z 520 to 0) and starts
                        // dropping.
                        _locate = Pos.FowardDown;
                        transform.localPosition = topfront;
                    }
                    break;

                case Pos.FowardDown :
                    if (transform.localPosition != front) {
                        if(gameObject.transform.localPosition.y > front.y)
                        {
                            gameObject.transform.localPosition -= trans;
                        }
                        else
                        {
                            gameObject.transform.localPosition = front;
                        }
                    }
                    else
                    {
                        Swinger.Play();
                        _animates = false;

                        #region XXX :: BOUNCE :: SET TO BE USING CONFIG.
                        // The bounce lasts "Menu.Building.Bounce" seconds from Configure, 0.5 by
                        // default.
                        iTween.MoveTo(gameObject, iTween.Hash("position", front, "time", Configure.GetFloat("Menu.Building.Bounce", 0.5f), "easetype", iTween.EaseType.easeOutBounce, "islocal", true));
                        #endregion
                    }
                    break;

                case Pos.FowardUp:
                    if (transform.localPosition != topfront) {
                        if(transform.localPosition.y < topfront.y)
                        {
                            transform.localPosition += trans;
                        }
                        else
                        {
                            transform.localPosition = topfront;
                        }
                    }
                    else
                    {
                        // At the top of the front, it jumps to the back and drops there.
                        _locate = Pos.BackDown;
                        transform.localPosition = topback;
                    }
                    break;
            }
        }
    }
}
