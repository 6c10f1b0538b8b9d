// Stand-in for the Unity engine, which can't be had here: only the members the game's scripts call,
// the player-loop rules they rely on, plain trigger physics between BoxCollider2D boxes, and
// EngineHost, the host's side (load a scene, keep prefabs out of it, press a key, step a frame).
// Nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Clones a GameObject and its components into the scene at position.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			foreach (Component c in source.components) {
				if (!(c is Transform))
					clone.Attach(c.Copy());
			}
			clone.transform.position = position;
			return clone;
		}

		/// <summary>
		/// A component leaves its object; an object leaves the scene.
		/// </summary>
		public static void Destroy(Object o){
			Component c = o as Component;
			if (c != null)
				c.gameObject.components.Remove(c);
			else
				EngineHost.objects.Remove((GameObject)o);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			AddComponent<Transform>();
			EngineHost.objects.Add(this);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		/// <summary>
		/// Scene objects only: a prefab kept out of the scene is never found.
		/// </summary>
		public static GameObject Find(string name){
			return EngineHost.objects.Find(o => o.name == name);
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Attach(new T());
		}

		internal Component Attach(Component c){
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUIText guiText { get { return gameObject.guiText; } }

		internal Component Copy(){
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>
		/// Runs the routine to its first yield at once; EngineHost resumes it later.
		/// </summary>
		public void StartCoroutine(IEnumerator routine){
			EngineHost.Resume(routine);
		}

		/// <summary>
		/// Messages are found by name, private or not.
		/// </summary>
		internal void Send(string message, params object[] args){
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(this, args);
		}
	}

	public class Transform : Component {
		public Vector3 position;

		public void Translate(Vector3 translation){
			position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
		}
	}

	public abstract class Renderer : Component {
		public bool enabled = true;
		public abstract Bounds bounds { get; }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public override Bounds bounds { get { return new Bounds(transform.position, sprite.size); } }
	}

	/// <summary>
	/// Blank placeholder art: a size alone.
	/// </summary>
	public class Sprite : Object {
		public Vector3 size;

		public Sprite(float width, float height){
			size = new Vector3(width, height, 0);
		}
	}

	public class GUIText : Behaviour {
		public string text;
	}

	/// <summary>
	/// An orthographic camera: orthographicSize is half the view's height.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5f, aspect = 16f / 9f;

		public static Camera main {
			get { return EngineHost.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 point){
			Vector3 at = transform.position;
			return new Vector3(at.x + (2 * point.x - 1) * orthographicSize * aspect, at.y + (2 * point.y - 1) * orthographicSize, at.z + point.z);
		}
	}

	public class Collider2D : Behaviour {}

	/// <summary>
	/// A box of size centred on its object.
	/// </summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size;
	}

	public class AudioClip : Object {}

	public enum AudioRolloffMode { Linear }

	public class AudioSource : Behaviour {
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play(){
			isPlaying = true;
		}

		public void Stop(){
			isPlaying = false;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator *(Vector3 v, float f){
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Bounds {
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size){
			this.center = center;
			this.size = size;
		}
	}

	public enum TextAnchor { LowerCenter }

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime;
		internal static float time;//scaled time since the start
	}

	public enum KeyCode { Escape = 27, Mouse0 = 323 }

	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key){
			return down.Contains(key);
		}

		/// <summary>
		/// Button 0 is a tap.
		/// </summary>
		public static bool GetMouseButtonDown(int button){
			return down.Contains(KeyCode.Mouse0 + button);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }

		/// <summary>
		/// max is exclusive.
		/// </summary>
		public static int Range(int min, int max){
			return generator.Next(min, max);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static void SetInt(string key, int value){
			ints[key] = value;
		}

		public static int GetInt(string key){
			int value;
			ints.TryGetValue(key, out value);
			return value;
		}
	}

	public static class Application {
		public static void Quit(){
			EngineHost.quit = true;
		}
	}

	/// <summary>
	/// The host's side: what Unity does around the scripts. Statics, Time.timeScale and PlayerPrefs
	/// outlive a scene load.
	/// </summary>
	public static class EngineHost {
		public static List<GameObject> objects = new List<GameObject>();//the loaded scene
		public static bool quit;//Application.Quit was called
		static List<(IEnumerator routine, float until)> coroutines = new List<(IEnumerator, float)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		/// <summary>
		/// Empties the scene, so that the next one can be built in its place.
		/// </summary>
		public static void Load(){
			objects.Clear();
			coroutines.Clear();
			touching.Clear();
			quit = false;
		}

		public static GameObject Prefab(GameObject prefab){
			objects.Remove(prefab);
			return prefab;
		}

		/// <summary>
		/// Holds a key down for the next frame; KeyCode.Mouse0 is a tap.
		/// </summary>
		public static void Press(KeyCode key){
			pressed.Add(key);
		}

		/// <summary>
		/// One frame at 60 a second: Awake of every new script, then Start, then Update, then the
		/// coroutines whose wait is over (in scaled time), then the triggers of boxes that start to
		/// overlap.
		/// </summary>
		public static void Step(){
			Input.down = pressed;
			pressed = new HashSet<KeyCode>();
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken)) {
				script.awoken = true;
				script.Send("Awake");
			}
			foreach (MonoBehaviour script in Scripts().Where(s => !s.started)) {
				script.started = true;
				script.Send("Start");
			}
			foreach (MonoBehaviour script in Scripts()) {
				// A script added this frame waits for its Start; one destroyed this frame gets no Update.
				if (script.started && script.enabled && script.gameObject.components.Contains(script))
					script.Send("Update");
			}
			List<(IEnumerator routine, float until)> waiting = coroutines;
			coroutines = new List<(IEnumerator, float)>();
			foreach ((IEnumerator routine, float until) in waiting) {
				if (Time.time >= until)
					Resume(routine);
				else
					coroutines.Add((routine, until));
			}
			Triggers();
		}

		static List<MonoBehaviour> Scripts(){
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		internal static void Resume(IEnumerator routine){
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				coroutines.Add((routine, Time.time + (wait == null ? 0 : wait.seconds)));
			}
		}

		static void Triggers(){
			List<BoxCollider2D> boxes = objects.Select(o => o.collider2D as BoxCollider2D).Where(b => b != null && b.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					Vector3 a = boxes[i].transform.position, b = boxes[j].transform.position;
					if (System.Math.Abs(a.x - b.x) < (boxes[i].size.x + boxes[j].size.x) / 2 && System.Math.Abs(a.y - b.y) < (boxes[i].size.y + boxes[j].size.y) / 2) {
						now.Add((boxes[i], boxes[j]));
						if (!touching.Contains((boxes[i], boxes[j]))) {
							Trigger(boxes[i], boxes[j]);
							Trigger(boxes[j], boxes[i]);
						}
					}
				}
			}
			touching = now;
		}

		static void Trigger(Collider2D own, Collider2D other){
			foreach (MonoBehaviour script in own.gameObject.components.OfType<MonoBehaviour>().ToList())
				script.Send("OnTriggerEnter2D", other);
		}
	}
}
