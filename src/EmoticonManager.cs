/*
 * Runs the icon bubble above a patient. SetDiseaseIcon shows a disease icon whose bubble fill
 * drains as UpdateLastTtl reports ticks, and a click forwards to the diagnose callback once.
 * SetEmoticonIcon then swaps in a face, hides the bubble, floats the icon upward and fades it out.
 * SetDiseaseIcon undoes the float and fade and re-arms clicking, so the two take turns for each
 * diagnosis. The collider follows the global ResponsiveEnable and ResponsiveDisable events from
 * Awake until destruction.
 */
using UnityEngine;
using System.Collections;

public class EmoticonManager : MonoBehaviour 
{
    public enum Emoticon
    {
        happy,
        neutral,
        angry
    }

    public delegate void OnClickDiagnose();
    UISprite _sprite;

    #region public accesible variables
    public UISprite SpeechBubbleBackground;
    public UISprite SpeechBubbleForeground;
    public float NotificationMovementSpeed = 4.0f;
    public float NotificationTravelDist = 2.0f;
    #endregion

    Vector3 _initialEmoticonLocalPos;
    Vector3 _notificationPos;
    OnClickDiagnose _onClickDiagnose; //the on click delagate
    /// <summary>
    /// Set by SetEmoticonIcon and cleared by SetDiseaseIcon; while it is set, clicks are ignored.
    /// </summary>
    bool _alreadyDiagnosed;

    public void SetDelegate(OnClickDiagnose callback)
    {
        // Only the first callback is kept; later calls leave the stored delegate unchanged.
        if (_onClickDiagnose == null)
        {
            _onClickDiagnose = new OnClickDiagnose(callback.Invoke);
        }
    }

    void Awake()
    {
        // Saved before anything moves the icon, so SetDiseaseIcon can undo the float from
        // TranslateNotification.
        _initialEmoticonLocalPos = transform.localPosition;
        Init();
    }

    void Init()
    {
        _sprite = GetComponent<UISprite>();
        if (_sprite == null)
            Debug.LogError("UISprite is not assigned in IconManager");

        if (SpeechBubbleBackground == null)
            Debug.LogError("Speech bubble background is not assigned in the patien prefab emoticonManager component");

        if (SpeechBubbleForeground == null)
            Debug.LogError("Speech bubble foreground is not assigned in the patien prefab emoticonManager component");

        Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveEnable, EnableCollider);
        Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveDisable, DisableCollider);
    }

    void OnDestroy()
    {
        Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveEnable, EnableCollider);
        Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveDisable, DisableCollider);
    }

    void EnableCollider()
    {
        this.gameObject.collider.enabled = true;
    }

    void DisableCollider()
    {
        this.gameObject.collider.enabled = false;
    }
    //clock effect on the disease icon bubble
    public void UpdateLastTtl(int currentTick, int numTick)
    {

        // Ticks of zero or less leave the fill as it is.
        if (currentTick <= 0)
        {
            return;
        }

        // Example: 3 of 4 ticks gives a fill of 0.75, and a tick above numTick changes nothing.
        // This branch needs currentTick between 1 and numTick, so numTick is never 0 here.
        if (currentTick <= numTick)
        {
            float fillAmount = (float)currentTick / (float)numTick;
            SpeechBubbleForeground.fillAmount = fillAmount;
        }
    } // UpdateLastTTL

    public void ConfigureEmoticon(bool flag)
    {
        _sprite.gameObject.SetActive(flag);
        SetActiveSpeechBubble(flag);
    }

    public void SetDiseaseIcon(string name)
    {
        // The name is slugged with underscores to build the atlas sprite name.
        _sprite.spriteName = "icon_disease_category_" + Dranorel.Utility.WString.Slug(name, "_");
        transform.localPosition = _initialEmoticonLocalPos;
        // Restores full alpha after the fade left by a previous SetEmoticonIcon.
        _sprite.alpha = 1.0f;
        _alreadyDiagnosed = false;
    }

    public void SetEmoticonIcon(Emoticon emotion)
    {
        // The enum names are lower case so they match sprite names such as icon_face_happy.
        _sprite.spriteName = "icon_face_" + emotion.ToString();
        SetActiveSpeechBubble(false);
        // Centres the icon horizontally on its parent before it floats up.
        _notificationPos.Set(transform.parent.position.x, transform.position.y, transform.position.z);
       
        transform.position = _notificationPos;
        StartCoroutine(TranslateNotification());
        _alreadyDiagnosed = true;
    }

    public void SetActiveSpeechBubble(bool flag)
    {
        if(flag == true)
        {
            // A shown bubble always restarts full, so the countdown begins at 1.
            SpeechBubbleForeground.fillAmount = 1.0f;
        }
        SpeechBubbleBackground.gameObject.SetActive(flag);
        SpeechBubbleForeground.gameObject.SetActive(flag);
    }

    IEnumerator TranslateNotification()
    {
        Vector3 start = transform.position;
        Vector3 goal = start + (Vector3.up * NotificationTravelDist);
        Vector3 dir = goal - start;

        // The goal is recomputed each pass from the fixed starting height and the current x, so
        // only the vertical gap counts. The icon rises about one unit per second and stops once
        // the squared gap is 1.1 or less. With NotificationTravelDist 2 it climbs about 0.95 units
        // before fading, and a distance of about 1.05 or less skips the climb.
        while (dir.sqrMagnitude > 1.1f) 
        {
            start.Set(transform.position.x, start.y, start.z);
            goal = start + (Vector3.up * NotificationTravelDist); 
            dir = goal - transform.position;

            transform.Translate(dir.normalized * (Time.deltaTime), Space.World);
            yield return new WaitForSeconds(0.01f);
        }

        // With these arguments alpha drops 0.1 every 0.1 seconds, so a fully visible icon fades in
        // about one second.
        StartCoroutine(FadeOutEnumerator(0.1f, 0.1f, _sprite));
    }

    IEnumerator FadeOutEnumerator(float fadeInterval, float fadeValuePerInterval, UIWidget widget)
    {
        while (widget.alpha > 0.0f)
        {
            widget.alpha -= fadeValuePerInterval;
            yield return new WaitForSeconds(fadeInterval);
        } 
    }

    void OnClick()
    {
        if (_onClickDiagnose == null) Debug.LogError("the onClickDiagnose delegate is not set!!");
        if (_alreadyDiagnosed == true)
            return;
        _onClickDiagnose();
    }
}
