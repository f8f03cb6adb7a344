using UnityEngine;

public class LoadingScreenAnims : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Resets the tween.
    /// </summary>
	public void restartAllTweenOnGameObject(){

        UITweener[] tweeners = this.gameObject.GetComponents<UITweener>();

        foreach(UITweener tw in tweeners) {
            // Each tween is reset before playing forward, so it restarts from the beginning.
            tw.Reset();
            tw.Play(true);
        }
	}
}
