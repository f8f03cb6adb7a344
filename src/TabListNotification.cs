/*
 * Hides all three tab markers when the object starts and whenever it is disabled, so each enable
 * begins with none showing.
 */
using UnityEngine;

public class TabListNotification :MonoBehaviour
{
	public GameObject NewForAdminTab;
	public GameObject NewForVipTab;
	public GameObject NewForDiagTab;
	
	public void OnDisable()
	{
		NewForAdminTab.SetActive(false);
		NewForVipTab.SetActive(false);
		NewForDiagTab.SetActive(false);
	}
	
	void Start()
	{
		NewForAdminTab.SetActive(false);
		NewForVipTab.SetActive(false);
		NewForDiagTab.SetActive(false);
	}
}
