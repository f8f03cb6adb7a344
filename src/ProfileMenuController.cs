/*
 * Builds and drives the profile selection screen: Awake creates three ProfileItem rows for profile
 * types 0 to 2 and wires their buttons and the screen's own buttons through UIEventListener.
 * Deleting is a two-step flow: a row's delete button stores it in selectedProfile and opens a
 * confirmation that hides every row, then confirm or close clears selectedProfile and shows the
 * rows again.
 */
using UnityEngine;
using System.Collections;

using Games;

using Dranorel;
using Dranorel.Event;

public class ProfileMenuController : MonoBehaviour {

    public GameObject profileItemPrefab;
    public GameObject confirmationPopUp;
	public UIButton backButton;
	public UIButton closeButton;
    public UIButton deleteConfirm;
	
	public UILabel confirmationProfileName;
	
	ArrayList profileItems;

	ProfileItem selectedProfile;

    /// <summary>
    /// Vertical spacing between rows; with the -260 start, rows sit at y = -260, -445 and -630.
    /// </summary>
    float itemOffset = 185f;

    void Awake () {

		profileItems = new ArrayList();

		for(int i=0;i<3;++i)
		{
			profileItems.Add(Instantiate(profileItemPrefab) as GameObject);
			GameObject profileInstance = profileItems[i] as GameObject;
			profileInstance.transform.parent = gameObject.transform;
			profileInstance.transform.localPosition = new Vector3(85, -260 - itemOffset * i, 0);
			profileInstance.transform.localScale = new Vector3(1f,1f,1f);
			// Handlers are attached to the row's child buttons, so each handler reaches the
			// ProfileItem through the clicked button's parent.
			UIEventListener.Get (((profileInstance.GetComponent<ProfileItem>()).profileItem).gameObject).onClick += OnProfileItemClick;
			UIEventListener.Get(((profileInstance.GetComponent<ProfileItem>()).deleteButton).gameObject).onClick += OnProfileDeleteClick;
			(profileItems[i] as GameObject).GetComponent<ProfileItem>().profile = (ProfileManager.ProfileType)i;
			(profileItems[i] as GameObject).SetActive(true);
		}

       
        UIEventListener.Get(closeButton.gameObject).onClick += OnCloseClick;
        UIEventListener.Get(deleteConfirm.gameObject).onClick += OnDeleteConfirmClick;
        UIEventListener.Get(backButton.gameObject).onClick += OnBackClick;
	}

    void OnEnable () {
    }

	int profileSaved() {
		return 1;
	}
	
	void OnProfileItemClick( GameObject go ){
		// Requires each button to be a direct child of the object holding ProfileItem.
		ProfileItem profileItem = go.transform.parent.gameObject.GetComponent<ProfileItem>();	
		profileItem.selectThisProfile();
	}

	void OnProfileDeleteClick( GameObject go ){
		selectedProfile = go.transform.parent.gameObject.GetComponent<ProfileItem>();		
        confirmationPopUp.SetActive(true);
		backButton.gameObject.SetActive(false);

		for(int i=0;i<3;++i)
		{
			(profileItems[i] as GameObject).SetActive(false);
		}

		// The confirmation shows the row's current label text.
		confirmationProfileName.text = selectedProfile.profileNameLbl.text;
	}

	void OnBackClick( GameObject go )
	{
		selectedProfile = null;
		NamedDispatcher.Broadcast (Name.MenuDeactivated);
		gameObject.SetActive(false);
	}

    void OnDeleteConfirmClick( GameObject go ){
		selectedProfile.deleteButton.gameObject.SetActive (false);
        selectedProfile.deleteProfile();
		selectedProfile = null;

		// Reactivating the rows runs ProfileItem.OnEnable, which rereads the names so the deleted
		// slot shows as "New Profile" if its name is now empty.
		for(int i=0;i<3;++i)
		{
			(profileItems[i] as GameObject).SetActive(true);
		}

        backButton.gameObject.SetActive(true);
        confirmationPopUp.SetActive(false);
    }
    /// <summary>
    /// Cancels the deletion without touching the profile and restores the list.
    /// </summary>
    void OnCloseClick( GameObject go ){
		selectedProfile = null;
        confirmationPopUp.SetActive(false);
        backButton.gameObject.SetActive(true);

		for(int i=0;i<3;++i)
		{
			(profileItems[i] as GameObject).SetActive(true);
		}
    }
}
