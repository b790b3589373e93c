/*
 * These tests build the game's components straight into the running scene and drive them frame by
 * frame with EngineHost.Step. They check the hint panel's show and fade, the kd-tree's
 * nearest-point search against a brute-force scan, the camera zoom and a relative tween. Each test
 * makes its own GameObjects and destroys them at the end, so later tests in the shared "Game"
 * collection do not find them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELRENIX.GUI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The game's windows, faders and helpers as a scene holds them.
	/// </summary>
	[Collection("Game")]
	public class GameSideTests
	{
		/// <summary>
		/// xUnit supplies the Game collection's BootedGame here, so the game is booted before any
		/// test runs; the instance is not kept.
		/// </summary>
		public GameSideTests(BootedGame game)
		{
		}

		[Fact]
		public void HintWindowHidesItsPanelUntilShownAndStopsListeningWhenDestroyed()
		{
			GameObject panel = new GameObject("HintPanel");
			panel.AddComponent<UIPanel>();
			PanelDisabler disabler = panel.AddComponent<PanelDisabler>();
			YorickWindow window = new GameObject("Yorick").AddComponent<YorickWindow>();
			window.m_disabler = disabler;
			// One step lets the new window and disabler start, and that first frame leaves the
			// panel hidden.
			EngineHost.Step();
			Assert.False(panel.activeSelf);

			GuiManager.Instance.Post(GuiMessages.ShowHintButton);
			Assert.True(panel.activeSelf);
			Assert.Equal(1f, disabler.Alpha);

			// A fading hide keeps the panel up until the fade is over.
			disabler.SetActive(false, 0.5f);
			// These counts assume sixty steps a second, as the zoom and tween checks do: 15 steps
			// are half the 0.5 s fade, so alpha is mid-way, and 30 more pass its end.
			EngineHost.Step(15);
			Assert.True(panel.activeSelf);
			Assert.InRange(disabler.Alpha, 0.1f, 0.9f);
			EngineHost.Step(30);
			Assert.False(panel.activeSelf);

			// Destroy takes effect at the end of the frame, so a step runs before the message is
			// posted again; a still-listening window would reopen the panel.
			Object.Destroy(window.gameObject);
			EngineHost.Step();
			GuiManager.Instance.Post(GuiMessages.ShowHintButton);
			Assert.False(panel.activeSelf);
			Object.Destroy(panel);
			EngineHost.Step();
		}

		[Fact]
		public void KdTreeFindsTheNearestEdgePixel()
		{
			// A fixed seed makes the 200 points and the 50 queries the same on every run.
			System.Random random = new System.Random(7);
			List<CIntPoint> points = Enumerable.Range(0, 200).Select(i => new CIntPoint(random.Next(100), random.Next(100))).ToList();
			CKDTree<CIntPoint> tree = new CKDTree<CIntPoint>(points, 2, CIntPoint.GetCoord);
			tree.SetDistanceFunction(CIntPoint.GetDistSquared);

			for (int i = 0; i < 50; i++)
			{
				// Queries range from -10 to 109, so some fall outside the points' 0..99 square and
				// test the search beyond its data.
				CIntPoint query = new CIntPoint(random.Next(-10, 110), random.Next(-10, 110));
				// Only distances are compared, because two points at the same distance are both
				// right answers and the tree may return either one.
				double best = points.Min(p => CIntPoint.GetDistSquared(p, query));
				Assert.Equal(best, CIntPoint.GetDistSquared(tree.FindNearest(query), query));
			}
		}

		[Fact]
		public void ZoomMovesTheCameraOverItsDurationThenIsDone()
		{
			Camera camera = new GameObject("ZoomCamera").AddComponent<Camera>();
			camera.transform.position = new Vector3(0f, 0f, -10f);
			camera.orthographicSize = 4f;
			// The checks treat 1f as the duration in seconds and 2f as the final orthographic
			// size; the target's z of 0 is not applied, since the camera keeps its -10.
			Zoom zoom = new Zoom(camera, new Vector3(4f, 2f, 0f), 1f, 2f);
			zoom.Activate();

			EngineHost.Step(30);
			// The test calls Update itself after each run of steps, and the state is read only at
			// those points: after 30 steps, half of one second, the size is about 3, mid-way
			// between 4 and 2.
			zoom.Update();
			Assert.False(zoom.isDone);
			Assert.InRange(camera.orthographicSize, 2.5f, 3.5f);
			// 61 more steps make 91, past the one-second duration, so the zoom ends exactly on the
			// target and its size.
			EngineHost.Step(31);
			zoom.Update();
			Assert.True(zoom.isDone);
			Assert.Equal(new Vector3(4f, 2f, -10f), camera.transform.position);
			Assert.Equal(2f, camera.orthographicSize);
			Object.Destroy(camera.gameObject);
		}

		[Fact]
		public void RelativeTweeningWindowUnderAMovedParentOpensByItsOffsetAndClosesToItsStart()
		{
			GameObject root = new GameObject("TweenRoot");
			Object.DontDestroyOnLoad(root);
			root.transform.position = new Vector3(100f, 0f, 0f);
			GameObject go = new GameObject("TweenWindow");
			go.transform.parent = root.transform;
			go.transform.localPosition = new Vector3(0f, 20f, 0f);
			go.AddComponent<UIPanel>();
			TweeningWindow window = go.AddComponent<TweeningWindow>();
			// With the relative flag, TweenToPosition is added to the start local position:
			// (0,20,0) plus (50,0,0) gives (50,20,0), and the parent's x of 100 never enters.
			window.TweenRelativeToPosition = true;
			window.TweenToPosition = new Vector3(50f, 0f, 0f);
			window.TweenDuration = 0.5f;
			// The step lets the window start and record its start position before Show reads it.
			EngineHost.Step();

			window.Show();
			// 60 steps are a second, well past the 0.5 s tween, so the position has settled.
			EngineHost.Step(60);
			Assert.Equal(new Vector3(50f, 20f, 0f), go.transform.localPosition);
			window.Hide();
			EngineHost.Step(60);
			Assert.Equal(new Vector3(0f, 20f, 0f), go.transform.localPosition);
			Object.Destroy(root);
			EngineHost.Step();
		}
	}
}
