// A stand-in for the Unity engine: objects, game objects, components and transforms, with only
// the members the game calls. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		// Clones the game object (or the component's game object) with its children and
		// components; references inside the clone point at the clone's own objects.
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CloneTree(map);
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (copy.activeSelf)
				Engine.Activate(copy);
			return (T)map[original];
		}

		// Unity copies a script's public fields; an engine component keeps all of its state.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || engineType))
						continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
				return map.TryGetValue(o, out Object c) ? c : o;
			if (value is Array) {
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					l.Add(Remap(item, map));
				return l;
			}
			return value;
		}

		// A game object (the only kind the scripts destroy) goes at the end of the frame.
		public static void Destroy(Object o) {
			// A component passed here is ignored; Unity's Destroy removes that component.
			if (o is GameObject)
				Engine.destroyQueue.Add((GameObject)o);
		}

		// Active objects only.
		public static T[] FindObjectsOfType<T>() where T : Object {
			var found = new List<T>();
			foreach (Component c in Engine.components)
				if (c is T && !c.destroyed && c.gameObject.activeInHierarchy)
					found.Add((T)(Object)c);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public int layer;
		bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "GameObject") {
			this.name = name;
			transform = new Transform();
			Attach(transform);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (value == active)
				return;
			if (!value && activeInHierarchy)
				Engine.Deactivate(this);
			active = value;
			if (value && activeInHierarchy)
				Engine.Activate(this);
		}

		// For the scene: scripts added here wake at the next frame, as a loaded scene's do.
		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			return c;
		}

		void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		// A lookup by a base type finds the subclass.
		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			var found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) {
			if (!activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T)
					found.Add((T)(object)c);
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found);
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map) {
			var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components) {
				if (c is Transform)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children) {
				GameObject cg = child.gameObject.CloneTree(map);
				cg.transform.SetParent(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }
		public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Engine.Send(this, methodName)); }
		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		[NonSerialized] Vector3 localPos;
		[NonSerialized] Quaternion localRot = Quaternion.identity;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * localPos; }
			set { localPos = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		// Keeps the local position and rotation.
		public void SetParent(Transform p) {
			// Unity's one-argument SetParent keeps the world position and rotation instead.
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null)
				p.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.magnitude > 1e-5f)
				rotation = Quaternion.LookRotation(d);
		}
	}
}
