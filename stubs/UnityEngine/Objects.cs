// Stand-in for the Unity engine, which cannot run here: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			// Unity can instantiate any Object, such as a component or a material, but this stub
			// throws for anything except a GameObject.
			if (go == null) throw new ArgumentException("only GameObjects can be instantiated here");
			return go.Clone();
		}

		public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
		public static void DestroyImmediate(Object o) { if (o) Engine.DestroyNow(o); }
		/// <summary>
		/// This stub does nothing, while Unity keeps the object alive through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool activeSelfValue = true;
		internal bool isAsset;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.BuildingAssets;
			transform = new Transform();
			transform.gameObjectValue = this;
			components.Add(transform);
			if (!isAsset) Engine.objects.Add(this);
		}

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObjectValue = this;
			foreach (FieldInfo f in Engine.SerializedFields(type))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
			components.Add(c);
			if (!isAsset) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return c as T;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list) where T : class
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add(c as T);
			foreach (Transform t in go.transform.children) Collect(t.gameObject, list);
		}

		internal GameObject Clone()
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool assets = Engine.BuildingAssets;
			Engine.BuildingAssets = true;
			GameObject copy = CopyTree(this, map);
			Engine.BuildingAssets = assets;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from == null) continue;
				foreach (FieldInfo f in Engine.SerializedFields(from.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
			}
			copy.transform.parentValue = null;
			copy.name = name + "(Clone)";
			if (!assets) copy.Enter();
			return copy;
		}

		static GameObject CopyTree(GameObject go, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(go.name);
			copy.tag = go.tag;
			copy.activeSelfValue = go.activeSelfValue;
			map[go] = copy;
			map[go.transform] = copy.transform;
			copy.transform.localPosition = go.transform.localPosition;
			copy.transform.localRotation = go.transform.localRotation;
			copy.transform.localScale = go.transform.localScale;
			foreach (Component c in go.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObjectValue = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform t in go.transform.children)
			{
				GameObject child = CopyTree(t.gameObject, map);
				child.transform.parentValue = copy.transform;
				copy.transform.children.Add(child.transform);
			}
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object r; return map.TryGetValue(o, out r) ? r : o; }
			Array a = value as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// An asset copy joins the scene: it and its children wake as Unity wakes an instantiated prefab.
		void Enter()
		{
			isAsset = false;
			Engine.objects.Add(this);
			foreach (Transform t in transform.children) t.gameObject.Enter();
			foreach (Component c in components.ToArray()) if (activeInHierarchy || c is Transform) Engine.Awaken(c);
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectValue;
		public GameObject gameObject { get { return gameObjectValue; } }
		public Transform transform { get { return gameObjectValue.transform; } }
		public new string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
		public Renderer renderer { get { return gameObjectValue.renderer; } }
		public Rigidbody rigidbody { get { return gameObjectValue.rigidbody; } }
		public Camera camera { get { return gameObjectValue.camera; } }
		public T GetComponent<T>() where T : class { return gameObjectValue.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObjectValue.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so changing it calls no OnEnable or OnDisable as Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			if (Engine.Step(routine)) coroutines.Add(routine);
			return c;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine { }

	public class Transform : Component
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentValue; }
			// The world position and rotation are kept, but world scale is not, while Unity's
			// parent setter also adjusts localScale to keep the lossy scale.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : parentValue.rotation.Inverse() * value; }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = rotation.Inverse() * (p - position), s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
	}

	// The model's Animation as a looping idle clip plays it: each frame before LateUpdate the bones under it are put
	// back into the pose they had when it started.
	public class Animation : Behaviour
	{
		Transform[] bones;
		Vector3[] positions, scales;
		Quaternion[] rotations;

		internal void Sample()
		{
			if (bones == null)
			{
				bones = GetComponentsInChildren<Transform>().Where(t => t != transform).ToArray();
				positions = bones.Select(t => t.localPosition).ToArray();
				rotations = bones.Select(t => t.localRotation).ToArray();
				scales = bones.Select(t => t.localScale).ToArray();
			}
			for (int i = 0; i < bones.Length; i++)
			{
				bones[i].localPosition = positions[i];
				bones[i].localRotation = rotations[i];
				bones[i].localScale = scales[i];
			}
		}
	}
}
