// Stand-in for Unity's Component: the part of a GameObject; forwards lookups to its object.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }

		public string tag
		{
			get { return mGameObject.tag; }
			set { mGameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return mGameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return mGameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return mGameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return transform.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return transform.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return transform.GetComponentsInChildren<T>(includeInactive);
		}

		/// <summary>Per-frame work of engine components (run for active, enabled ones after the scripts' Update).</summary>
		internal virtual void EngineUpdate()
		{
		}

		internal override void DestroyNow()
		{
			Engine.DestroyComponent(this);
		}
	}
}
