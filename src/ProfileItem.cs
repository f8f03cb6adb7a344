/*
 * One row of the profile list, showing a profile's saved name or a grey "New Profile" placeholder
 * and forwarding selection and deletion to ProfileManager.
 */
using UnityEngine;
using Dranorel;

public class ProfileItem : MonoBehaviour {

	public UIButton profileItem;
	public UIButton deleteButton;
    
	public UILabel profileNameLbl;

	ProfileManager.ProfileType profileType;

	public ProfileManager.ProfileType profile{
		get {
			return profileType;
		}
		// Setting the profile refreshes the label at once; an empty name means an unused slot,
		// which also hides the delete button.
		set {
			profileType = value;
			if(ProfileManager.GetProfileName(profileType) != string.Empty)
			{
				profileNameLbl.color = Color.black;
				profileNameLbl.text = ProfileManager.GetProfileName(profileType);
			}
			else
			{
				profileNameLbl.color = new Color(0.8352941f,0.8352941f,0.8352941f,1.0f);
				profileNameLbl.text = "New Profile";
				deleteButton.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Repeats the setter's refresh so the label picks up name changes, such as a deletion, each
	/// time the row is shown again.
	/// </summary>
	void OnEnable(){
		if(ProfileManager.GetProfileName(profileType) != string.Empty)
		{
			profileNameLbl.color = Color.black;
			profileNameLbl.text = ProfileManager.GetProfileName(profileType);
		}
		else
		{
			profileNameLbl.color = new Color(0.8352941f,0.8352941f,0.8352941f,1.0f);
			profileNameLbl.text = "New Profile";
			deleteButton.gameObject.SetActive(false);
		}
	}

	public void selectThisProfile() {
		ProfileManager.SetCurrentPath (profileType);
		// Sends OnPlayClick to this object and its parents, after ProfileManager has been pointed
		// at this profile.
		gameObject.SendMessageUpwards ("OnPlayClick", gameObject);
	}

	public void deleteProfile() {
		ProfileManager.DeleteProfile (profileType);
	}



}
