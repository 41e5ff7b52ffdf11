// Stand-in for Unity's Transform: hierarchy, '/' path lookups, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		#region Fields
		internal Transform mParent;
		internal List<Transform> mChildList = new List<Transform>();
		Vector3 mLocalPosition = Vector3.zero;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;
		#endregion

		#region Hierarchy
		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		/// <summary>Moves this under p (null: to the scene root); worldPositionStays keeps the world position, rotation and scale.</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if(ReferenceEquals(p, mParent) || mbDestroyed)
				return;
			Vector3 oPos = position, oScale = lossyScale;
			Quaternion oRot = rotation;
			bool bWasActive = gameObject.activeInHierarchy;
			if(mParent != null)
				mParent.mChildList.Remove(this);
			else
				Engine.RemoveRoot(gameObject);
			mParent = p;
			if(p != null)
				p.mChildList.Add(this);
			else
				Engine.AddRoot(gameObject);
			if(worldPositionStays)
			{
				position = oPos;
				rotation = oRot;
				Vector3 oParentScale = p != null ? p.lossyScale : Vector3.one;
				mLocalScale = new Vector3(Div(oScale.x, oParentScale.x), Div(oScale.y, oParentScale.y), Div(oScale.z, oParentScale.z));
			}
			bool bNowActive = gameObject.activeInHierarchy;
			if(!bWasActive && bNowActive)
				Engine.Activate(gameObject);
			else if(bWasActive && !bNowActive)
				Engine.Deactivate(gameObject);
		}

		public Transform root
		{
			get { return mParent == null ? this : mParent.root; }
		}

		public int childCount { get { return mChildList.Count; } }

		/// <summary>The child at the index; under a scene- or prefab-made object the missing ones up to it are made as blank active placeholders named by their index.</summary>
		public Transform GetChild(int index)
		{
			while(index >= mChildList.Count && gameObject.mbLoaded)
				MakePlaceholderChild(mChildList.Count.ToString());
			return mChildList[index];
		}

		public IEnumerator GetEnumerator()
		{
			return mChildList.ToArray().GetEnumerator();
		}

		/// <summary>Makes every child a root object at once (their world placement kept).</summary>
		public void DetachChildren()
		{
			foreach(Transform c in mChildList.ToArray())
				c.SetParent(null, true);
		}

		public bool IsChildOf(Transform p)
		{
			for(Transform t = this; t != null; t = t.mParent)
				if(ReferenceEquals(t, p))
					return true;
			return false;
		}

		/// <summary>
		/// Finds a descendant by a '/' path, one direct child (active or not) per part. Under a scene- or
		/// prefab-made object a missing child is made as a blank active placeholder.
		/// </summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach(string sPart in name.Split('/'))
			{
				if(sPart.Length == 0)
					continue;
				Transform oNext = null;
				foreach(Transform c in t.mChildList)
					if(c.name == sPart && !c.mbDestroyed)
					{
						oNext = c;
						break;
					}
				if(oNext == null && t.gameObject.mbLoaded)
					oNext = t.MakePlaceholderChild(sPart);
				if(oNext == null)
					return null;
				t = oNext;
			}
			return t;
		}

		Transform MakePlaceholderChild(string name)
		{
			GameObject go = new GameObject(name, false);
			go.mbLoaded = true;
			go.layer = gameObject.layer;
			go.transform.SetParent(this, false);
			return go.transform;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}
		#endregion

		#region Placement
		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, p);
			return mParent == null ? v : mParent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(mLocalRotation) * ((mParent == null ? p : mParent.InverseTransformPoint(p)) - mLocalPosition);
			return new Vector3(Div(v.x, mLocalScale.x), Div(v.y, mLocalScale.y), Div(v.z, mLocalScale.z));
		}

		public void Rotate(Vector3 eulerAngles)
		{
			mLocalRotation = mLocalRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
		#endregion

		#region Components in the hierarchy
		/// <summary>This object's component first, then its active children depth-first.</summary>
		public new T GetComponentInChildren<T>()
		{
			T[] aFound = GetComponentsInChildren<T>(false);
			if(aFound.Length > 0)
				return aFound[0];
			// Under a scene- or prefab-made object, as for GetComponent, the component the prefab held is added.
			return gameObject.mbLoaded ? (T)(object)gameObject.GetComponent(typeof(T)) : default(T);
		}

		public new T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> oList = new List<T>();
			Collect(oList, includeInactive);
			return oList.ToArray();
		}

		void Collect<T>(List<T> oList, bool includeInactive)
		{
			if(!includeInactive && !gameObject.activeSelf)
				return;
			oList.AddRange(gameObject.GetComponents<T>());
			foreach(Transform c in mChildList)
				c.Collect(oList, includeInactive);
		}

		#endregion
	}
}
