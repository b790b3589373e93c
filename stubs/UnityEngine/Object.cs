// Stands in for UnityEngine.Object: names, Unity's null semantics for destroyed objects, Destroy, Instantiate and the object searches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>Set once the object is destroyed: from then on it compares equal to null.</summary>
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		#region Unity's null semantics
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_destroyed;
			bool yNull = (object)y == null || y.m_destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return exists != null;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && m_destroyed);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		#region Static API
		/// <summary>Destroys the object at the end of the frame (a GameObject with its components and children).</summary>
		public static void Destroy(Object obj)
		{
			PlayerLoop.Destroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			PlayerLoop.DestroyNow(obj);
		}

		/// <summary>Keeps the object's GameObject (a root) when a new level is loaded.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.m_dontDestroy = true;
			}
		}

		/// <summary>Components (or GameObjects) on active GameObjects, in creation order.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in PlayerLoop.s_objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T)
				{
					found.Add(go as T);
				}
				foreach (Component c in go.m_components)
				{
					if (c is T)
					{
						found.Add(c as T);
					}
				}
			}
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Copies a GameObject with its children, components and field values (a Component copies its GameObject and
		/// returns the matching component). References into the copied hierarchy point to the copies; Awake is sent once
		/// the whole copy is built. Other objects are copied field by field.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_destroyed = false;
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			PlayerLoop.s_buildDepth++;
			try
			{
				GameObject root = CopyHierarchy(source, null, map);
				root.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
					}
				}
			}
			finally
			{
				PlayerLoop.EndBuild();
			}
			return map[original];
		}
		#endregion

		#region Instantiate helpers
		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.m_activeSelf = source.m_activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			Transform from = source.transform, to = copy.transform;
			to.m_parent = parent;
			parent?.m_children.Add(to);
			to.m_localPosition = from.m_localPosition;
			to.m_localRotation = from.m_localRotation;
			to.m_localScale = from.m_localScale;
			map[source] = copy;
			map[from] = to;
			foreach (Component c in source.m_components)
			{
				if (!(c is Transform))
				{
					Component added = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
					if (c is Behaviour)
					{
						((Behaviour)added).m_enabled = ((Behaviour)c).m_enabled;
					}
					map[c] = added;
				}
			}
			foreach (Transform child in from.m_children)
			{
				CopyHierarchy(child.gameObject, to, map);
			}
			return copy;
		}

		/// <summary>Copies the fields a Unity prefab would keep: values, engine objects, arrays, lists and [Serializable] classes.</summary>
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value;
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && CopyValue(f.GetValue(from), map, out value))
					{
						f.SetValue(to, value);
					}
				}
			}
		}

		static bool CopyValue(object value, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			Object obj = value as Object;
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return true;
			}
			if (obj != null)
			{
				copy = map.TryGetValue(obj, out Object mapped) ? mapped : obj;
				return true;
			}
			Type type = value.GetType();
			if (value is Array || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				IList source = (IList)value;
				IList list = value is Array ? Array.CreateInstance(type.GetElementType(), source.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < source.Count; i++)
				{
					CopyValue(source[i], map, out object item);
					if (value is Array)
					{
						list[i] = item;
					}
					else
					{
						list.Add(item);
					}
				}
				copy = list;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && (type.Namespace == null || !type.Namespace.StartsWith("System")))
			{
				try
				{
					copy = Activator.CreateInstance(type, true);
				}
				catch (MissingMethodException)
				{
					copy = RuntimeHelpers.GetUninitializedObject(type);
				}
				CopyFields(value, copy, type, map);
				return true;
			}
			return false;
		}
		#endregion
	}
}
