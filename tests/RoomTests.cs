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
		}
	}
}
