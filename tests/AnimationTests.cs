using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELRENIX.Animation;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using Xunit;
using Action = WELRENIX.GameData.Serializables.Action;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>The room animation scripts: PlayAnimation actions, their functions, start poses and the decorative scripts.</summary>
	[Collection("Game")]
	public class AnimationTests
	{
		private readonly BootedGame m_game;

		public AnimationTests(BootedGame game)
		{
			m_game = game;
		}

		[Fact]
		public void AHitPlaysTheGoblinsAnimationAndTheQueueWaitsForItsEnd()
		{
			Scenes.NewGame();
			EventManager.Instance.Post(new QueueActionEvent(new List<Action> { new LoadScene(Scenes.AnimationRoomId) }, "Room1"));
			Scenes.StepUntil(() => Scenes.In(Scenes.AnimationRoomId) && Scenes.CommandHandlerIdle());
			Goblin1 goblin = Object.FindObjectOfType<Goblin1>();
			List<string> completed = new List<string>();
			EventManager.EventDelegate<AnimationCompletedEvent> record = e => completed.Add(e.WelrenixAnimationID + "." + e.AnimationPlayed);
			EventManager.Instance.Subscribe(record);
			try
			{
				// Hit, then the goblin: its Hit interaction plays "unconscious", waits for it, then changes its state.
				EventManager.Instance.Post(new CommandSelectedEvent(CommandType.Hit, true));
				EngineHost.Step();
				EngineHost.Click(GameObject.Find("alive"));
				Scenes.StepUntil(() => !goblin.idleImage.renderer.enabled, 30);
				Assert.True(goblin.hitImage.renderer.enabled);
				Assert.Same(goblin.idle, goblin.hitImage.renderer.material.mainTexture);
				EngineHost.Step(30);
				Assert.False(Scenes.CommandHandlerIdle());
				Assert.Equal("alive", SaveSystem.Instance.GetSavedItemData("anim_goblin").StateID);
				Assert.Empty(completed);

				// The hit pose stays up for a second; then the animation completes and the queue goes on.
				Scenes.StepUntil(() => Scenes.CommandHandlerIdle(), 120);
				Assert.Equal(new[] { "anim_goblin.unconscious" }, completed);
				Assert.False(goblin.hitImage.renderer.enabled);
				Assert.Equal("dazed", SaveSystem.Instance.GetSavedItemData("anim_goblin").StateID);
			}
			finally
			{
				EventManager.Instance.Unsubscribe(record);
			}
		}

		[Fact]
		public void EveryFunctionOfEveryAnimationScriptRunsToItsEnd()
		{
			Scenes.NewGame();
			GameObject root = new GameObject("Animations");
			List<WelrenixAnimation> scripts = Scenes.AnimationScripts().Select(t => Scenes.Animated(root, t, "anim_" + t.Name)).ToList();
			EngineHost.Step();
			WelrenixAnimation logDrop = scripts.Single(s => s is LogDrop);
			Dictionary<string, Queue<string>> toPlay = scripts.ToDictionary(s => s.ID, s => new Queue<string>(s.FunctionNames.OrderBy(f => f == "log_hide")));
			int functions = toPlay.Values.Sum(q => q.Count);
			List<string> completed = new List<string>();
			int log = EngineHost.Log.Count;
			EventManager.EventDelegate<AnimationCompletedEvent> next = e =>
			{
				if (toPlay.ContainsKey(e.WelrenixAnimationID))
				{
					completed.Add(e.WelrenixAnimationID + "." + e.AnimationPlayed);
					if (toPlay[e.WelrenixAnimationID].Count > 0)
					{
						AnimationManager.Instance.GetAnimation(e.WelrenixAnimationID).Play(toPlay[e.WelrenixAnimationID].Dequeue());
					}
				}
			};
			EventManager.Instance.Subscribe(next);
			try
			{
				// Each script plays its functions one after another; the scripts play side by side.
				foreach (WelrenixAnimation script in scripts.Where(s => toPlay[s.ID].Count > 0))
				{
					script.Play(toPlay[script.ID].Dequeue());
				}
				// LogDrop's log_hide ends by deactivating its own object, which stops its coroutines before
				// the completion event, as in Unity; it is played last and read back by the object.
				Scenes.StepUntil(() => completed.Count == functions - 1 && !logDrop.gameObject.activeSelf, 3000);
			}
			finally
			{
				EventManager.Instance.Unsubscribe(next);
			}

			Assert.Equal(69, scripts.Count);
			Assert.True(functions > 150, functions.ToString());
			Assert.DoesNotContain(EngineHost.Log.Skip(log), l => l.Contains("Exception") || l.Contains("Error"));
		}
	}
}
