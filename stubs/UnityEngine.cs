// A plain stand-in for the Unity engine, not the engine: only the members that the scripts in src/
// call, doing their work plainly, and the frame that a host runs (Motor.Fotograma).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		public static void Destroy (Object obj, float t = 0) {
			var go = obj is Component c ? c.gameObject : (GameObject)obj;
			go.muerte = Math.Min (go.muerte, Time.time + t);
		}

		// Copies the whole object; fields that pointed at the original's own parts point at the copy's.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var go = original is Component c ? c.gameObject : (GameObject)original;
			var copia = (GameObject)go.MemberwiseClone ();
			copia.componentes = go.componentes.Select (k => (Component)((Object)k).MemberwiseClone ()).ToList ();
			foreach (var k in copia.componentes)
				for (var t = k.GetType (); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						var v = f.GetValue (k);
						if (v == go)
							f.SetValue (k, copia);
						else if (v is Component p && go.componentes.Contains (p))
							f.SetValue (k, copia.componentes [go.componentes.IndexOf (p)]);
					}
			copia.transform.position = position;
			copia.transform.rotation = rotation.Equals (new Quaternion ()) ? Quaternion.identity : rotation;
			Motor.objetos.Add (copia);
			return original == go ? copia : copia.componentes [go.componentes.IndexOf ((Component)original)];
		}
	}

	public class GameObject : Object {
		internal List<Component> componentes = new List<Component> ();
		internal float muerte = float.MaxValue;
		public string tag;
		public bool activeSelf = true;

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
		}

		public Transform transform => (Transform)componentes [0];
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			componentes.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component => componentes.OfType<T> ().FirstOrDefault ();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		public Transform root => parent == null ? this : parent.root;

		public void Translate (float x, float y, float z) {
			position += TransformDirection (new Vector3 (x, y, z));
		}

		public void Rotate (float x, float y, float z) {
			rotation = rotation * Quaternion.Euler (x, y, z);
		}

		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
	}

	public class MonoBehaviour : Component {
		internal bool iniciado;

		internal void Llamar (string metodo, params object[] argumentos) {
			GetType ().GetMethod (metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, argumentos);
		}
	}

	public class Rigidbody : Component { public Vector3 velocity; }
	public class Collider : Component { }
	public class Camera : Component { }
	public class AudioClip : Object { }
	public class Collision { public GameObject gameObject; }
	public class Gyroscope { public Vector3 rotationRateUnbiased; }

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public override string ToString () => FormattableString.Invariant ($"({x:F1}, {y:F1}, {z:F1})");
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		// Turns about z, then x, then y, in degrees.
		public static Quaternion Euler (float x, float y, float z) => Eje (y, 0, 1, 0) * Eje (x, 1, 0, 0) * Eje (z, 0, 0, 1);

		static Quaternion Eje (float grados, float x, float y, float z) {
			var s = (float)Math.Sin (grados * Math.PI / 360);
			return new Quaternion (x * s, y * s, z * s, (float)Math.Cos (grados * Math.PI / 360));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var r = q * new Quaternion (v.x, v.y, v.z, 0) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public static class Random {
		static System.Random azar = new System.Random ();
		public static float Range (float min, float max) => min + (float)azar.NextDouble () * (max - min);
	}

	public static class Input {
		// Set by the host for one frame: a tap on the screen.
		public static bool fuego;
		// There is no gyroscope here: it reads zero.
		public static Gyroscope gyro = new Gyroscope ();
		public static bool GetButtonDown (string buttonName) => fuego && buttonName == "Fire1";
	}

	public static class Physics {
		internal static HashSet<(GameObject, GameObject)> ignorados = new HashSet<(GameObject, GameObject)> ();

		public static void IgnoreCollision (Collider a, Collider b) {
			ignorados.Add ((a.gameObject, b.gameObject));
			ignorados.Add ((b.gameObject, a.gameObject));
		}
	}

	public static class AudioSource {
		// There is no sound device: the clip's name is printed.
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) => Console.WriteLine ("sonido " + clip.name);
	}

	public static class Application {
		// The scene that the host loads at the end of the frame, and whether it ends.
		public static string nivel;
		public static bool cerrado;

		public static void LoadLevel (string name) {
			nivel = name;
		}

		public static void Quit () {
			cerrado = true;
		}
	}

	public static class Motor {
		// The running scene, in the order its objects were made.
		public static List<GameObject> objetos = new List<GameObject> ();
		static HashSet<(GameObject, GameObject)> contactos = new HashSet<(GameObject, GameObject)> ();

		public static void Fotograma (float dt) {
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			var activos = objetos.Where (o => o.activeInHierarchy).ToList ();
			foreach (var o in activos)
				o.transform.position += (o.GetComponent<Rigidbody> ()?.velocity ?? new Vector3 ()) * Time.deltaTime;

			var solidos = activos.Where (o => o.GetComponent<Collider> () != null).ToList ();
			var choques = new HashSet<(GameObject, GameObject)> ();
			for (int i = 0; i < solidos.Count; i++)
				for (int j = i + 1; j < solidos.Count; j++) {
					GameObject a = solidos [i], b = solidos [j];
					if ((a.GetComponent<Rigidbody> () ?? b.GetComponent<Rigidbody> ()) == null || Physics.ignorados.Contains ((a, b)) || !Tocan (a.transform, b.transform))
						continue;
					choques.Add ((a, b));
					if (!contactos.Contains ((a, b))) {
						Avisar (a, "OnCollisionEnter", new Collision { gameObject = b });
						Avisar (b, "OnCollisionEnter", new Collision { gameObject = a });
					}
				}
			contactos = choques;

			foreach (var o in activos) {
				foreach (var m in o.componentes.OfType<MonoBehaviour> ().Where (m => !m.iniciado).ToList ()) {
					m.iniciado = true;
					m.Llamar ("Start");
				}
				Avisar (o, "Update");
			}
			objetos.RemoveAll (o => o.muerte <= Time.time);
			Input.fuego = false;
		}

		static void Avisar (GameObject o, string metodo, params object[] argumentos) {
			foreach (var m in o.componentes.OfType<MonoBehaviour> ().ToList ())
				m.Llamar (metodo, argumentos);
		}

		// Boxes of position ± localScale / 2, rotation left out.
		static bool Tocan (Transform a, Transform b) =>
			Math.Abs (a.position.x - b.position.x) * 2 < a.localScale.x + b.localScale.x &&
			Math.Abs (a.position.y - b.position.y) * 2 < a.localScale.y + b.localScale.y &&
			Math.Abs (a.position.z - b.position.z) * 2 < a.localScale.z + b.localScale.z;
	}
}

namespace UnityEngine.UI {

	public class Text : Component { public string text; }
}
