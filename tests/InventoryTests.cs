using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Input.QuickSelect;
using WELRENIX.Main;
using WELRENIX.Save;
using Xunit;
using Action = WELRENIX.GameData.Serializables.Action;
using SceneManager = WELRENIX.Main.SceneManager;

namespace Tests
{
	[Collection("Game")]
	public class InventoryTests
	{
		private readonly BootedGame m_game;

		public InventoryTests(BootedGame game)
		{
			m_game = game;
		}

		/// <summary>J25: items go into their category's window and stack; the hotkey, Esc and the button open and close it; RemoveInventoryItem takes one out.</summary>
		[Fact]
		public void AddedItemsStackInTheirWindowWhichTheHotkeyOpensAndEscCloses()
		{
			Scenes.NewGame();
			InventoryWindow window = Window("default");
			UICheckbox button = GameObject.Find("InventoryButton").GetComponent<UICheckbox>();

			Scenes.Run(new AddInventoryItem("inv_coin_1"), new AddInventoryItem("inv_coin_2"));
			Assert.Equal(new[] { "inv_coin_1", "inv_coin_2" }, InventoryManager.Instance.Items.Select(i => i.UniqueID));

			EngineHost.PressKey(KeyCode.I);
			Scenes.StepUntil(() => window.gameObject.activeSelf);
			EngineHost.Step(2);
			WelrenixInventoryItem coin = Visuals(window).Single();
			Assert.Equal("2", coin.QuantityLabel.Text);
			Assert.Equal("inv_coin_worn", coin.Main.GetComponent<UISprite>().spriteName);
			Assert.True(button.isChecked);

			EngineHost.PressKey(KeyCode.Escape);
			Scenes.StepUntil(() => !window.gameObject.activeSelf);
			Assert.False(button.isChecked);

			Scenes.Run(new RemoveInventoryItem("inv_coin_1"));
			Assert.Null(InventoryManager.Instance.GetInventoryItem("inv_coin_1"));
			Assert.Equal("inv_coin_2", Visuals(window).Single().UniqueID);
			Assert.Equal("", coin.QuantityLabel.Text);

			EngineHost.Click(button.gameObject);
			Scenes.StepUntil(() => window.gameObject.activeSelf);
		}

		/// <summary>J25: guiToggleInventory with a category opens that window, the arrow keys page it, a scene change closes it.</summary>
		[Fact]
		public void ToggleByCategoryPagesWithArrowsAndClosesOnSceneChange()
		{
			Scenes.NewGame();
			InventoryWindow equip = Window("equip");
			Scenes.Run(new AddInventoryItem("inv_helmet_1"), new AddInventoryItem("inv_hood_1"));

			GuiManager.Instance.Post(GuiMessages.ToggleInventory, "equip");
			EngineHost.Step(2);
			Assert.True(equip.gameObject.activeSelf);
			Assert.False(Window("default").gameObject.activeSelf);
			WelrenixInventoryItem[] items = Visuals(equip);
			// One item a page; an item without a state image shows the item's.
			Assert.True(items[0].gameObject.activeSelf);
			Assert.False(items[1].gameObject.activeSelf);
			Assert.Equal("inv_helmet", items[0].Main.GetComponent<UISprite>().spriteName);

			EngineHost.PressKey(KeyCode.RightArrow);
			EngineHost.Step(3);
			Assert.False(items[0].gameObject.activeSelf);
			Assert.True(items[1].gameObject.activeSelf);
			Assert.Equal("inv_hood", items[1].Main.GetComponent<UISprite>().spriteName);
			EngineHost.PressKey(KeyCode.LeftArrow);
			EngineHost.Step(3);
			Assert.True(items[0].gameObject.activeSelf);

			GuiManager.Instance.Post(GuiMessages.ToggleInventory, "active");
			Assert.False(equip.gameObject.activeSelf);
			GuiManager.Instance.Post(GuiMessages.ToggleInventory, "equip");
			Assert.True(equip.gameObject.activeSelf);

			SceneManager.Instance.ChangeScene("Room2");
			Scenes.StepUntil(() => Scenes.In("Room2"));
			Assert.False(equip.gameObject.activeSelf);
		}

