/*
 * Fades this object's alpha through a TweenAlpha for three flashes of growing length, then
 * destroys the object on the fourth call to flash. Flash relies on the tween cached in Start.
 */
using UnityEngine;

public class CameraFlashEffect : MonoBehaviour {

    private TweenAlpha theTween;
    private int counter = 1;
    // Use this for initialization
    void Start () {
        theTween = gameObject.GetComponent<TweenAlpha> ();
        gameObject.transform.localPosition = new Vector3 (0, 0, -10);
        gameObject.transform.localScale = new Vector3 (10000, 6000, 0);
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    public void flash(){

        Debug.Log ("Flash " + counter + "th time!");
        // Counter starts at 1 and is raised before the switch, so calls one to three run 0.3, 0.5
        // and 2 seconds, and the fourth call destroys the object.
        counter ++;
        switch (counter) {
        case 2://first flash
            theTween.delay = 0f;
            theTween.duration = 0.3f;
            theTween.enabled = true;
                // Reset before Play makes each flash restart from the tween's beginning.
                theTween.Reset ();
                theTween.Play (true);
            break;
        case 3://second flash
            theTween.delay = 0f;
            theTween.duration = 0.5f;
            theTween.enabled = true;
                theTween.Reset ();
                theTween.Play (true);
            break;
        case 4://third flash
            theTween.delay = 0f;
            theTween.duration = 2.0f;
            theTween.enabled = true;
                theTween.Reset ();
                theTween.Play (true);
            break;
        default://destroy
                Destroy(this.gameObject);
            break;
        }
    }
   
}
