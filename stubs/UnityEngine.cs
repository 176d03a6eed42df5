// A plain stand-in for the Unity engine, not the engine: the members that the scripts in src/ call,
// doing their work plainly, and the frame that a host runs (Motor.Fotograma).
global using Vector3 = System.Numerics.Vector3;
global using Quaternion = System.Numerics.Quaternion;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal const BindingFlags Todo = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static GameObject Objeto(Object o) => o as GameObject ?? ((Component)o).gameObject;

		public static void Destroy(Object obj, float t = 0) => Objeto(obj).muerte = Math.Min(Objeto(obj).muerte, Time.time + t);

		// Fields of the copy that pointed at the original's object or components point at the copy's.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var go = Objeto(original);
			var viejos = go.partes.Prepend<Object>(go).ToList();
			var nuevos = viejos.Select(v => v.MemberwiseClone()).Cast<Object>().ToList();
			var copia = (GameObject)nuevos[0];
			copia.partes = nuevos.Skip(1).Cast<Component>().ToList();
			foreach (var k in copia.partes)
				foreach (var f in k.GetType().GetFields(Todo))
					if (f.GetValue(k) is Object v && viejos.Contains(v))
						f.SetValue(k, nuevos[viejos.IndexOf(v)]);
			copia.transform.position = position;
			copia.transform.rotation = rotation;
			Motor.objetos.Add(copia);
			return nuevos[viejos.IndexOf(original)];
		}
	}

	public class GameObject : Object {
		internal List<Component> partes = new();
		internal float muerte = float.MaxValue;
		public string tag;
		public bool activeSelf = true;

		public GameObject(string name) { this.name = name; AddComponent<Transform>(); }
		public Transform transform => (Transform)partes[0];
		public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() => partes.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; partes.Add(c); return c; }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		const float Grado = MathF.PI / 180;
		public Vector3 position, localScale = Vector3.One;
		public Quaternion rotation = Quaternion.Identity;
		public Transform parent;
		public Transform root => parent?.root ?? this;
		public void Translate(float x, float y, float z) { position += TransformDirection(new(x, y, z)); }
		// In degrees, turning about z, then x, then y.
		public void Rotate(float x, float y, float z) { rotation *= Quaternion.CreateFromYawPitchRoll(y * Grado, x * Grado, z * Grado); }
		public Vector3 TransformDirection(Vector3 v) => Vector3.Transform(v, rotation);
	}

	public class MonoBehaviour : Component { }
	public class Rigidbody : Component { public Vector3 velocity; }
	public class Collider : Component { }
	public class Camera : Component { }
	public class AudioClip : Object { }
	public class Collision { public GameObject gameObject; }
	public class Gyroscope { public (float x, float y, float z) rotationRateUnbiased; }

	public static class Time { public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f; }

	public static class Random {
		public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
	}

	public static class Input {
		// A tap, set by the host for one frame. No gyroscope: it reads zero.
		public static bool fuego;
		public static Gyroscope gyro = new();
		public static bool GetButtonDown(string buttonName) => fuego && buttonName == "Fire1";
	}

	public static class Physics {
		internal static HashSet<(GameObject, GameObject)> ignorados = new();
		public static void IgnoreCollision(Collider a, Collider b) => ignorados.Add((a.gameObject, b.gameObject));
	}

	// There is no sound device: the clip's name is printed.
	public static class AudioSource {
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sonido " + clip.name);
	}

	// Tells the host which scene to load at the end of the frame, or to end.
	public static class Application {
		public static string nivel;
		public static bool cerrado;
		public static void LoadLevel(string name) { nivel = name; }
		public static void Quit() { cerrado = true; }
	}

	public static class Motor {
		// The running scene, in the order its objects were made.
		public static List<GameObject> objetos = new();
		static List<(GameObject, GameObject)> contactos = new();
		static HashSet<MonoBehaviour> iniciados = new();

		public static void Fotograma(float dt) {
			Time.time += Time.deltaTime = dt * Time.timeScale;
			var activos = objetos.Where(o => o.activeInHierarchy).ToList();
			foreach (var r in activos.Select(o => o.GetComponent<Rigidbody>()).OfType<Rigidbody>())
				r.transform.position += r.velocity * Time.deltaTime;
			var solidos = activos.Where(o => o.GetComponent<Collider>() != null).ToList();
			var antes = contactos;
			contactos = solidos.SelectMany(a => solidos.Select(b => (a, b))).Where(Tocan).ToList();
			foreach (var (a, b) in contactos.Except(antes))
				foreach (var m in Guiones(a))
					Llamar(m, "OnCollisionEnter", new Collision { gameObject = b });
			foreach (var m in activos.SelectMany(Guiones)) {
				if (iniciados.Add(m))
					Llamar(m, "Start");
				Llamar(m, "Update");
			}
			objetos.RemoveAll(o => o.muerte <= Time.time);
			Input.fuego = false;
		}

		static List<MonoBehaviour> Guiones(GameObject o) => o.partes.OfType<MonoBehaviour>().ToList();
		static void Llamar(MonoBehaviour m, string metodo, params object[] args) => m.GetType().GetMethod(metodo, Object.Todo)?.Invoke(m, args);

		// Boxes of position ± localScale / 2, rotation left out; one of the two has a Rigidbody.
		static bool Tocan((GameObject a, GameObject b) par) {
			var (a, b) = par;
			var d = Vector3.Abs(a.transform.position - b.transform.position) * 2;
			var s = a.transform.localScale + b.transform.localScale;
			return a != b && (a.GetComponent<Rigidbody>() ?? b.GetComponent<Rigidbody>()) != null && !Physics.ignorados.Contains(par) && !Physics.ignorados.Contains((b, a))
				&& d.X < s.X && d.Y < s.Y && d.Z < s.Z;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component { public string text; }
}