		/// <summary>J25: an inventory item is used on a room item like a room item.</summary>
		[Fact]
		public void InventoryItemIsUsedOnARoomItem()
		{
			Scenes.NewGame();
			Scenes.Run(new AddInventoryItem("inv_coin_1"));
			GuiManager.Instance.Post(GuiMessages.ToggleInventory, "default");
			EngineHost.Step(2);

			EngineHost.Click(Visuals(Window("default")).Single().gameObject);
			EngineHost.Step(3);
			EventManager.Instance.Post(new CommandSelectedEvent(CommandType.Use, true));
			EngineHost.Step(3);
			EngineHost.Click(Scenes.Graphic("door_1"));

			Scenes.StepUntil(() => SaveSystem.Instance.GetGlobalState("inv_door_paid").Value == "true" && Scenes.CommandHandlerIdle());
			Assert.Null(InventoryManager.Instance.GetInventoryItem("inv_coin_1"));
			EngineHost.Step();
			Assert.Empty(Visuals(Window("default")));
		}

		/// <summary>J26: EquipItem equips, takes off what was on that body part, and Thyself wears it; UnEquipItem and thyself_dead.</summary>
		[Fact]
		public void EquipShowsTheItemOnThyselfAndReplacesTheOneOnTheSameBodyPart()
		{
			Scenes.NewGame();
			Thyself thyself = Object.FindObjectOfType<Thyself>();
			Scenes.Run(new AddInventoryItem("inv_helmet_1"), new AddInventoryItem("inv_hood_1"));
			InventoryItem helmet = InventoryManager.Instance.GetInventoryItem("inv_helmet_1");
			InventoryItem hood = InventoryManager.Instance.GetInventoryItem("inv_hood_1");
			Assert.False(thyself.HeadItem.gameObject.activeSelf);

			Scenes.Run(new EquipItem { ItemID = "inv_helmet_1", ItemName = "inv_helmet_worn" });
			Scenes.StepUntil(() => helmet.Equipped);
			Assert.True(thyself.HeadItem.gameObject.activeSelf);
			Assert.Equal("inv_helmet_worn", thyself.HeadItem.spriteName);

			Scenes.Run(new EquipItem { ItemID = "inv_hood_1", ItemName = "inv_hood_worn" });
			Scenes.StepUntil(() => hood.Equipped);
			Assert.False(helmet.Equipped);
			Assert.Equal("inv_hood_worn", thyself.HeadItem.spriteName);

			Scenes.Run(new UnEquipItem { ItemID = "inv_hood_1" });
			Scenes.StepUntil(() => !hood.Equipped);
			Assert.False(thyself.HeadItem.gameObject.activeSelf);

			GuiManager.Instance.Post("thyself_dead");
			Assert.True(thyself.FaceItem.gameObject.activeSelf);
			Assert.Equal("body_dead", thyself.FaceItem.spriteName);
		}

		/// <summary>J26: an equip message for a body part that Thyself has no slot for is ignored.</summary>
		[Fact]
		public void EquipOnABodyPartWithoutASlotChangesNoSlot()
		{
			Scenes.NewGame();
			Thyself thyself = Object.FindObjectOfType<Thyself>();
			GuiManager.Instance.Post(GuiMessages.EquipItemId, "tail", "inv_tail_worn");
			GuiManager.Instance.Post(GuiMessages.EquipItemId, "head", "inv_helmet_worn");
			Assert.Equal("inv_helmet_worn", thyself.HeadItem.spriteName);
		}

