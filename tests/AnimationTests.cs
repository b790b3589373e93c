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
using WELRENIX.Utility;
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
		public void AFadeToAMidAlphaEnds()
		{
			GameObject faded = new GameObject("MidAlphaFade");
			faded.AddComponent<MeshRenderer>();
			StandardFader fader = faded.AddComponent<StandardFader>();
			bool ended = false;
			fader.FadeEnded = f => ended = true;
			// From 1 the lerp to 0.4 lands a rounding step off 0.4; the fade still ends after its duration.
			fader.Fade(1f, 0.4f, 0.5f);
			Scenes.StepUntil(() => ended, 60);
			Assert.False(fader.Fading);
			Assert.Equal(0.4f, fader.Alpha, 5);
			Object.Destroy(faded);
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
				// A double click on the goblin (NGUI sends OnClick, then OnClick and OnDoubleClick) runs its double
				// click command Hit: the interaction plays "unconscious", waits for it, then changes the state.
				GameObject alive = GameObject.Find("alive");
				EngineHost.Click(alive);
				EngineHost.Step();
				EngineHost.Click(alive);
				EngineHost.DoubleClick(alive);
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
		public void TheScriptsThatReadGlobalStatesAtStartTakeThePoseTheyGive()
		{
			Scenes.NewGame();
			GameObject root = new GameObject("Animations");
			// A new game: Lakmir has not appeared, the statue stands, the skull door is shut, the blade is on the sun.
			LakmirFading fading = (LakmirFading)Scenes.Animated(root, typeof(LakmirFading), "anim_fading_before");
			LakmirElemental elemental = (LakmirElemental)Scenes.Animated(root, typeof(LakmirElemental), "anim_elemental_before");
			LogDrop log = (LogDrop)Scenes.Animated(root, typeof(LogDrop), "anim_log_before");
			SkullDoor door = (SkullDoor)Scenes.Animated(root, typeof(SkullDoor), "anim_door_before");
			WyvernAnims wyvern = (WyvernAnims)Scenes.Animated(root, typeof(WyvernAnims), "anim_wyvern_before");
			EngineHost.Step();
			Assert.Equal(0f, fading.image.GetComponent<SkinnedMeshFader>().Alpha);
			Assert.Equal(0f, elemental.image.GetComponent<SkinnedMeshFader>().Alpha);
			Assert.True(log.gameObject.activeSelf);
			Assert.Equal(0f, door.animation["SkullDoor"].time);
			Assert.Same(wyvern.liftOff_with, wyvern.liftOff_image.renderer.sharedMaterials[0].mainTexture);
			Assert.Same(wyvern.attack_with, wyvern.attack_image.renderer.sharedMaterials[0].mainTexture);

			EventManager.Instance.Post(new QueueActionEvent(new List<Action>
			{
				new GlobalStateSet { Name = "lakmir_appear_1", Value = "there" },
				new GlobalStateSet { Name = "statue_king_busted", Value = "yes" },
				new GlobalStateSet { Name = "skull_door_open", Value = "yes" },
				new GlobalStateSet { Name = "bladed_sun_taken", Value = "yes" },
			}, "Room1"));
			Scenes.StepUntil(() => Scenes.CommandHandlerIdle() && SaveSystem.Instance.GetGlobalState("bladed_sun_taken").Value == "yes", 30);
			fading = (LakmirFading)Scenes.Animated(root, typeof(LakmirFading), "anim_fading_after");
			elemental = (LakmirElemental)Scenes.Animated(root, typeof(LakmirElemental), "anim_elemental_after");
			log = (LogDrop)Scenes.Animated(root, typeof(LogDrop), "anim_log_after");
			door = (SkullDoor)Scenes.Animated(root, typeof(SkullDoor), "anim_door_after");
			wyvern = (WyvernAnims)Scenes.Animated(root, typeof(WyvernAnims), "anim_wyvern_after");
			EngineHost.Step();
			Assert.Equal(1f, fading.image.GetComponent<SkinnedMeshFader>().Alpha);
			Assert.True(fading.animation["lakmir_idle_anim"].enabled);
			Assert.Equal(1f, elemental.image.GetComponent<SkinnedMeshFader>().Alpha);
			Assert.True(elemental.animation["Lakmir_Idle"].enabled);
			Assert.False(log.gameObject.activeSelf);
			// The door is posed open at 6 s of its clip, which is not left playing.
			Assert.Equal(6f, door.animation["SkullDoor"].time);
			Assert.False(door.animation["SkullDoor"].enabled);
			Assert.Same(wyvern.liftOff_without, wyvern.liftOff_image.renderer.sharedMaterials[0].mainTexture);
			Assert.Same(wyvern.attack_without, wyvern.attack_image.renderer.sharedMaterials[0].mainTexture);
			Object.Destroy(root);
		}

		[Fact]
		public void YoricksExplosionIsRewoundWhenATransitionIsReady()
		{
			Scenes.NewGame();
			// The hint skull is part of the interface, which stays across rooms.
			GameObject root = new GameObject("Yorick");
			Object.DontDestroyOnLoad(root);
			YorickExplodes yorick = (YorickExplodes)Scenes.Animated(root, typeof(YorickExplodes), "anim_yorick", a => a.animation.clip = new AnimationClip { name = "Explode" });
			Animation explosion = yorick.animation;
			try
			{
				EngineHost.Step();
				EventManager.Instance.Post(new QueueActionEvent(new List<Action> { new PlayAnimation("anim_yorick", "YorickExplodes", true) }, "Room1"));
				Scenes.StepUntil(() => explosion["Explode"].enabled, 10);
				Scenes.StepUntil(() => Scenes.CommandHandlerIdle(), 10);
				Assert.True(explosion["Explode"].enabled);

				// Moving to another room readies a transition, which stops and rewinds the explosion.
				EventManager.Instance.Post(new QueueActionEvent(new List<Action> { new LoadScene(Scenes.AnimationRoomId) }, "Room1"));
				Scenes.StepUntil(() => Scenes.In(Scenes.AnimationRoomId) && Scenes.CommandHandlerIdle());
				Assert.False(explosion["Explode"].enabled);
				Assert.Equal(0f, explosion["Explode"].time);
			}
			finally
			{
				Object.Destroy(root);
				EngineHost.Step();
			}
		}

		[Fact]
		public void TheDecorativeScriptsDoTheirWorkOnStartAndUpdate()
		{
			Scenes.NewGame();
			GameObject root = new GameObject("Decorations");
			Color ambient = RenderSettings.ambientLight;
			try
			{
				Rotate rotate = Scenes.Decorative<Rotate>(root);
				FadeSprite face = Scenes.Decorative<FadeSprite>(root, f => { f.fadeInTime = 0.5f; f.fadeOutTime = 2f; });
				SPT_PentagramLightFlicker flicker = Scenes.Decorative<SPT_PentagramLightFlicker>(root);
				AmbientLightAdjuster adjuster = Scenes.Decorative<AmbientLightAdjuster>(root);
				Creature_64_02 creature = Scenes.Decorative<Creature_64_02>(root);
				AutoPlaySequence autoPlay = Scenes.Decorative<AutoPlaySequence>(root);
				AlterPlaybackForASequence slowDown = Scenes.Decorative<AlterPlaybackForASequence>(root);
				StaffCompleted staff = Scenes.Decorative<StaffCompleted>(root);
				EngineHost.Step();
				Assert.Equal(0f, face.eyes.Alpha);
				Assert.Equal(0.8f, creature.animation["Creature_64_2_idle"].speed);
				Assert.False(autoPlay.sequence.IsPlaying);
				Assert.Equal(0f, staff.realStaff.GetComponent<MeshFader>().Alpha);
				float intensity = flicker.light.intensity;

				EngineHost.Step(90);
				Assert.NotEqual(Quaternion.identity, rotate.transform.rotation);
				Assert.Equal(1f, face.eyes.Alpha);
				Assert.InRange(flicker.light.intensity, 0.25f, 0.5f);
				intensity = flicker.light.intensity;
				EngineHost.Step();
				Assert.NotEqual(intensity, flicker.light.intensity);
				Assert.Equal(Color.red, RenderSettings.ambientLight);
				Assert.True(autoPlay.sequence.IsPlaying);
				Assert.True(slowDown.sequence.PlaybackRate < 1f);

				// The face fades out after its time; the staff ends fused, in its final pose.
				Scenes.StepUntil(() => staff.animation["StaffCompletedInv"].enabled, 900);
				Assert.Equal(0f, face.eyes.Alpha);
				Assert.Equal(1f, staff.realStaff.GetComponent<MeshFader>().Alpha);
				Assert.False(staff.godBeams.particleEmitter.emit);
				Assert.False(staff.pulseEnergy.enableEmission);
			}
			finally
			{
				Object.Destroy(root);
				EngineHost.Step();
				RenderSettings.ambientLight = ambient;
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
			int lighting = LightingManager.Instance.RoomLightingLevel;
			try
			{
				// Each script plays its functions one after another, in the order it added them; the
				// scripts play side by side.
				foreach (WelrenixAnimation script in scripts.Where(s => toPlay[s.ID].Count > 0))
				{
					script.Play(toPlay[script.ID].Dequeue());
				}
				// LogDrop's log_hide ends by deactivating its own object, which stops its coroutines before
				// the completion event, as in Unity; it is played last and read back by the object.
				Scenes.StepUntil(() => completed.Count == functions - 1 && !logDrop.gameObject.activeSelf, 3000);

				Assert.Equal(69, scripts.Count);
				Assert.True(functions > 150, functions.ToString());
				Assert.DoesNotContain(EngineHost.Log.Skip(log), l => l.Contains("Exception") || l.Contains("Error") || l.Contains("Unable to load clip"));
				// What the last functions did can be read back: the camera quakes, the goblin's dazed hit
				// pose is over, Lakmir is sucked into the staff, the demon's bright light holds the room.
				CameraShake shake = scripts.OfType<CameraShake>().Single();
				Assert.Same(shake.EarthQuake, shake.animation.clip);
				Assert.True(shake.animation[shake.EarthQuake.name].enabled);
				Goblin1 goblin = scripts.OfType<Goblin1>().Single();
				Assert.Same(goblin.dazed, goblin.hitImage.renderer.material.mainTexture);
				Assert.False(goblin.hitImage.renderer.enabled);
				LakmirFading lakmir = scripts.OfType<LakmirFading>().Single();
				Assert.Equal(0.1f, lakmir.sparkles.startSize);
				Assert.True(lakmir.animation["SuckedIntoStaff"].enabled);
				Assert.Equal(100, LightingManager.Instance.RoomLightingLevel);
			}
			finally
			{
				EventManager.Instance.Unsubscribe(next);
				Object.Destroy(root);
				EngineHost.Step();
			}
			// Gone with its object, the demon's light gives the room its own lighting back.
			Assert.Equal(lighting, LightingManager.Instance.RoomLightingLevel);
		}
	}
}
