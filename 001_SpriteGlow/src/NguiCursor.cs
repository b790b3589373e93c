/*
 * Draws a software cursor with NGUI that follows the mouse each frame, and hides the system cursor
 * outside the editor. One instance is stored in a static field in Awake, and the static SetType
 * and Clear reach through it, so they need a live instance. SetType swaps between the default
 * sprite and the SpecialCursor object, and the ClearCommandSelection GUI message sets it back to
 * Default.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.EventSystem;
using WELRENIX.Input;
using WELRENIX.GUI;

public class NguiCursor : WelrenixBase {
	
	public enum CursorType
	{
		Default,
		Command,
		Inventory
	}
	
	/// <summary>
	/// Set in Awake and nulled in OnDestroy; SetType and Clear use it without checking, so call
	/// them only while an instance exists.
	/// </summary>
	static NguiCursor mInstance;
	public Camera uiCamera;
	Transform mTrans;
	public UISprite DefaultImage;
	UIAtlas mAtlas;
	string mSpriteName;
	
	public GameObject SpecialCursor;
	public UISprite CommandImage;
		
	void Awake (){
		mInstance = this;
	}

	void OnDestroy () {
		mInstance = null;
	}

	void Start () {
		if(!Application.isEditor) Screen.showCursor = false;
		EventManager.Instance.Subscribe<WELRENIX.Input.CommandSelectedEvent>( OnCommandSelected );
		GuiManager.Instance.AddHandler(GuiMessages.ClearCommandSelection, Deselect);
		// Cache the transform for quicker access.
		mTrans = transform;
		
		if (DefaultImage == null)
			DefaultImage = GetComponentInChildren<UISprite>();
		
		// Cache the initial values
		mAtlas = DefaultImage.atlas;
		// The starting atlas and sprite name are kept so Clear can restore them.
		mSpriteName = DefaultImage.spriteName;
		
		if (uiCamera == null)
		{
			// Auto-locate the camera
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		
		SetType(CursorType.Default);
	}
	protected override void DoDestroy()
	{
		base.DoDestroy();
		
		EventManager.Instance.Unsubscribe<WELRENIX.Input.CommandSelectedEvent>( OnCommandSelected );
		GuiManager.Instance.RemoveHandler( GuiMessages.ClearCommandSelection, Deselect );
	}
	
	void Deselect()
	{
		SetType(CursorType.Default);
	}
	void OnCommandSelected( CommandSelectedEvent theEvent )
	{
	}

	/// <summary>
	/// Any type but Default, Inventory included, activates SpecialCursor and hides the default
	/// sprite by setting its alpha to zero.
	/// </summary>
	public static void SetType( CursorType cursorType )
	{
		if( cursorType == CursorType.Default )
		{
			mInstance.SpecialCursor.SetActive(false);
			mInstance.DefaultImage.alpha = 1f;
		}
		else
		{
			mInstance.SpecialCursor.SetActive(true);
			mInstance.DefaultImage.alpha = 0f;
		}
	}
	
	void Update()
	{
		// Skip if there is no sprite set
		if (DefaultImage.atlas != null)
		{
			// Mouse pixels become 0..1 viewport coordinates, e.g. x 480 on a 960-wide screen gives
			// 0.5; positions off screen are clamped to the edge.
			Vector3 pos = Input.mousePosition;
			
			pos.x = Mathf.Clamp01(pos.x / Screen.width);
			pos.y = Mathf.Clamp01(pos.y / Screen.height);
			pos.z = 0f;
			
			// Update the position
			mTrans.position = uiCamera.ViewportToWorldPoint(pos);
			// Adjusts the local position with NGUI's half-pixel offset, which depends on the
			// scale.
			mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(mTrans.localPosition, mTrans.localScale);
		}
	}

	public static void Clear()
	{
		// Restores the cached sprite and hides SpecialCursor, but leaves alpha unchanged, so a
		// default image hidden by SetType stays hidden.
		mInstance.Set(mInstance.mAtlas, mInstance.mSpriteName);
		mInstance.SpecialCursor.SetActive(false);
	}

	void Set(UIAtlas atlas, string sprite)
	{
		if (mInstance != null)
		{
			mInstance.DefaultImage.atlas = atlas;
			mInstance.DefaultImage.spriteName = sprite;
			// MakePixelPerfect resizes the sprite to its native pixel size after the change.
			mInstance.DefaultImage.MakePixelPerfect();
		}
	}
	
	void SetInventory ( string sprite ){
	}
	
	void SetCommand ( string sprite ){
		if( mInstance != null )
		{
			mInstance.CommandImage.spriteName = sprite;
			mInstance.CommandImage.MakePixelPerfect();
		}
	}
}
