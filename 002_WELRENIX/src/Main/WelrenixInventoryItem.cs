/*
 * Shows an inventory item as a set of faded sprites: a main sprite, an off sprite used to
 * cross-fade to a new state image, a selection highlight and an optional equipped marker. DoAwake
 * caches the sprite and fader components and hides the off and selection sprites; DoStart reads
 * the item's inventory entry to set the equipped marker and the current image. Selection and state
 * changes then fade the matching sprites, and the quantity label is refreshed whenever Quantity is
 * set.
 */
using UnityEngine;
using System.Collections;
using WELRENIX.GUI.Objects;
using WELRENIX.Utility;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input.QuickSelect;

namespace WELRENIX.Main
{
	public class WelrenixInventoryItem : WelrenixItem
	{
		public WelrenixLabel QuantityLabel;
		
		/// <summary>
		/// The main sprite.
		/// </summary>
		public GameObject Main = null;

		/// <summary>
		/// The off sprite.
		/// </summary>
		public GameObject Off = null;

		/// <summary>
		/// The selection.
		/// </summary>
		public GameObject Selection = null; 

		/// <summary>
		/// The equipped marker.
		/// </summary>
		public GameObject EquippedMarker = null;
		
		public float FadeDurration = 1.0f;

		private ObjectFader MainFader;
		private ObjectFader OffFader;
		private ObjectFader SelectionFader;
		private ObjectFader EquippedFader;

		private WelrenixGuiSprite MainSprite;
		private WelrenixGuiSprite OffSprite;
		private WelrenixGuiSprite SelectionSprite;

		public SelectionPresentationHandlerBase SelectionHandler = null;

		/// <summary>
		/// Gets a value indicating whether this <see cref="WELRENIX.Main.WelrenixInventoryItem"/> is equipped.
		/// </summary>
		/// <value><c>true</c> if equipped; otherwise, <c>false</c>.</value>
		[HideInInspector]
		public bool Equipped
		{
			// Any nonzero fader alpha counts as equipped, so a marker still fading out reads as
			// equipped; without a marker the answer is always false.
			get
			{
				if (EquippedMarker == null || EquippedFader.Alpha == 0.0f) return false;
				return true;
			}
			set 
			{
				// Without a marker the setter does nothing.
				if (EquippedMarker == null) return;
				if (value) EquippedFader.FadeIn(FadeDurration);
				else EquippedFader.FadeOut(FadeDurration);
			}
		}


        protected int m_quantity = 0;
		public int Quantity
		{
			get { return m_quantity; }
            set { m_quantity = value; UpdateQuantityLabel(); }
		}

		public string ClickSoundID = "inventory_object";
				
		/// <summary>
		/// Tells the optional selection handler, then either fades the highlight in through a
		/// coroutine or fades it out and disables its sprite at once.
		/// </summary>
		protected override void OnItemSelected(bool selected)
		{
			base.OnItemSelected(selected);
 
			if (selected)
			{
				if (SelectionHandler != null) SelectionHandler.SetSelected(this, true);
				StartCoroutine(StartSelectionFadeIn());				
			}
			else
			{
				if (SelectionHandler != null) SelectionHandler.SetSelected(this, false);
				SelectionFader.FadeOut(FadeDurration);
				SelectionSprite.Enabled = false;
			}
		}
				
		/// <summary>
		/// MakePixelPerfect waits one fixed update after the sprite is enabled and its fade-in
		/// started.
		/// </summary>
		private IEnumerator StartSelectionFadeIn()
		{
			SelectionSprite.Enabled = true;
			SelectionFader.FadeIn(FadeDurration);
			yield return new WaitForFixedUpdate();
			SelectionSprite.MakePixelPerfect();			
		}
		
		/// <summary>
		/// Called when [destroy].
		/// </summary>
		protected override void DoDestroy()
		{
			base.DoDestroy();
			Main = null;
			Off = null;
			Selection = null;
			EquippedMarker = null;
		}

		/// <summary>
		/// Shows the number only above one: a quantity of 3 shows 3, while 0 or 1 leaves the label
		/// blank.
		/// </summary>
		protected void UpdateQuantityLabel()
		{
			if (QuantityLabel == null) return;
			if (m_quantity > 1)
				QuantityLabel.Text = m_quantity.ToString();
			else
				QuantityLabel.Text = "";
		}

