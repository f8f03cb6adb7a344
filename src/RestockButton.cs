/*
 * Sidebar button that opens the restock menu and shows `NewIcon` while FolderMenuManager reports
 * new Items entries. It publishes its UIButton statically between Awake and OnDestroy.
 */
using Dranorel;
using Dranorel.Event;
using Dranorel.Utility;
using UnityEngine;

public class RestockButton : ISideBarButtonFactory
{
	#region Inspector
	/// <summary>
	/// New list icon
	/// </summary>
	public UISprite NewIcon;
	#endregion
	
	#region IButtonFactory
	protected override void _enabled ()
	{
		NewIcon.alpha = 1f;
	}

	protected override void _disabled ()
	{
		NewIcon.alpha = 0.5f;
	}
	#endregion
	
	public static UIButton Butts;
	
	protected override void Awake ()
	{
		base.Awake ();
		Butts = Button;	
	}
	
	protected override void OnDestroy ()
	{
		Butts = null;	
		base.OnDestroy ();
	}
	
	protected override void OnClick ()
	{
		base.OnClick ();
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_menu);
		Apps.Menu.Activate(MenuType.Restock);
	}
	
	/// <summary>
	/// Polled every frame, so the icon follows AddID and Commit calls without any event.
	/// </summary>
	private void Update ()
	{
		NewIcon.gameObject.SetActive(FolderMenuManager.Exists(FolderMenuManager.Types.Items));
	}
}
