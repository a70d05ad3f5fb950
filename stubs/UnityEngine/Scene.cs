// Stand-in for the Unity engine: the scene, its objects and components, the application, and the
// frame loop (Host) that Unity runs and the start drives here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
	public virtual string name { get; set; }
	public static Object Instantiate(Object original) => Host.Clone((GameObject)original, null);
	// takes the object and its children out of the scene
	public static void Destroy(Object obj) {
		Transform gone = ((GameObject)obj).transform;
		Host.scene.RemoveAll(g => g.transform.Under(gone));
		gone.parent = null;
	}
}

public class GameObject : Object {
	public Transform transform;
	public bool activeSelf = true;
	internal List<Component> components = new List<Component>();
	public GameObject(string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		Host.scene.Add(this);
	}
	internal bool live => activeSelf && (transform.parent == null || transform.parent.gameObject.live);
	public void SetActive(bool value) { activeSelf = value; }
	public Component AddComponent(Type componentType) {
		Component c = (Component)Activator.CreateInstance(componentType);
		c.gameObject = this;
		components.Add(c);
		if (c is MeshCollider col) col.sharedMesh = GetComponent<MeshFilter>()?.sharedMesh;
		return c;
	}
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
	public static GameObject Find(string name) => Host.scene.FirstOrDefault(g => g.live && g.name == name);
	// calls the method on each behaviour that has it, with the value or without it
	public void SendMessage(string methodName, object value) {
		foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) Host.Call(b, methodName, value);
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component {
	Transform parentTransform;
	List<Transform> children = new List<Transform>();
	public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
	public Quaternion localRotation = Quaternion.identity;
	public Transform parent {
		get => parentTransform;
		set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
	}
	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];
	internal bool Under(Transform t) => this == t || parent != null && parent.Under(t);
	public Vector3 TransformPoint(Vector3 p) {
		p = localRotation * Vector3.Scale(p, localScale) + localPosition;
		return parent == null ? p : parent.TransformPoint(p);
	}
	Vector3 InverseTransformPoint(Vector3 p) {
		if (parent != null) p = parent.InverseTransformPoint(p);
		p = Quaternion.Inverse(localRotation) * (p - localPosition);
		return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
	}
	public Vector3 position {
		get => parent == null ? localPosition : parent.TransformPoint(localPosition);
		set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
	}
	public Quaternion rotation {
		get => parent == null ? localRotation : parent.rotation * localRotation;
		set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
	}
	public Vector3 forward => rotation * Vector3.forward;
	public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
}

public class MonoBehaviour : Component {
	internal bool started;
	public void StartCoroutine(IEnumerator routine) { Host.Resume(new Host.Routine { owner = this, steps = routine }); }
}

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// Unity's own part: the loaded scene and its frames
public static class Host {
	public static List<GameObject> scene = new List<GameObject>();
	static List<Routine> routines = new List<Routine>();
	static float time;
	static int frame;
	internal class Routine { internal MonoBehaviour owner; internal IEnumerator steps; internal float until; internal int after; }

	// empties the scene and makes level the loaded one
	public static void Load(string level) {
		scene.Clear();
		routines.Clear();
		Application.loadedLevelName = level;
		Application.next = null;
	}
	// one frame: every Start not called yet, then every Update, then the coroutines that are due;
	// a level asked for during the frame is loaded after it
	public static void Frame(float step) {
		Time.deltaTime = step * Time.timeScale;
		time += Time.deltaTime;
		frame++;
		for (MonoBehaviour[] fresh = Behaviours(false); fresh.Length > 0; fresh = Behaviours(false)) {
			foreach (MonoBehaviour b in fresh) {
				b.started = true;
				Call(b, "Start", null);
			}
		}
		foreach (MonoBehaviour b in Behaviours(true)) {
			if (b.gameObject.live) Call(b, "Update", null);
		}
		foreach (Routine r in routines.ToArray()) {
			if (!scene.Contains(r.owner.gameObject)) routines.Remove(r);
			else if (r.after < frame && r.until <= time) Resume(r);
		}
		if (Application.next != null) Load(Application.next);
	}
	// runs the coroutine to its next yield: null waits a frame, WaitForSeconds scaled time
	internal static void Resume(Routine r) {
		routines.Remove(r);
		if (!r.steps.MoveNext()) return;
		r.until = r.steps.Current is WaitForSeconds w ? time + w.seconds : 0;
		r.after = frame;
		routines.Add(r);
	}
	static MonoBehaviour[] Behaviours(bool started) =>
		scene.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.started == started).ToArray();
	// Unity calls these private methods by name
	internal static void Call(MonoBehaviour b, string method, object value) {
		MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
	}
	// a copy of the object, its components' fields and its children, put into the scene
	internal static GameObject Clone(GameObject original, Transform parent) {
		GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { activeSelf = original.activeSelf };
		copy.transform.parent = parent;
		copy.transform.localPosition = original.transform.localPosition;
		copy.transform.localRotation = original.transform.localRotation;
		copy.transform.localScale = original.transform.localScale;
		foreach (Component c in original.components) {
			Component n = copy.AddComponent(c.GetType());
			for (Type t = c.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) f.SetValue(n, f.GetValue(c));
			}
		}
		for (int i = 0; i < original.transform.childCount; i++) Clone(original.transform.GetChild(i).gameObject, copy.transform);
		return copy;
	}
}

public static class Time {
	public static float deltaTime, timeScale = 1;
}

public static class Input {
	// the axes' values, set by the start
	public static Dictionary<string, float> axes = new Dictionary<string, float>();
	public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
}

public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WP8Player }

public static class Application {
	public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	// the build's list of levels, set by the start
	public static string[] levels = new string[0];
	public static string loadedLevelName = string.Empty;
	internal static string next;
	public static void LoadLevel(string name) { next = name; }
	public static void LoadLevel(int index) { next = levels[index]; }
	public static void LoadLevelAsync(int index) { LoadLevel(index); }
	// every level is on disk here: one in the build is fully streamed, any other never streams
	public static bool CanStreamedLevelBeLoaded(int levelIndex) { return levelIndex >= 0 && levelIndex < levels.Length; }
	public static float GetStreamProgressForLevel(int levelIndex) { return CanStreamedLevelBeLoaded(levelIndex) ? 1 : 0; }
	// no browser here
	public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
}