		/// <summary>J27: Ctrl+digit stores the selected item in that slot, the digit alone selects it with Use.</summary>
		[Fact]
		public void CtrlDigitStoresTheSelectedItemAndTheDigitSelectsItForUse()
		{
			Scenes.NewGame();
			Scenes.Run(new AddInventoryItem("inv_coin_1"));
			GuiManager.Instance.Post(GuiMessages.ToggleInventory, "default");
			EngineHost.Step(2);
			WelrenixInventoryItem coin = Visuals(Window("default")).Single();
			EngineHost.Click(coin.gameObject);
			EngineHost.Step(3);
			Assert.True(coin.isSelected);

			PressWithControl(KeyCode.Alpha3);
			Assert.Equal("inv_coin", SaveSystem.Instance.Data.QuickSlotIDs[3]);
			Assert.Equal("default", SaveSystem.Instance.Data.QuickSlotStates[3]);
			UISprite number = ((NguiSprite)coin.GetComponent<QuickSlot>().Sprite).Sprite;
			Assert.Equal("key_3", number.spriteName);
			Assert.Equal(1f, number.alpha);

			// Clicking it again puts it down; the digit takes it up with the Use verb.
			EngineHost.Click(coin.gameObject);
			EngineHost.Step(3);
			Assert.False(coin.isSelected);
			EngineHost.PressKey(KeyCode.Alpha3);
			EngineHost.Step(3);
			Assert.True(coin.isSelected);
			EngineHost.Click(Scenes.Graphic("door_1"));
			Scenes.StepUntil(() => SaveSystem.Instance.GetGlobalState("inv_door_paid").Value == "true" && Scenes.CommandHandlerIdle());
			Assert.Null(InventoryManager.Instance.GetInventoryItem("inv_coin_1"));
		}

		/// <summary>J27: a second manager that awakes goes away at once and leaves the hotkeys to the first.</summary>
		[Fact]
		public void ASecondQuickSelectManagerLeavesTheHotkeysToTheFirst()
		{
			Scenes.NewGame();
			QuickSelectManager first = QuickSelectManager.Instance;
			new GameObject("SecondQuickSelect").AddComponent<QuickSelectManager>();
			EngineHost.Step(2);
			Assert.Same(first, QuickSelectManager.Instance);

			Scenes.Run(new AddInventoryItem("inv_coin_1"));
			GuiManager.Instance.Post(GuiMessages.ToggleInventory, "default");
			EngineHost.Step(2);
			EngineHost.Click(Visuals(Window("default")).Single().gameObject);
			EngineHost.Step(3);
			PressWithControl(KeyCode.Alpha4);
			Assert.Equal("inv_coin", SaveSystem.Instance.Data.QuickSlotIDs[4]);
		}

		/// <summary>J25: the inventory order puts higher use counts first and equal ones by ID, so a sorted list finds its items.</summary>
		[Fact]
		public void TheInventoryOrderFindsEachItemInASortedList()
		{
			Scenes.NewGame();
			ItemManager.Instance.GetInstanceData("cmd_chest_1").UseCount = 2;
			InventoryItemComparer comparer = new InventoryItemComparer();
			List<string> ids = new List<string> { "cmd_key_1", "cmd_chest_1", "cmd_apple_1" };
			ids.Sort(comparer);
			Assert.Equal(new[] { "cmd_chest_1", "cmd_apple_1", "cmd_key_1" }, ids);
			Assert.Equal(2, ids.BinarySearch("cmd_key_1", comparer));
		}

		#region Helpers

		/// <summary>Presses the key while Control is held, as the quick-slot binding takes it.</summary>
		private static void PressWithControl(KeyCode key)
		{
			EngineHost.HoldKey(KeyCode.LeftControl);
			EngineHost.Step();
			EngineHost.PressKey(key);
			EngineHost.Step(2);
			EngineHost.ReleaseKey(KeyCode.LeftControl);
			EngineHost.Step();
		}

		private static InventoryWindow Window(string category)
		{
			return Object.FindObjectOfType<InventoryControllerWindow>().InventoryWindows.Find(w => w.InventoryCategory == category);
		}

		/// <summary>The item visuals on the window's grid, those of other pages too.</summary>
		private static WelrenixInventoryItem[] Visuals(InventoryWindow window)
		{
			List<WelrenixInventoryItem> items = new List<WelrenixInventoryItem>();
			foreach (Transform child in window.Grid.transform)
			{
				items.Add(child.GetComponent<WelrenixInventoryItem>());
			}
			return items.ToArray();
		}


		#endregion
	}
}
