/*
 * A room buy button that passes clicks to its RoomController and shows a "new" marker while the
 * folder menu has new rooms or room categories. The named ResponsiveDisable and ResponsiveEnable
 * events switch it. While it is enabled, a moving touch releases the press and turns the collider
 * off until the touch ends or is cancelled.
 */
using UnityEngine;
using Dranorel.Utility;
using Dranorel.Event;
using Dranorel;
using Input = UnityEngine.Input;
	
[SerializeField]
[RequireComponent (typeof (BoxCollider))]
public class RoomBuyButtonController : DranorelBehaviour {

	public RoomController Controller;
	public UIButton Button;
	public Vector2 Grid;
	public UISprite NewSprite;
	
	/// <summary>
	/// iOs has trouble detecting collider when touches moved after it pressed
	/// To fix this problem, enable this class as global singleton class
	/// then toggle it off and on as needed
	/// </summary>
	private bool _moved;
	/// <summary>
	/// Starts false, so touch handling stays off until the first ResponsiveEnable event.
	/// </summary>
	private bool _isEnabled = false;

	protected override void Awake()
	{
		base.Awake();
		Button = GetComponent<UIButton>();
		NamedDispatcher.AddListener(Name.ResponsiveDisable, DisableRoomButton);
		NamedDispatcher.AddListener(Name.ResponsiveEnable, EnableRoomButton);
	}
	
	protected override void OnDestroy()
	{
		NamedDispatcher.RemoveListener(Name.ResponsiveDisable, DisableRoomButton);
		NamedDispatcher.RemoveListener(Name.ResponsiveEnable, EnableRoomButton);
	}
	
	public override void Update()
	{
		base.Update();
		
		var exists = FolderMenuManager.Exists(FolderMenuManager.Types.Rooms) || FolderMenuManager.Exists(FolderMenuManager.Types.RoomCategory);
		NewSprite.gameObject.SetActive(exists);
		
		if(_isEnabled)
		{
			if(Input.touchCount > 0)
			{
				if(Input.touches[0].phase == TouchPhase.Moved)
				{
					_moved = true;
				}
				
				if(_moved)
				{
					// Sent every frame once a move is seen, until the touch ends or is cancelled.
					SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					collider.enabled = false;
				}

				if(Input.touches[0].phase == TouchPhase.Ended ||
					Input.touches[0].phase == TouchPhase.Canceled)
				{
					_moved = false;
					collider.enabled = true;
				}
			}
		}
	}
	
	public void DisableRoomButton()
	{
		if(Button != null)
			Button.isEnabled = false;
		_isEnabled = false;
		_moved = false;
	}

	public void EnableRoomButton()
	{
		if(Button != null)
			Button.isEnabled = true;
		_isEnabled = true;
	}
	
	public void OnClick()
	{
		Controller.SetSelected();
	}
}
