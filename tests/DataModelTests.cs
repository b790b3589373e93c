/*
 * Writes small XML documents into the fixture's temporary folder, reads them back through the
 * game's loader and hands them to the scene and item managers, then checks how defaults, back
 * scenes and interaction lookups fill in what each document leaves out. The remaining tests
 * evaluate item, light and setting conditions against a new game and against a room whose lighting
 * is pushed to zero and restored. Load names each file after its container type, so a later
 * document of the same type overwrites the earlier file.
 */
using System.IO;
using System.Linq;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The framework's data model as the loader reads it from XML and the managers join it.
	/// </summary>
	[Collection("Game")]
	public class DataModelTests
	{
		/// <summary>
		/// The xsi:type attributes on Action elements need this prefix declared on the root
		/// element, or the document is not well-formed XML.
		/// </summary>
		private const string Xsi = " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"";
		private readonly BootedGame m_game;

		public DataModelTests(BootedGame game)
		{
			m_game = game;
		}

		/// <summary>Reads the XML with the game's loader, from a file as the Data folder holds it.</summary>
		private T Load<T>(string xml) where T : class, IContainer
		{
			// The folder lives under the fixture's temporary folder; creating it again when it
			// exists does nothing, so every call can run this.
			string folder = Path.Combine(m_game.Folder, "xml");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, typeof(T).Name + ".xml"), xml);
			// For SceneContainer this reads xml/SceneContainer.xml, the file just written.
			return GameDataLoader.LoadDataFromFile<T>(folder, typeof(T).Name + ".xml");
		}

		[Fact]
		public void SceneStatesTakeTheMissingPartsFromTheDefaultsAndTheBackScene()
		{
			// Hall's dark state declares nothing, so it takes the wind audio and the Enter action
			// from SceneDefaults, and its Back becomes a LoadScene of the scene's back attribute,
			// Gate. Lit declares an empty Enter, which stays empty, and its own Back to Tower wins
			// over the back scene. Gate has no back attribute, so its state's Back stays null.
			SceneContainer rooms = Load<SceneContainer>("<SceneContainer" + Xsi + ">" +
				"<SceneDefaults><Enter><Action xsi:type=\"GlobalStateSet\"><Name>entered</Name><Value>yes</Value></Action></Enter>" +
				"<Audio name=\"wind\" volume=\"0.5\" /></SceneDefaults>" +
				"<Scene id=\"Hall\" back=\"Gate\"><State id=\"dark\" />" +
				"<State id=\"lit\"><Audio name=\"fire\" volume=\"1\" /><Enter /><Back><Action xsi:type=\"LoadScene\"><Name>Tower</Name></Action></Back></State></Scene>" +
				"<Scene id=\"Gate\"><State id=\"open\" /></Scene></SceneContainer>");
			SceneManager.Instance.Initialize(rooms);

			SceneState dark = SceneManager.Instance.GetScene("Hall").GetState("dark");
			Assert.Equal("Hall", dark.ObjectID);
			Assert.IsType<GlobalStateSet>(Assert.Single(dark.Enter.Actions));
			Assert.Equal("wind", Assert.Single(dark.Audio).Name);
			Assert.Empty(dark.BeforeInteraction.Actions);
			Assert.Equal("Gate", Assert.IsType<LoadScene>(Assert.Single(dark.Back.Actions)).Name);

			SceneState lit = SceneManager.Instance.GetScene("Hall").GetState("lit");
			Assert.Empty(lit.Enter.Actions);
			Assert.Equal("fire", Assert.Single(lit.Audio).Name);
			Assert.Equal("Tower", Assert.IsType<LoadScene>(Assert.Single(lit.Back.Actions)).Name);

			Assert.Null(SceneManager.Instance.GetScene("Gate").GetState("open").Back);
		}

		[Fact]
		public void InteractionsAreFoundByCommandActivatorStateAndType()
		{
			// Every Use interaction names an activator or a type, so a lookup by command alone
			// finds none. Rusty matches only the key interaction without a state, shiny also the
			// one for state shiny, giving 1 and 2. Only rusty declares the type metal, so a type
			// lookup with shiny finds nothing. The door never sets a double click command and
			// reads back "None".
			ItemContainer items = Load<ItemContainer>("<ItemContainer><Items>" +
				"<Item id=\"key\"><State id=\"rusty\"><Name>rusty key</Name><Type>metal</Type></State><State id=\"shiny\" /></Item>" +
				"<Item id=\"door\"><State id=\"locked\"><Selectable>false</Selectable>" +
				"<Interaction command=\"Open\"><TurnCost>2</TurnCost></Interaction>" +
				"<Interaction command=\"Open\" activator=\"key\" state=\"shiny\" />" +
				"<Interaction command=\"Use\" activator=\"key\" state=\"shiny\" />" +
				"<Interaction command=\"Use\" activator=\"key\" />" +
				"<Interaction command=\"Use\" type=\"metal\" />" +
				"<Interaction command=\"Use\" activator=\"anyitem\" />" +
				"</State></Item></Items></ItemContainer>");
			ItemManager.Instance.Initialize(items);
			ItemState rusty = ItemManager.Instance.GetItem("key").GetState("rusty");
			ItemState shiny = ItemManager.Instance.GetItem("key").GetState("shiny");
			ItemState door = ItemManager.Instance.GetItem("door").GetState("locked");

			Assert.Equal("rusty key", rusty.Name);
			Assert.True(rusty.Selectable);
			Assert.False(door.Selectable);
			Assert.Equal("None", door.DoubleClickCommand);
			Assert.Equal(2, door.GetInteractionByType("Open").TurnCost);
			Assert.Null(door.GetInteractionByType("Use"));
			Assert.Single(door.GetInteractionWithItem("Use", rusty));
			Assert.Equal(2, door.GetInteractionWithItem("Use", shiny).Count);
			Assert.Single(door.GetInteractionWithItemType("Use", rusty));
			Assert.Empty(door.GetInteractionWithItemType("Use", shiny));
			Assert.Equal("anyitem", Assert.Single(door.GetInteractionWithAnyItem("Use")).Activator);
		}

		[Fact]
		public void ASelfActivatorIsReservedAsAnyItemIs()
		{
			// An empty result means the check does not report self as an unknown activator, just
			// as it does not report anyitem.
			ItemContainer items = Load<ItemContainer>("<ItemContainer><Items><Item id=\"cup\"><State id=\"full\">" +
				"<Interaction command=\"Use\" activator=\"self\" /><Interaction command=\"Use\" activator=\"anyitem\" />" +
				"</State></Item></Items></ItemContainer>");
			ItemManager.Instance.Initialize(items);
			Assert.Empty(ItemManager.Instance.GetItem("cup").GetState("full").SanityCheck());
		}

		[Fact]
		public void AnItemConditionAppliesEveryTestItSets()
		{
			Scenes.NewGame();
			InteractionData data = new InteractionData();
			// Each condition passes only if every test it sets holds: on a new game the chest
			// fails its use count, the apple fails on the metal type, and the third passes every
			// test it sets.
			Assert.False(new ActionConditionItem { ItemID = "cmd_chest_1", ItemState = "closed", UseCountGreaterThan = 0 }.Evaluate(data));
			Assert.False(new ActionConditionItem { ItemID = "cmd_apple_1", ItemState = "default", ItemType = "metal" }.Evaluate(data));
			Assert.True(new ActionConditionItem { ItemID = "cmd_apple_1", ItemState = "default", ItemType = "food", UseCountEqualTo = 0 }.Evaluate(data));
		}

		[Fact]
		public void HintsDependOnTheirConditionsAndNumberConditionsOnTheirBounds()
		{
			// The room is dark while the test runs.
			int level = LightingManager.Instance.RoomLightingLevel;
			LightingManager.Instance.UpdateRoomLighting(-level);
			HintContainer hints = Load<HintContainer>("<HintContainer><Hint>always</Hint>" +
				"<ConditionalHint><Condition><ConditionLight><ValueLessThan>1</ValueLessThan></ConditionLight></Condition>" +
				"<ConditionMet><Hint>dark</Hint></ConditionMet><ConditionFailed><Hint>bright</Hint></ConditionFailed></ConditionalHint>" +
				"<ConditionalHint><Condition><ConditionLight><ValueGreaterThan>0</ValueGreaterThan><ValueEqualTo>5</ValueEqualTo></ConditionLight></Condition>" +
				"<ConditionMet><Hint>lit</Hint></ConditionMet><ConditionFailed><Hint>unlit</Hint></ConditionFailed></ConditionalHint>" +
				"<ConditionalHint><Condition><ConditionSetting><ID>Options.RetroText</ID><Value>FALSE</Value></ConditionSetting>" +
				"<ConditionInteraction><Command>Use</Command></ConditionInteraction></Condition>" +
				"<ConditionFailed><Hint>no command</Hint></ConditionFailed></ConditionalHint>" +
				"</HintContainer>");
			Assert.Equal(0, LightingManager.Instance.RoomLightingLevel);

			// At level 0, less than 1 holds and gives dark; greater than 0 fails, so the second
			// hint gives unlit although its equal-to bound is also set. The third has only a
			// failed branch, and its hint appears.
			Assert.Equal(new[] { "always", "dark", "unlit", "no command" }, hints.GetAvailableHints().Select(h => h.HintText));
			// A light condition with no bound set evaluates true.
			Assert.True(new ActionConditionLight().Evaluate(new InteractionData()));
			LightingManager.Instance.UpdateRoomLighting(level);
			Assert.True(new ActionConditionSetting { SettingID = "Options.RetroText", Value = "false" }.Evaluate(new InteractionData(null, null, CommandType.Use)));
			// A setting id the game does not know makes the condition false.
			Assert.False(new ActionConditionSetting { SettingID = "Options.Missing", Value = "false" }.Evaluate(new InteractionData()));
		}
	}
}
