// Stands in for UnityEngine.Component, Behaviour, MonoBehaviour (coroutines, Invoke) and Transform (the hierarchy).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject?.transform; } }

		public override string name
		{
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set
			{
				if (m_gameObject != null)
				{
					m_gameObject.name = value;
				}
				else
				{
					base.name = value;
				}
			}
		}

		#region Components
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

		public Animation animation { get { return m_gameObject.animation; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Light light { get { return m_gameObject.light; } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }
		public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		#endregion

		#region Messages
		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		#endregion
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		/// <summary>Disabled behaviours get no Start, Update, LateUpdate or OnGUI; enabling an awake one sends OnEnable.</summary>
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				bool was = m_enabled;
				m_enabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (value && !was && script != null && script.m_awoken && m_gameObject.activeInHierarchy)
				{
					PlayerLoop.Send(script, "OnEnable", null);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		/// <summary>Runs the routine's first step at once, then resumes it in the player loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine);
		}

		/// <summary>Starts the IEnumerator method (private ones too) with that name.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			System.Reflection.MethodInfo method = PlayerLoop.FindMethod(GetType(), methodName);
			return method != null ? StartCoroutine((IEnumerator)method.Invoke(this, null)) : null;
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.StopCoroutines(this);
		}

		/// <summary>Calls the method (private ones too) after time seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.s_invokes.Add(new PlayerLoop.Invocation { m_owner = this, m_method = methodName, m_time = Time.time + time, m_frame = Time.frameCount });
		}

		/// <summary>Drops this behaviour's pending Invokes of that method.</summary>
		public void CancelInvoke(string methodName)
		{
			PlayerLoop.s_invokes.RemoveAll(i => i.m_owner == this && i.m_method == methodName);
		}
	}

	/// <summary>Position, rotation and scale as plain state: a world position is the parent's position plus the local one.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		#region Hierarchy
		/// <summary>Reparenting keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				bool wasActive = gameObject.activeInHierarchy;
				m_parent?.m_children.Remove(this);
				m_parent = value;
				value?.m_children.Add(this);
				position = world;
				if (wasActive != gameObject.activeInHierarchy)
				{
					PlayerLoop.ActiveChanged(gameObject, !wasActive);
				}
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		/// <summary>Enumerates a copy of the children, so the loop may reparent or destroy them.</summary>
		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
		#endregion

		#region Placement
		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.position + m_localPosition : m_localPosition; }
			set { m_localPosition = m_parent != null ? value - m_parent.position : value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		/// <summary>Plain state: the parent's rotation is not applied.</summary>
		public Quaternion rotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public void Rotate(Vector3 eulerAngles)
		{
			m_localRotation = Quaternion.Multiply(m_localRotation, Quaternion.Euler(eulerAngles));
		}
		#endregion
	}
}
