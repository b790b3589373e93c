// Stands in for Unity's player loop: the object registry, messages, the frame, coroutines, Invoke, Destroy and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>Resumes the coroutine once that much game time has passed (at least one frame later).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Treated as the next frame.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal object m_wait;
		internal int m_frame;
		internal double m_time;
		/// <summary>Ended: finished or stopped.</summary>
		internal bool m_done;
		/// <summary>Ran to its end.</summary>
		internal bool m_finished;
		internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

		internal Coroutine()
		{
		}
	}

	/// <summary>
	/// The player loop. One frame (Step) runs:
	/// 1 input for the frame (keys, mouse, OnGUI button clicks), 2 Start for new enabled behaviours, 3 Update,
	/// 4 coroutines due (yield null, WaitForSeconds, WaitForFixedUpdate, a finished Coroutine or AsyncOperation) and
	/// Invokes due, 5 LateUpdate, 6 OnGUI (Event.current set), 7 WaitForEndOfFrame coroutines, 8 pending Destroys,
	/// 9 level loads (progress, activation, OnLevelWasLoaded), 10 OnApplicationQuit if Quit was called.
	/// Update, LateUpdate and OnGUI go to started, enabled behaviours on active GameObjects, in creation order.
	/// </summary>
	internal static class PlayerLoop
	{
		enum Phase { Idle, Start, Update, Coroutines, LateUpdate, GUI, EndOfFrame, Destroy, Levels }

		internal class Invocation
		{
			internal MonoBehaviour m_owner;
			internal string m_method;
			internal double m_time;
			internal int m_frame;
		}

		#region State
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<Object> s_destroyQueue = new List<Object>();
		internal static readonly List<MonoBehaviour> s_pendingAwake = new List<MonoBehaviour>();
		/// <summary>While above 0 (a scene builder or Instantiate runs), Awake waits until the build is done.</summary>
		internal static int s_buildDepth;
		internal static readonly List<string> s_sceneNames = new List<string>();
		internal static readonly List<Action> s_sceneBuilders = new List<Action>();
		internal static readonly List<AsyncOperation> s_loads = new List<AsyncOperation>();
		internal static bool s_quitPending;
		static Phase s_phase;
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		#endregion

		#region Objects
		internal static void Added(Component component)
		{
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null)
			{
				s_behaviours.Add(script);
				if (component.gameObject.activeInHierarchy)
				{
					Wake(script);
				}
			}
		}

		/// <summary>Awake then OnEnable, deferred while a build runs.</summary>
		static void Wake(MonoBehaviour script)
		{
			if (s_buildDepth > 0)
			{
				s_pendingAwake.Add(script);
			}
			else if (!script.m_awoken && !script.m_destroyed && script.gameObject.activeInHierarchy)
			{
				script.m_awoken = true;
				Send(script, "Awake", null);
				if (script.m_enabled && !script.m_destroyed && script.gameObject.activeInHierarchy)
				{
					Send(script, "OnEnable", null);
				}
			}
		}

		internal static void EndBuild()
		{
			if (--s_buildDepth > 0)
			{
				return;
			}
			while (s_pendingAwake.Count > 0)
			{
				MonoBehaviour[] pending = s_pendingAwake.ToArray();
				s_pendingAwake.Clear();
				foreach (MonoBehaviour script in pending)
				{
					Wake(script);
				}
			}
		}

		/// <summary>A GameObject's hierarchy became active (Awake or OnEnable) or inactive (its coroutines stop).</summary>
		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (GameObject o in Subtree(go))
			{
				foreach (Component c in o.m_components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if (script == null)
					{
						continue;
					}
					if (!active)
					{
						StopCoroutines(script);
					}
					else if (!script.m_awoken)
					{
						Wake(script);
					}
					else if (script.m_enabled && o.activeInHierarchy)
					{
						Send(script, "OnEnable", null);
					}
				}
			}
		}

		/// <summary>The GameObject and its descendants, depth first.</summary>
		internal static List<GameObject> Subtree(GameObject root, List<GameObject> list = null)
		{
			list = list ?? new List<GameObject>();
			list.Add(root);
			foreach (Transform child in root.transform.m_children)
			{
				Subtree(child.gameObject, list);
			}
			return list;
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !s_destroyQueue.Contains(obj))
			{
				s_destroyQueue.Add(obj);
			}
		}

		/// <summary>Sends OnDestroy to the awoken scripts concerned, then marks everything destroyed.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
				return;
			}
			List<Object> dead = new List<Object>();
			if (go != null)
			{
				foreach (GameObject o in Subtree(go))
				{
					dead.Add(o);
					dead.AddRange(o.m_components);
				}
			}
			else
			{
				dead.Add(obj);
			}
			foreach (Object o in dead)
			{
				MonoBehaviour script = o as MonoBehaviour;
				if (script != null && script.m_awoken)
				{
					Send(script, "OnDestroy", null);
				}
			}
			foreach (Object o in dead)
			{
				o.m_destroyed = true;
			}
			if ((object)go != null)
			{
				go.transform.m_parent?.m_children.Remove(go.transform);
				s_objects.RemoveAll(o => o.m_destroyed);
			}
			else
			{
				(obj as Component)?.gameObject.m_components.Remove((Component)obj);
			}
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}
		#endregion

		#region Messages
		/// <summary>The method with that name and at most one parameter, private ones included; the most derived declaration wins.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo method;
			if (!s_methods.TryGetValue((type, name), out method))
			{
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters);
				}
				s_methods[(type, name)] = method;
			}
			return method;
		}

		/// <summary>Calls the message if the script has it; an exception is logged, as Unity does.</summary>
		internal static bool Send(MonoBehaviour script, string name, object arg)
		{
			MethodInfo method = FindMethod(script.GetType(), name);
			if (method == null)
			{
				return false;
			}
			try
			{
				IEnumerator routine = method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { arg }) as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(script, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.Exception(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.Exception(e);
			}
			return true;
		}

		static void SendToRunning(Phase phase, string message)
		{
			s_phase = phase;
			foreach (MonoBehaviour script in s_behaviours.ToArray())
			{
				if (script.m_started && script.m_enabled && !script.m_destroyed && script.gameObject.activeInHierarchy)
				{
					Send(script, message, null);
				}
			}
		}

		internal static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour script in s_behaviours.ToArray())
			{
				if (!script.m_destroyed && script.gameObject.activeInHierarchy)
				{
					Send(script, message, arg);
				}
			}
		}
		#endregion

		#region Coroutines and Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { m_owner = owner, m_routine = routine };
			s_coroutines.Add(coroutine);
			Resume(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines)
			{
				c.m_done |= c.m_owner == (object)owner;
			}
		}

		/// <summary>Runs the next step and records what it waits for; a finished coroutine resumes its waiters at once.</summary>
		static void Resume(Coroutine c)
		{
			bool more = false;
			if (!c.m_owner.m_destroyed)
			{
				try
				{
					more = c.m_routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.Exception(e);
				}
			}
			if (c.m_done)
			{
				return;
			}
			if (!more)
			{
				c.m_finished = !c.m_owner.m_destroyed;
				c.m_done = true;
				foreach (Coroutine waiter in c.m_waiters.Where(w => !w.m_done).ToArray())
				{
					Resume(waiter);
				}
				return;
			}
			object wait = c.m_routine.Current;
			Coroutine child = wait as Coroutine;
			c.m_wait = child != null && child.m_finished ? null : wait;
			c.m_frame = Time.frameCount + (wait is WaitForEndOfFrame && s_phase != Phase.Idle && s_phase < Phase.EndOfFrame ? 0 : 1);
			c.m_time = Time.s_time + (wait is WaitForSeconds ? ((WaitForSeconds)wait).m_seconds : 0f);
			if (child != null && !child.m_finished)
			{
				child.m_waiters.Add(c);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				object wait = c.m_wait;
				bool due = !c.m_done && c.m_frame <= Time.frameCount && endOfFrame == wait is WaitForEndOfFrame && !(wait is Coroutine)
					&& (wait is AsyncOperation ? ((AsyncOperation)wait).isDone : Time.s_time >= c.m_time);
				if (due)
				{
					Resume(c);
				}
			}
			s_coroutines.RemoveAll(c => c.m_done || c.m_owner.m_destroyed);
		}

		static void RunInvokes()
		{
			foreach (Invocation invocation in s_invokes.ToArray())
			{
				if (invocation.m_frame < Time.frameCount && Time.s_time >= invocation.m_time)
				{
					s_invokes.Remove(invocation);
					if (!invocation.m_owner.m_destroyed && !Send(invocation.m_owner, invocation.m_method, null))
					{
						Debug.LogError("Trying to Invoke method: " + invocation.m_owner.GetType().Name + "." + invocation.m_method + " couldn't be called.");
					}
				}
			}
		}
		#endregion

		#region Levels
		/// <summary>Queues a level load; null (and an error) for a scene with no builder.</summary>
		internal static AsyncOperation LoadLevel(string name, int index, bool additive, bool sync)
		{
			if (name != null)
			{
				index = s_sceneNames.IndexOf(name);
			}
			if (index < 0 || index >= s_sceneNames.Count)
			{
				Debug.LogError("Level '" + name + "' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation operation = new AsyncOperation { m_level = index, m_additive = additive, m_sync = sync };
			s_loads.Add(operation);
			return operation;
		}

		/// <summary>Loads in order: an async load climbs to 0.9 over two frames and activates once allowSceneActivation is true.</summary>
		static void UpdateLoads()
		{
			while (s_loads.Count > 0)
			{
				AsyncOperation operation = s_loads[0];
				operation.m_progress = Math.Min(0.9f, operation.m_progress + 0.45f);
				if (!operation.m_sync && (operation.m_progress < 0.9f || !operation.allowSceneActivation))
				{
					return;
				}
				s_loads.RemoveAt(0);
				Activate(operation.m_level, operation.m_additive, false);
				operation.m_progress = 1f;
				operation.m_isDone = true;
			}
		}

		/// <summary>Destroys the old scene's roots (not for additive loads), runs the builder, then sends OnLevelWasLoaded (not for the first scene).</summary>
		internal static void Activate(int index, bool additive, bool first)
		{
			if (!additive)
			{
				foreach (GameObject go in s_objects.ToArray())
				{
					if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroy && !go.m_asset)
					{
						DestroyNow(go);
					}
				}
				Application.s_loadedLevel = index;
			}
			s_buildDepth++;
			try
			{
				s_sceneBuilders[index]();
			}
			catch (Exception e)
			{
				Debug.Exception(e);
			}
			finally
			{
				EndBuild();
			}
			if (!first)
			{
				SendToAll("OnLevelWasLoaded", index);
			}
		}
		#endregion

		#region Frame
		internal static void Step()
		{
			Time.s_frameCount++;
			Time.s_time += Time.deltaTime;
			Input.BeginFrame();
			s_phase = Phase.Start;
			for (int i = 0; i < s_behaviours.Count; i++)
			{
				MonoBehaviour script = s_behaviours[i];
				if (!script.m_started && script.m_awoken && script.m_enabled && !script.m_destroyed && script.gameObject.activeInHierarchy)
				{
					script.m_started = true;
					Send(script, "Start", null);
				}
			}
			SendToRunning(Phase.Update, "Update");
			s_phase = Phase.Coroutines;
			RunCoroutines(false);
			RunInvokes();
			SendToRunning(Phase.LateUpdate, "LateUpdate");
			Event.s_current = Input.GuiEvent();
			SendToRunning(Phase.GUI, "OnGUI");
			Event.s_current = null;
			GUI.s_clicks.Clear();
			GUI.s_lastDrawn = GUI.s_drawn;
			GUI.s_drawn = new List<string>();
			s_phase = Phase.EndOfFrame;
			RunCoroutines(true);
			s_phase = Phase.Destroy;
			while (s_destroyQueue.Count > 0)
			{
				Object[] queue = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				Array.ForEach(queue, DestroyNow);
			}
			s_phase = Phase.Levels;
			UpdateLoads();
			if (s_quitPending)
			{
				s_quitPending = false;
				SendToAll("OnApplicationQuit", null);
				PlayerPrefs.SaveIfLoaded();
			}
			s_phase = Phase.Idle;
		}
		#endregion
	}
}
