/*
 * Sidebar button for quests whose notifier sprite mirrors the quest state. The notifier is hidden
 * when there is no quest, shows a tick once the quest is completed and a blinking icon otherwise.
 * It is dimmed when disabled, and the button will not enable without a quest. A click plays a
 * sound and raises `OnClickEvent`.
 */
using Dranorel;
using UnityEngine;

public class QuestButton:ISideBarButtonFactory {
	#region Inspector
	public Callback<GameObject> OnClickEvent;
	
	/// <summary>
	/// The sprite quest icon.
	/// </summary>
	public UISprite SpriteQuestIcon;
	/// <summary>
	/// The sprite quest notifier.
	/// </summary>
	public UISprite SpriteQuestNotifier;
	#endregion
	
	#region Behaviour
	protected override void Awake ()
	{
		base.Awake ();
		SetNotificationImage();
	}
	
	protected override bool _beforeEnable ()
	{
		// Short-circuit order means the base check never runs while there are no quests.
		return !Quests.IsEmpty && base._beforeEnable();
	}
	
	protected override void _enabled ()
	{
		SpriteQuestNotifier.alpha = 1;
		SetNotificationImage();
	}
	
	protected override void _disabled ()
	{
		SpriteQuestNotifier.alpha = 0.5f;
		SetNotificationImage();
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		QuestManager.Deactivate -= OnEnable;
		OnClickEvent = null;
	}
	#endregion
	
	#region IButtonFactory
	
	public void SetNotificationImage ()
	{
		if (Quests.IsEmpty)
		{
			SpriteQuestNotifier.spriteName = string.Empty;
			SpriteQuestNotifier.gameObject.SetActive(false);
			return;
		}
		
		SpriteQuestNotifier.gameObject.SetActive(true);
		
		if(Quests.IsCompleted)
		{
			SpriteQuestNotifier.spriteName = "mgui_global_tick_002_2731x1536";
		}else
		{
			SpriteQuestNotifier.spriteName = "quest_icon_blinkicon_2731x1536";
		}
		// Resizes the sprite to the native size of the sprite just chosen.
		SpriteQuestNotifier.MakePixelPerfect();
	}

		
	protected override void OnClick ()
	{
		base.OnClick ();
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_paper);
		if (OnClickEvent != null)
			OnClickEvent(gameObject);
	}
	#endregion
}
