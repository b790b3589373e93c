using System.Linq;
using UnityEngine;
using WELRENIX.Main;
using Xunit;
using SceneManager = WELRENIX.Main.SceneManager;

namespace Tests
{
	[Collection("Game")]
	public class RoomTests
	{
		private readonly BootedGame m_game;

		public RoomTests(BootedGame game)
		{
			m_game = game;
		}

		[Fact]
		public void Smoke()
		{
			Scenes.NewGame("Easy");
			Assert.Equal("Room1", SceneManager.Instance.CurrentScene.ID);
			WELRENIX.GUI.DialogController.Instance.ShowMessageDialog("T", "M", "yesno");
			EngineHost.Step();
			var box = UnityEngine.Object.FindObjectOfType<WELRENIX.GUI.MessageDialog>();
			Assert.Equal("YES", box.Button2Object.Text);
			EngineHost.Click(box.Button2Object.gameObject);
			Scenes.StepUntil(() => UnityEngine.Object.FindObjectOfType<WELRENIX.GUI.MessageDialog>() == null);
		}
	}
}
