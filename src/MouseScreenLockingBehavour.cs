/*
 * Toggles the hardware cursor lock with Escape and shows or hides this object's GUITexture. The
 * texture is hidden while the cursor is locked.
 */
using UnityEngine;

public class MouseScreenLockingBehavour : MonoBehaviour {
    bool wasLocked;
    void DidLockCursor()
    {
        Debug.Log("Locking cursor");
        gameObject.guiTexture.enabled = false;
    }
    void DidUnlockCursor()
    {
        Debug.Log("Unlocking cursor");
        gameObject.guiTexture.enabled = true;
    }
    // Update is called once per frame
    void Update()
    {
        // Each Escape press flips the lock state.
        if (Input.GetKeyDown("escape"))
        {
            if (Screen.lockCursor)
			{
                Screen.lockCursor = false;
			}
			else 
			{
                Screen.lockCursor = true;
			}
			Debug.Log("Screen cursor is :" + Screen.lockCursor);
			
        }
		
        // wasLocked turns this into edge detection, so each callback runs once per change. This
        // also covers lock changes made outside this script.
        if (!Screen.lockCursor && wasLocked)
		{
            wasLocked = false;
            DidUnlockCursor();
        }
		else if (Screen.lockCursor && !wasLocked)
		{
            wasLocked = true;
            DidLockCursor();
        }
    }
}
