// Stand-in for Unity's Object: name, Unity's "destroyed equals null" comparison, Destroy, Instantiate and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		#region Fields
		string mName;
		internal bool mbDestroyed;
		#endregion

		/// <summary>A component shares its GameObject's name.</summary>
		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && !ReferenceEquals(c.mGameObject, null) ? c.mGameObject.name : mName;
			}
			set
			{
				Component c = this as Component;
				if(c != null && !ReferenceEquals(c.mGameObject, null))
					c.mGameObject.name = value;
				else
					mName = value;
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object o)
		{
			return o is Object && this == (Object)o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#region Fake null
		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.mbDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool bA = IsAlive(a), bB = IsAlive(b);
			if(!bA || !bB)
				return bA == bB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}
		#endregion

		#region Destroy
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if(IsAlive(obj))
				Engine.QueueDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj, float t)
		{
			Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if(IsAlive(obj))
				obj.DestroyNow();
		}

		/// <summary>Marks the object destroyed; GameObject and Component add their messages and unlinking.</summary>
		internal virtual void DestroyNow()
		{
			mbDestroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if(go == null && target is Component)
				go = ((Component)target).gameObject;
			if(go != null)
				go.transform.root.gameObject.mbKeepOnLoad = true;
		}
		#endregion

		#region Instantiate
		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original);
		}

		#endregion

		#region Find
		/// <summary>
		/// Only components are searched, so asking for GameObject or another non-component type
		/// gives null here, where Unity also finds active GameObjects.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach(Component c in Engine.ActiveComponents())
				if(type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> oList = new List<Object>();
			foreach(Component c in Engine.ActiveComponents())
				if(type.IsInstanceOfType(c))
					oList.Add(c);
			return oList.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}
		#endregion
	}
}
