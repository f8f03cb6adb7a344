/*
 * Shows an unlock sheet that falls off the bottom of the UI camera view when clicked, then
 * restores itself and counts down UnlockManager.numOfScreen. When that count reaches zero, the
 * menu closes and the room build and fame level-up checks run. Subclasses fill the sheet with
 * icons on enable and can attach sticky notes, which Reset destroys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dranorel;

public class IUnlockMenu : MonoBehaviour
{
    public GameObject PaperBaseTransform;
    protected bool _hasIcons;
    private bool _clickOnce;

    private Vector3 _initialPos;
    private Vector3 _initialRot;
    private Vector3 _initialScale;

    private Vector3 cameraBtmPos;
    protected List<GameObject> newLists = new List<GameObject>();

    public Vector3 IconOffset;

    protected Apps App;

    protected virtual void Awake()
    {
        App = Apps.Instance;
        this._initialPos = this.transform.position;
        this._initialRot = this.transform.rotation.eulerAngles;
        this._initialScale = this.transform.localScale;
        // The world position of the bottom-left corner of the UI camera view; the fall heads
        // toward it.
        this.cameraBtmPos = CameraCollection.Ui.ViewportToWorldPoint(Vector3.zero);
    }

    protected virtual void OnEnable()
    {
        if (this._hasIcons)
        {
            this.InstantiateIcons();
        }
    }

    public virtual void Reset()
    {
       
        this.gameObject.transform.position = this._initialPos;
        this.gameObject.transform.rotation = Quaternion.Euler(this._initialRot);
        this.gameObject.transform.localScale = this._initialScale;
        this.RemoveObjects();

        this._clickOnce = false;
    }

    //program to override
    public virtual void InstantiateIcons() { }
    public virtual GameObject InstantiateStickyPaper(int numIcon, GameObject parent)
    {
        // Notes exist only for one to three icons; any other count logs a warning and returns
        // null.
        if (numIcon <= 0 || numIcon > 3)
        {
            Debug.LogWarning("[IUNLOCK_MENU] Requested Icon is more than 3 or less than 0");
            return null;
        }
        
        GameObject old = Dranorel.Resources.Load("Icons/BonusTreatment/UnlockStickyNote" + numIcon);
        GameObject newSticky = NGUITools.AddChild(parent, old);
        Debug.Log("[UNLOCK_MENU] new sticky obj: " + newSticky.transform.position);
        newSticky.transform.localPosition += Vector3.back;
        this.newLists.Add(newSticky);
        return newSticky;
    }

    public virtual void OnClick()
    {
        if (!this._clickOnce)
        {
            StartCoroutine(this.AnimateFallingDown());
            this._clickOnce = true;
            SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_paper, false);
        }
    }

    public virtual void RemoveObjects()
    {
        for (int i = 0; i < this.newLists.Count; i++)
        {
            NGUITools.Destroy(this.newLists[i]);
        }
        this.newLists.Clear();
    }
    public IEnumerator AnimateFallingDown()
    {

        // The direction is fixed at the start, so the sheet moves at a constant speed, covering
        // its starting offset each half second. It turns one degree per frame about z until
        // PaperBaseTransform passes below the corner.
        Vector3 dir = this.cameraBtmPos - this.transform.position;
        dir.z = 0;

        while (this.PaperBaseTransform.transform.position.y > this.cameraBtmPos.y)
        {
            this.transform.Translate(dir * 2 * Time.deltaTime, Space.World);
            this.transform.Rotate(Vector3.forward);
            yield return null;
        }
        // Reset runs after deactivation, so the sheet is back in place and clickable when it is
        // shown again.
        this.gameObject.SetActive(false);
        this.Reset();
        UnlockManager.numOfScreen--;
        if (UnlockManager.numOfScreen <= 0)
        {

            Dranorel.Apps.Menu.Deactivate(false);
            Dranorel.Apps.Game.CheckRoomBuild();
            Dranorel.Apps.Fame.ResetAfterLevelGain();
        }

    }


}
