// Stands in for UnityEngine.GameObject: components, activation, the Unity 4 shortcut properties, SendMessage and Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		/// <summary>Kept across LoadLevel (DontDestroyOnLoad).</summary>
		internal bool m_dontDestroy;
		/// <summary>A prefab registered with the host: never active, only copied.</summary>
		internal bool m_asset;
		readonly Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_transform = (Transform)Attach(new Transform());
			PlayerLoop.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		#region Activation
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.gameObject.m_activeSelf || t.gameObject.m_asset)
					{
						return false;
					}
				}
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy)
			{
				PlayerLoop.ActiveChanged(this, !was);
			}
		}
		#endregion

		#region Components
		/// <summary>Adds a component by class name (full name or global name) from the loaded assemblies.</summary>
		public Component AddComponent(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(className);
				if (type != null && typeof(Component).IsAssignableFrom(type))
				{
					return AddComponent(type);
				}
			}
			Debug.LogError("AddComponent asking for invalid type '" + className + "'");
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the component (and the ones its [RequireComponent] names); Awake is sent at once if the GameObject is active.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!required.m_Type0.IsAbstract && GetComponent(required.m_Type0) == null)
				{
					AddComponent(required.m_Type0);
				}
			}
			return Attach((Component)Activator.CreateInstance(componentType, true));
		}

		internal Component Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
			PlayerLoop.Added(component);
			return component;
		}

		internal Component GetComponent(Type type)
		{
			return m_components.Find(type.IsInstanceOfType);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			return m_components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		}

		/// <summary>The first T on this or a descendant active GameObject (depth first).</summary>
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>Every T on this and its descendants, active GameObjects only (depth first).</summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			foreach (GameObject go in PlayerLoop.Subtree(this))
			{
				if (go.activeInHierarchy)
				{
					found.AddRange(go.GetComponents<T>());
				}
			}
			return found.ToArray();
		}
		#endregion

		#region Unity 4 shortcut properties
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		#endregion

		#region Messages
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>Calls the method (private ones too) on every MonoBehaviour of this active GameObject that has it.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in m_components.ToArray())
				{
					received |= c is MonoBehaviour && PlayerLoop.Send((MonoBehaviour)c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
		#endregion

		/// <summary>The first active GameObject with that name.</summary>
		public static GameObject Find(string name)
		{
			return PlayerLoop.s_objects.Find(go => go.name == name && go.activeInHierarchy);
		}
	}
}
