// Stand-in for the Unity engine (UnityEngine.dll), not a rebuilt engine: the object tree, the lifecycle
// (Awake, Start, Update, OnDestroy), SendMessage/BroadcastMessage, coroutines, Instantiate and Destroy, and the
// frame loop (Engine) that the start drives. Only what the game's scripts call, plus what the start needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Only queues the object, and Frame later kills only the queued GameObjects, so a
		/// component passed here is never removed, unlike Unity, which destroys a component given
		/// to Destroy.
		/// </summary>
		public static void Destroy(Object obj) {
			Engine.destroyed.Add(obj);
		}

		/// <summary>
		/// Does nothing in this stub; Unity keeps the object alive when a new scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) {
		}

		public static Object Instantiate(Object original) {
			// Only a GameObject can be copied here, because passing a component throws
			// InvalidCastException at the cast; Unity's Instantiate also accepts a component and
			// clones its whole object.
			return Engine.Clone((GameObject)original);
		}

		internal Object Copy() {
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		// an asset (a prefab or the atlas) is outside the scene: never active, awoken or found
		public bool asset;
		internal bool dead;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && !asset && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active {
			get { return activeSelf; }
			set { SetActive(value); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
			Engine.Activated(this);
		}

		public void SetActiveRecursively(bool value) {
			setTree(value);
			Engine.Activated(this);
		}

		private void setTree(bool value) {
			activeSelf = value;
			foreach(Transform child in transform.children) {
				child.gameObject.setTree(value);
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.go = this;
			components.Add(component);
			if(component is MonoBehaviour) {
				Engine.behaviours.Add(component as MonoBehaviour);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// A method that no component has is skipped silently, because Call returns null for it;
		/// Unity's SendMessage, with its default RequireReceiver option, logs an error instead.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			if(!activeInHierarchy) {
				return;
			}
			foreach(Component component in components.ToArray()) {
				if(component is MonoBehaviour && !component.removed) {
					Engine.Call(component, methodName, value);
				}
			}
		}

		public void BroadcastMessage(string methodName, object value = null) {
			SendMessage(methodName, value);
			foreach(Transform child in transform.children.ToArray()) {
				child.gameObject.BroadcastMessage(methodName, value);
			}
		}

		public static GameObject Find(string name) {
			// Matches the whole name only, while Unity also reads a name containing '/' as a path
			// down the hierarchy.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool removed;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go.transform; }
		}

		public Rigidbody rigidbody {
			get { return go.GetComponent<Rigidbody>(); }
		}

		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() where T : Component {
			return go.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null) {
			go.SendMessage(methodName, value);
		}

		public void BroadcastMessage(string methodName, object value = null) {
			go.BroadcastMessage(methodName, value);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public static void print(object message) {
			Debug.Log(message);
		}

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartRoutine(this, routine, null);
		}

		public void StartCoroutine(string methodName) {
			Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName, null), methodName);
		}

		public void StopCoroutine(string methodName) {
			foreach(Engine.Routine routine in Engine.routines) {
				if(routine.owner == this && routine.name == methodName) {
					routine.done = true;
				}
			}
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null) {
					value.children.Add(this);
				}
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public int GetChildCount() {
			return children.Count;
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform FindChild(string name) {
			return children.FirstOrDefault(c => c.go.name == name);
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position {
			// Rotation plays no part in this stub, because a child is offset by its parent's scale
			// alone; Unity also turns the offset by the parent's rotation.
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set {
				if(parent == null) {
					localPosition = value;
				} else {
					Vector3 scale = parent.lossyScale;
					Vector3 offset = value - parent.position;
					localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
				}
			}
		}

		public void Translate(Vector3 translation) {
			position = position + translation;
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The engine's frame loop, driven by the start: Awake on activation, Start, physics, Update, coroutines, Destroy.
	/// </summary>
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public string name;
			public float wait;
			public bool done;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Object> destroyed = new List<Object>();
		private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static bool running;

		/// <summary>
		/// Empties the scene, as a new start of the program does.
		/// </summary>
		public static void Reset() {
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroyed.Clear();
			Physics.contacts.Clear();
			running = false;
			Time.timeScale = 1f;
			Input.mouseButtonDown = false;
			Input.keyHeld = KeyCode.None;
		}

		/// <summary>
		/// Ends the loading of the scene: every active object is awoken.
		/// </summary>
		public static void Load() {
			running = true;
			foreach(GameObject obj in objects.ToArray()) {
				awake(obj);
			}
		}

		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			foreach(MonoBehaviour behaviour in behaviours.ToArray()) {
				if(live(behaviour) && !behaviour.started) {
					behaviour.started = true;
					Call(behaviour, "Start", null);
				}
			}
			Physics.Step(Time.deltaTime);
			foreach(MonoBehaviour behaviour in behaviours.ToArray()) {
				if(live(behaviour) && behaviour.started) {
					Call(behaviour, "Update", null);
				}
			}
			foreach(Routine routine in routines.ToArray()) {
				routine.wait -= Time.deltaTime;
				if(!routine.done && routine.wait <= 0f) {
					step(routine);
				}
			}
			routines.RemoveAll(r => r.done);
			// Only GameObjects are killed at the end of the frame; any other Object in the list is
			// dropped by the Clear below.
			foreach(GameObject obj in destroyed.OfType<GameObject>().ToArray()) {
				kill(obj);
			}
			destroyed.Clear();
		}

		public static IEnumerable<GameObject> Roots() {
			return objects.Where(o => o.transform.parent == null && !o.asset);
		}

		internal static object Call(Component target, string methodName, object value) {
			Type type = target.GetType();
			MethodInfo method;
			if(!methods.TryGetValue((type, methodName), out method)) {
				method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				methods[(type, methodName)] = method;
			}
			if(method == null) {
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps, string name) {
			Routine routine = new Routine { owner = owner, steps = steps, name = name };
			routines.Add(routine);
			step(routine);
		}

		internal static void Activated(GameObject obj) {
			awake(obj);
			foreach(Routine routine in routines) {
				if(!routine.owner.go.activeInHierarchy) {
					routine.done = true;
				}
			}
		}

		internal static GameObject Clone(GameObject original) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject clone = copy(original, copies);
			foreach(MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>()) {
				for(Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
					foreach(FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
						Object value = field.GetValue(behaviour) as Object;
						if(value != null && copies.ContainsKey(value)) {
							field.SetValue(behaviour, copies[value]);
						}
					}
				}
			}
			awake(clone);
			return clone;
		}

		private static GameObject copy(GameObject original, Dictionary<Object, Object> copies) {
			GameObject clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copies[original] = clone;
			copies[original.transform] = clone.transform;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.rotation = original.transform.rotation;
			foreach(Component component in original.components) {
				if(component is Transform) {
					continue;
				}
				Component c = (Component)component.Copy();
				c.go = clone;
				clone.components.Add(c);
				copies[component] = c;
				if(c is MonoBehaviour) {
					(c as MonoBehaviour).awoken = (c as MonoBehaviour).started = false;
					behaviours.Add(c as MonoBehaviour);
				}
			}
			foreach(Transform child in original.transform.children) {
				copy(child.go, copies).transform.parent = clone.transform;
			}
			return clone;
		}

		private static bool live(MonoBehaviour behaviour) {
			return !behaviour.removed && behaviour.enabled && behaviour.go.activeInHierarchy;
		}

		private static void awake(GameObject obj) {
			if(!running || !obj.activeInHierarchy) {
				return;
			}
			foreach(MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray()) {
				if(!behaviour.awoken) {
					behaviour.awoken = true;
					Call(behaviour, "Awake", null);
				}
			}
			foreach(Transform child in obj.transform.children.ToArray()) {
				awake(child.go);
			}
		}

		private static void step(Routine routine) {
			if(routine.steps.MoveNext()) {
				WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
				routine.wait = wait == null ? 0f : wait.seconds;
			} else {
				routine.done = true;
			}
		}

		internal static void Remove(Component component) {
			component.removed = true;
			component.go.components.Remove(component);
			behaviours.Remove(component as MonoBehaviour);
		}

		private static void kill(GameObject obj) {
			if(obj.dead) {
				return;
			}
			foreach(Transform child in obj.transform.children.ToArray()) {
				kill(child.go);
			}
			foreach(MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToArray()) {
				Call(behaviour, "OnDestroy", null);
				Remove(behaviour);
			}
			obj.dead = true;
			obj.transform.parent = null;
			objects.Remove(obj);
			foreach(Routine routine in routines) {
				if(routine.owner.go == obj) {
					routine.done = true;
				}
			}
		}
	}
}
