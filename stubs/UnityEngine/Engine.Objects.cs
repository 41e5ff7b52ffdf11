// Stand-in engine internals: object lifecycle (activation, messages, destroy), cloning and prefab placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		#region Fields
		internal static List<GameObject> sRootList = new List<GameObject>();
		static List<KeyValuePair<Object, float>> sDestroyList = new List<KeyValuePair<Object, float>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> sMessageDict = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		#endregion

		#region Roots and traversal
		internal static void AddRoot(GameObject go)
		{
			if(!go.mbSceneRoot)
			{
				go.mbSceneRoot = true;
				sRootList.Add(go);
			}
		}

		internal static void RemoveRoot(GameObject go)
		{
			if(go.mbSceneRoot)
			{
				go.mbSceneRoot = false;
				sRootList.Remove(go);
			}
		}

		/// <summary>Components of the active objects of the scene, parents before children.</summary>
		internal static List<Component> ActiveComponents()
		{
			List<Component> oList = new List<Component>();
			foreach(GameObject go in sRootList)
				CollectActive(go, oList);
			return oList;
		}

		static void CollectActive(GameObject go, List<Component> oList)
		{
			if(!go.mbActiveSelf || go.mbDestroyed)
				return;
			oList.AddRange(go.mComponentList);
			foreach(Transform t in go.transform.mChildList)
				CollectActive(t.gameObject, oList);
		}
		#endregion

		#region Messages
		/// <summary>Finds a Unity message (any access, on the class or a base script class) by name, taking argCount arguments or none.</summary>
		static MethodInfo FindMessage(Type type, string name, int argCount)
		{
			Dictionary<string, MethodInfo> oDict;
			if(!sMessageDict.TryGetValue(type, out oDict))
				sMessageDict[type] = oDict = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			string sKey = name + "/" + argCount;
			if(!oDict.TryGetValue(sKey, out m))
			{
				for(Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach(MethodInfo mi in t.GetMethods(ALL))
						if(mi.Name == name && !mi.IsGenericMethod && (mi.GetParameters().Length == argCount || (m == null && mi.GetParameters().Length == 0)))
							m = mi;
				oDict[sKey] = m;
			}
			return m;
		}

		/// <summary>Calls the message if the script has it; an exception is logged and the frame goes on, as in Unity.</summary>
		internal static object Send(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMessage(c.GetType(), message, args.Length);
			if(m == null)
				return null;
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			}
			catch(TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return null;
		}
		#endregion

		#region Activation
		/// <summary>Runs Awake (first time) and OnEnable for the object's scripts and its active children.</summary>
		internal static void Activate(GameObject go)
		{
			foreach(Component c in go.mComponentList.ToArray())
			{
				if(!go.activeInHierarchy)
					return;
				Activate(c);
			}
			foreach(Transform t in go.transform.mChildList.ToArray())
				if(t.gameObject.mbActiveSelf && go.activeInHierarchy && !t.mbDestroyed)
					Activate(t.gameObject);
		}

		internal static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb == null || mb.mbDestroyed)
				return;
			if(!mb.mbAwoken)
			{
				mb.mbAwoken = true;
				Send(mb, "Awake");
			}
			if(mb.enabled && !mb.mbEnableSent && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy)
			{
				mb.mbEnableSent = true;
				Send(mb, "OnEnable");
			}
		}

		/// <summary>Runs OnDisable for the object's scripts and its active children and stops their coroutines.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach(Component c in go.mComponentList.ToArray())
				Disable(c);
			foreach(Transform t in go.transform.mChildList.ToArray())
				if(t.gameObject.mbActiveSelf)
					Deactivate(t.gameObject);
		}

		static void Disable(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb == null)
				return;
			Coroutine.StopAll(mb);
			if(mb.mbEnableSent)
			{
				mb.mbEnableSent = false;
				Send(mb, "OnDisable");
			}
		}

		internal static void EnableChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if(mb == null)
				return;
			if(b.enabled)
				Activate(mb);
			else if(mb.mbEnableSent)
			{
				mb.mbEnableSent = false;
				Send(mb, "OnDisable");
			}
		}

		internal static Component AddComponentNoAwake(GameObject go, Type type)
		{
			if(type == typeof(Transform))
				return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponentList.Add(c);
			return c;
		}
		#endregion

		#region Destroy
		internal static void QueueDestroy(Object obj, float t)
		{
			sDestroyList.Add(new KeyValuePair<Object, float>(obj, Time.sfTime + t));
		}

		static void ProcessDestroyQueue()
		{
			foreach(KeyValuePair<Object, float> kv in sDestroyList.ToArray())
				if(kv.Value <= Time.sfTime + 1e-5f)
				{
					sDestroyList.Remove(kv);
					if(Object.IsAlive(kv.Key))
						kv.Key.DestroyNow();
				}
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if(go.mbDestroyed)
				return;
			if(go.activeInHierarchy)
				Deactivate(go);
			DestroyTree(go);
			Transform p = go.transform.mParent;
			if(p != null)
				p.mChildList.Remove(go.transform);
			else
				RemoveRoot(go);
		}

		static void DestroyTree(GameObject go)
		{
			foreach(Component c in go.mComponentList.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb != null && mb.mbAwoken && !mb.mbDestroyed)
					Send(mb, "OnDestroy");
				c.mbDestroyed = true;
			}
			go.mbDestroyed = true;
			foreach(Transform t in go.transform.mChildList.ToArray())
				DestroyTree(t.gameObject);
		}

		internal static void DestroyComponent(Component c)
		{
			// A Transform is silently left in place here, whereas Unity logs an error when asked
			// to destroy one.
			if(c is Transform)
				return;
			if(c.gameObject.activeInHierarchy)
				Disable(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb != null && mb.mbAwoken)
				Send(mb, "OnDestroy");
			c.mbDestroyed = true;
			c.gameObject.mComponentList.Remove(c);
		}
		#endregion

		#region Instantiate
		/// <summary>Clones an object; a GameObject (or a component's object) with its whole hierarchy and the scripts' serialized fields.</summary>
		internal static Object Clone(Object original)
		{
			if(!Object.IsAlive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject oSource = original is Component ? ((Component)original).gameObject : original as GameObject;
			if(oSource == null)
			{
				Object o = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, o, null);
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> oMap = new Dictionary<object, object>();
			GameObject oClone = CloneTree(oSource, oMap);
			foreach(KeyValuePair<object, object> kv in oMap)
				if(kv.Key is Component && !(kv.Key is Transform))
					CopyFields((Object)kv.Key, (Object)kv.Value, oMap);
			oClone.name = oSource.name + "(Clone)";
			oClone.transform.localPosition = oSource.transform.position;
			oClone.transform.localRotation = oSource.transform.rotation;
			AddRoot(oClone);
			if(oClone.activeSelf)
				Activate(oClone);
			return (Object)oMap[original];
		}

		static GameObject CloneTree(GameObject oSource, Dictionary<object, object> oMap)
		{
			GameObject go = new GameObject(oSource.name, false);
			go.mbLoaded = oSource.mbLoaded;
			go.mbActiveSelf = oSource.mbActiveSelf;
			go.layer = oSource.layer;
			go.tag = oSource.tag;
			oMap[oSource] = go;
			oMap[oSource.transform] = go.transform;
			go.transform.localPosition = oSource.transform.localPosition;
			go.transform.localRotation = oSource.transform.localRotation;
			go.transform.localScale = oSource.transform.localScale;
			foreach(Component c in oSource.mComponentList)
				if(!(c is Transform) && !c.mbDestroyed)
					oMap[c] = AddComponentNoAwake(go, c.GetType());
			foreach(Transform t in oSource.transform.mChildList)
			{
				Transform oChild = CloneTree(t.gameObject, oMap).transform;
				oChild.mParent = go.transform;
				go.transform.mChildList.Add(oChild);
			}
			return go;
		}

		/// <summary>Copies what Unity serializes (all fields of engine types); references into the cloned hierarchy point to the clones.</summary>
		static void CopyFields(Object from, Object to, Dictionary<object, object> oMap)
		{
			if(from is Behaviour)
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
			foreach(FieldInfo f in SerializedFields(from.GetType(), true))
				f.SetValue(to, CopyValue(f.GetValue(from), oMap));
		}

		static object CopyValue(object v, Dictionary<object, object> oMap)
		{
			object o;
			if(v is Object && oMap != null && oMap.TryGetValue(v, out o))
				return o;
			Array a = v as Array;
			if(a != null)
			{
				Array oCopy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for(int i = 0; i < a.Length; i++)
					oCopy.SetValue(CopyValue(a.GetValue(i), oMap), i);
				return oCopy;
			}
			IList oList = v as IList;
			if(oList != null && v.GetType().IsGenericType)
			{
				IList oCopy = (IList)Activator.CreateInstance(v.GetType());
				foreach(object e in oList)
					oCopy.Add(CopyValue(e, oMap));
				return oCopy;
			}
			// Any other value is returned as is, including an instance of a [Serializable] class,
			// so the clone shares that instance with the original; Unity's Instantiate gives the
			// clone its own copy of such data.
			return v;
		}

		/// <summary>The instance fields Unity would serialize: for scripts public or [SerializeField] ones of serializable types; for engine types all.</summary>
		static List<FieldInfo> SerializedFields(Type type, bool bEngineFields)
		{
			List<FieldInfo> oList = new List<FieldInfo>();
			for(Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool bEngine = t.Assembly == typeof(Object).Assembly;
				if(bEngine && !bEngineFields)
					continue;
				foreach(FieldInfo f in t.GetFields(ALL))
					if(bEngine || (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType)))
						oList.Add(f);
			}
			return oList;
		}

		static bool IsSerializable(Type t)
		{
			if(t.IsArray)
				return IsSerializable(t.GetElementType());
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			if(typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType)
				return false;
			// Any struct counts as serializable here, while Unity serializes only its own structs
			// such as Vector3 and custom structs marked [Serializable].
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}
		#endregion

		#region Placeholders
		/// <summary>Fills a script's null serialized references to engine objects with blank placeholders, as a prefab would hold them,
		/// and its null fields of serializable classes (e.g. AnimationCurve) with new empty ones, as Unity's serializer makes them.</summary>
		internal static void FillPlaceholders(Component c)
		{
			// In Unity, an object reference left unassigned stays null at run time; in this stub
			// it gets a blank placeholder instead.
			foreach(FieldInfo f in SerializedFields(c.GetType(), false))
				if(typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(c) == null)
					f.SetValue(c, MakePlaceholder(f.FieldType, f.Name));
				else if(f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.GetConstructor(Type.EmptyTypes) != null && f.GetValue(c) == null)
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
		}

		/// <summary>A blank asset of the type: a prefab-made GameObject (with the component for component types) or a plain asset.</summary>
		internal static Object MakePlaceholder(Type type, string name)
		{
			if(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, false);
				go.mbLoaded = true;
				if(type == typeof(GameObject))
					return go;
				return AddComponentNoAwake(go, type);
			}
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
		#endregion
	}
}