		public override void Remove()
		{
			base.Remove();
		}
		
		/// <summary>
		/// Called when [awake].
		/// </summary>
		protected override void DoAwake()
		{
            // Main, Off and Selection must be assigned, since their components are fetched without
            // checks; the equipped marker is optional and its fader is only cached when present.
            ClickSoundID = "inventory_object";
            inInventory = true;

			MainSprite = Main.GetComponent<WelrenixGuiSprite>();
			OffSprite = Off.GetComponent<WelrenixGuiSprite>();
			SelectionSprite = Selection.GetComponent<WelrenixGuiSprite>();

			MainFader = Main.GetComponent<ObjectFader>();
			OffFader = Off.GetComponent<ObjectFader>();
			SelectionFader = Selection.GetComponent<ObjectFader>();

			if (EquippedMarker != null)
			{
				EquippedFader = EquippedMarker.GetComponent<ObjectFader>();
			}
			
			OffSprite.Enabled = false;
			OffSprite.Alpha = 0.0f;
			
			SelectionSprite.Enabled = false;
			SelectionSprite.Alpha = 0.0f;
		}

		protected override void DoStart()
		{
			base.DoStart();
			// When a marker exists, the item must have an inventory entry under its UniqueID,
			// since data is read without a null check.
			WELRENIX.GameData.Serializables.InventoryItem data = InventoryManager.Instance.GetInventoryItem(this.UniqueID);
			if (EquippedMarker != null)
			{
				if (data.Equipped) 
					EquippedFader.Alpha = 1.0f;
				else
					EquippedFader.Alpha = 0.0f;
			}
            // An empty state image falls back to the static item's inventory image.
            if (CurrentState.InventoryImage != "") ChangeSprite(CurrentState.InventoryImage);
            else ChangeSprite(StaticData.InventoryImage);

		}
		
		/// <summary>
		/// Fills UniqueID, saved data, static data and current state from ItemManager; the current
		/// state is the static state whose ID matches the saved StateID, or null if none does.
		/// </summary>
		public virtual void Setup(string uniqueId)
		{
			UniqueID = uniqueId;
			SavedData = ItemManager.Instance.GetInstanceData(UniqueID);
			StaticData = ItemManager.Instance.GetItem(SavedData.StaticID);
			CurrentState = StaticData.States.Find(s => s.ID == SavedData.StateID);
		}
		
		/// <summary>
		/// Shows spriteID on the main sprite at full opacity and hides the off sprite, which ends
		/// any cross-fade.
		/// </summary>
		protected void ChangeSprite(string spriteID)
		{
			MainSprite.Alpha = 1.0f;
			MainSprite.SpriteName = spriteID; 
			MainSprite.MakePixelPerfect();
			
			OffSprite.Enabled = false;
			OffSprite.Alpha = 0.0f;
		}
		
		/// <summary>
		/// Graphics are swapped only when the base class reports that the state changed.
		/// </summary>
		public override bool ChangeState(string id, float duration = 0.5f)
		{
			bool stateChanged = base.ChangeState(id, duration);
			if (stateChanged) 
			{
                SwapStateGraphics();
			}
			return stateChanged;
		}
		
		/// <summary>
		/// Cross-fades to the new state's image: it goes onto the off sprite, main fades out and
		/// off fades in; when off's fade ends, OnFadeComplete moves the image onto main and hides
		/// off again. A state with an empty image keeps the current graphic.
		/// </summary>
		protected void SwapStateGraphics()
		{
            if (CurrentState.InventoryImage != "")
			{
                OffSprite.SpriteName = CurrentState.InventoryImage;
				MainFader.FadeOut(FadeDurration);
				
				OffSprite.Enabled = true;
				OffSprite.MakePixelPerfect();
				OffFader.FadeIn(FadeDurration);
                // Assigning rather than adding replaces any earlier fade-end callback on this
                // fader.
                OffFader.FadeEnded = new ObjectFader.FaderDelegate(OnFadeComplete);
			}
		}
		
		protected void OnFadeComplete(Utility.IFader fader)
		{
            ChangeSprite(CurrentState.InventoryImage);
		}
	}
}
