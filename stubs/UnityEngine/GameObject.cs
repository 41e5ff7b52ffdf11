// Stand-in for Unity's GameObject: components, activation, tag/layer, and Find by name or '/' path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		#region Fields
		internal List<Component> mComponentList = new List<Component>();
		Transform mTransform;
		internal bool mbActiveSelf = true;
		/// <summary>Made by a scene or a prefab (or from one): lookups create missing children, GetComponent adds missing components.</summary>
		internal bool mbLoaded;
		/// <summary>Root kept by DontDestroyOnLoad.</summary>
		internal bool mbKeepOnLoad;
		/// <summary>A root object of the running scene (not an asset).</summary>
		internal bool mbSceneRoot;
		public int layer;
		public string tag = "Untagged";
		#endregion

		public GameObject(string name) : this(name, true)
		{
		}

		/// <summary>Makes an object; inScene false makes an asset (a prefab or placeholder) that gets no messages.</summary>
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponentList.Add(mTransform);
			if(inScene)
				Engine.AddRoot(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }

		#region Activation
		public bool activeSelf { get { return mbActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if(!mbActiveSelf)
					return false;
				Transform p = mTransform.mParent;
				return p != null ? p.gameObject.activeInHierarchy : mbSceneRoot;
			}
		}

		internal bool InScene
		{
			get { return mTransform.root.gameObject.mbSceneRoot; }
		}

		public void SetActive(bool value)
		{
			if(mbActiveSelf == value || mbDestroyed)
				return;
			bool bWas = activeInHierarchy;
			mbActiveSelf = value;
			bool bNow = activeInHierarchy;
			if(!bWas && bNow)
				Engine.Activate(this);
			else if(bWas && !bNow)
				Engine.Deactivate(this);
		}
		#endregion

		#region Components
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = Engine.AddComponentNoAwake(this, componentType);
			if(activeInHierarchy)
				Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		/// <summary>On a scene- or prefab-made object a missing concrete component is added, as the prefab would have held it.</summary>
		public Component GetComponent(Type type)
		{
			foreach(Component c in mComponentList)
				if(type.IsInstanceOfType(c) && IsAlive(c))
					return c;
			if(mbLoaded && !mbDestroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				Component c = Engine.AddComponentNoAwake(this, type);
				Engine.FillPlaceholders(c);
				if(activeInHierarchy)
					Engine.Activate(c);
				return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> oList = new List<T>();
			foreach(Component c in mComponentList)
				if(c is T && IsAlive(c))
					oList.Add((T)(object)c);
			return oList.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return mTransform.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return mTransform.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return mTransform.GetComponentsInChildren<T>(includeInactive);
		}

		#endregion

		#region Find
		/// <summary>
		/// Finds an active object by name, or by path: "/A/B" starts at a root object named A, "A/B" at any
		/// object named A. Under a scene- or prefab-made object a missing child on the path is made blank.
		/// </summary>
		public static GameObject Find(string name)
		{
			if(string.IsNullOrEmpty(name))
				return null;
			bool bAbsolute = name[0] == '/';
			string sPath = bAbsolute ? name.Substring(1) : name;
			int iSlash = sPath.IndexOf('/');
			string sFirst = iSlash < 0 ? sPath : sPath.Substring(0, iSlash);
			foreach(GameObject oRoot in Engine.sRootList.ToArray())
			{
				Transform t = bAbsolute ? (oRoot.name == sFirst && oRoot.activeSelf ? oRoot.transform : null)
					: FindActive(oRoot.transform, sFirst);
				if(t != null && iSlash >= 0)
					t = t.Find(sPath.Substring(iSlash + 1));
				if(t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		static Transform FindActive(Transform t, string name)
		{
			if(!t.gameObject.activeSelf)
				return null;
			if(t.name == name)
				return t;
			foreach(Transform c in t.mChildList.ToArray())
			{
				Transform r = FindActive(c, name);
				if(r != null)
					return r;
			}
			return null;
		}

		#endregion

		internal override void DestroyNow()
		{
			Engine.DestroyGameObject(this);
		}
	}
}
