/*
 * Owns the scrolling UI camera and publishes itself through the static Controller set in Awake.
 * The static Root, Anchor, Panel, SetTargetGameObjects and CreatePanel all depend on that
 * instance. CreatePanel clones the Panel object under the Anchor and returns its UIDraggablePanel.
 * SetupPanel then applies only the options present in a Config-keyed dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollView : UICameraIFactory
{
	public static ScrollView Controller;
	public UIRoot root;
	public UIAnchor anchor;
	public UIPanel panel;
	
	/// <summary>
	/// Dereferences Controller, so it throws NullReferenceException before Awake or after
	/// OnDestroy.
	/// </summary>
	public static UIRoot Root
	{
		get
		{
			return Controller.root;
		}
	}
	
	public static UIAnchor Anchor
	{
		get
		{
			return Controller.anchor;
		}
	}
	
	public static UIPanel Panel
	{
		get{
			return Controller.panel;
		}
	}
	
	
	public static void SetTargetGameObjects(GameObject go)
	{
		Controller.SetTargetGameObject(go);
	}
	

	public static UIDraggablePanel CreatePanel()
	{

		// Instantiates a copy of the Panel object as a child of the Anchor. The template itself is
		// not used directly.
		GameObject go = NGUITools.AddChild(Anchor.gameObject, Panel.gameObject);
		UIDraggablePanel drgPnl = go.GetComponent<UIDraggablePanel>();
		
		if(drgPnl==null){
			drgPnl = go.AddComponent<UIDraggablePanel>();
		}
		return drgPnl;
		
	}
	
	/// <summary>
	/// Every value is unboxed with a direct cast, so each entry must hold exactly the expected
	/// type, for example bool for the flags and Vector3 for Scale.
	/// </summary>
	public static void SetupPanel(UIDraggablePanel _drgPnl, Dictionary<Config, object> config)
	{
		if(_drgPnl==null){
			Debug.LogError("[SCROLLVIEW] NO PANEL AVALIABLE!!");
		}
		
		if(!_drgPnl.gameObject.activeSelf){
			_drgPnl.gameObject.SetActive(true);
		}
		
		if(config==null){
			Debug.LogError("[SCROLLVIEW] NO CONFIGSSS!!");
		}
		
		
		Config c = Config.DisableDragIfFits;
		if(config.ContainsKey(c)){
			_drgPnl.disableDragIfFits = (bool)config[c];
		}
		
		c = Config.DragEmulation;
		if(config.ContainsKey(c)){
			_drgPnl.iOSDragEmulation = (bool)config[c];
		}
		
		c = Config.RestrictWithinBounds;
		if(config.ContainsKey(c)){
			_drgPnl.RestrictWithinBounds((bool)config[c]);
		}
		
		// A true RestrictWithinBounds also turns off the spring, in addition to the call above.
		c = Config.RestrictWithinBounds;
		if(config.ContainsKey(c) && (bool)config[c]){
			_drgPnl.DisableSpring();
		}
		
		c = Config.SmoothDragStart;
		if(config.ContainsKey(c)){
			_drgPnl.smoothDragStart = (bool)config[c];
		}
		
		c = Config.Scale;
		if(config.ContainsKey(c)){
			_drgPnl.scale = (Vector3)config[c];
		}
		
		c = Config.Clipping;
		if(config.ContainsKey(c)){
			// The entry must be a boxed int, which is cast to the NGUI clipping enum. A boxed enum
			// value would fail the int unboxing.
			_drgPnl.panel.clipping = (UIDrawCall.Clipping)((int)config[c]);
		}
		
		c = Config.ClippingRange;
		if(config.ContainsKey(c)){
			_drgPnl.panel.clipRange = (Vector4)config[c];
		}
	}
	
	/// <summary>
	/// The first member is pinned to 0 and the rest follow in order, which matters if keys are
	/// built from ints.
	/// </summary>
	public enum Config
	{
		DisableDragIfFits=0,
		DragEmulation,
		RestrictWithinBounds,
		SmoothDragStart,
		Scale,
		Clipping,
		ClippingRange
	}

	protected override void Awake()
	{
		base.Awake();
		Controller = this;
		// Moves the camera 5 units back along local z on every Awake.
		transform.localPosition += Vector3.back*5;
	}
	
	protected override void OnDestroy()
	{
		// Clears the singleton so the static accessors do not reach a destroyed instance.
		Controller = null;
		base.OnDestroy();
	}
}
