// Does the engine's part, as host, for the scripts in src/: builds the scenes that the editor would hold,
// runs the frames of the engine stand-in and takes the player's input as typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public static class Anfitrion {

	/// <summary>
	/// Name of the loaded scene; every line that Mostrar returns starts with it.
	/// </summary>
	static string escena;
	/// <summary>
	/// Click actions keyed by the button's object; Cargar clears them along with the scene.
	/// </summary>
	static Dictionary<GameObject, Action> botones = new();
	/// <summary>
	/// Set only when a game scene is built; until then mira does nothing.
	/// </summary>
	static Transform camara;

	static void Main() {
		Cargar("Menu");
		Console.WriteLine(Mostrar());
		string linea;
		while (!Application.cerrado && (linea = Console.ReadLine()) != null)
			Console.WriteLine(Ejecutar(linea));
	}

	// Takes one typed command; returns what the scene shows then.
	public static string Ejecutar(string linea) {
		// The appended empty entry keeps p[1] in range for one-word commands; a blank line gives
		// p[0] == "", which runs no frame.
		var p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
		// Frames are 0.02 s each: espera 4.1 runs 205 of them, dispara and pulsa run one, and any
		// other command runs none.
		var fotogramas = p[0] == "espera" ? Math.Round(float.Parse(p[1]) / 0.02) : p[0] == "dispara" || p[0] == "pulsa" ? 1 : 0;
		// Angles are absolute: rotation is reset, then the first number turns about y and the
		// second about x.
		if (p[0] == "mira" && camara != null) {
			camara.rotation = Quaternion.Identity;
			camara.Rotate(float.Parse(p[2]), float.Parse(p[1]), 0);
		}
		// The click runs before the frame; only an active button of that name answers, and an
		// unknown name does nothing.
		if (p[0] == "pulsa")
			botones.FirstOrDefault(b => b.Key.name == p[1] && b.Key.activeInHierarchy).Value?.Invoke();
		// Fotograma clears the tap after its frame, so a shot lasts one frame.
		Input.fuego = p[0] == "dispara";
		for (; fotogramas > 0; fotogramas--) {
			Motor.Fotograma(0.02f);
			// A scene asked for during a frame is built before the next frame, and the remaining
			// frames run in it.
			if (Application.nivel != null)
				Cargar(Application.nivel);
			Application.nivel = null;
		}
		return Mostrar();
	}

	/// <summary>
	/// A Text shows its text, else a Rigidbody shows its position, else only the name appears.
	/// </summary>
	public static string Mostrar() => escena + string.Concat(Motor.objetos.Where(o => o.activeInHierarchy).Select(o => " " + o.name
		+ (o.GetComponent<Text>() is Text t ? "=" + t.text : o.GetComponent<Rigidbody>() != null ? Posicion(o.transform.position) : "")));

	static string Posicion(Vector3 v) => FormattableString.Invariant($"=({v.X:F1}, {v.Y:F1}, {v.Z:F1})");

	public static void Cargar(string nombre) {
		escena = nombre;
		Motor.objetos.Clear();
		botones.Clear();
		if (nombre == "Menu") {
			Boton("jugar", null, "Juego");
			var salir = Boton("salir");
			botones[salir.gameObject] = salir.Exit;
			return;
		}
		// Four walls, 13 long and 1 thick, stand at ±6 on x and z, span y from -0.5 to 5.5 and
		// enclose the camera.
		foreach (var (x, z) in new[] { (6, 0), (-6, 0), (0, 6), (0, -6) }) {
			var pared = Objeto("Pared").AddComponent<Collider>().transform;
			pared.position = new(x, 2.5f, z);
			pared.localScale = x == 0 ? new(13, 6, 1) : new(1, 6, 13);
		}
		var jugador = Objeto("Jugador");
		jugador.AddComponent<Collider>();
		var disparo = Objeto("Camara", jugador).AddComponent<shoot>();
		camara = disparo.transform;
		camara.position = new(0, 2.5f, 0);
		disparo.cm = disparo.gameObject.AddComponent<Camera>();
		disparo.sonido = new AudioClip { name = "disparo" };
		// Made without Objeto, so it stays out of Motor.objetos as a template; the cube below is
		// made the same way.
		var bala = new GameObject("Bala");
		disparo.bullet = bala.AddComponent<Rigidbody>();
		bala.AddComponent<Collider>().transform.localScale = new(0.2f);
		bala.AddComponent<Matar>().sonido = new AudioClip { name = "explosion" };
		bala.AddComponent<SelfDestroy>();

		var cubo = new GameObject("Cubo") { tag = "Cubo" };
		var juego = Objeto("Control").AddComponent<SpawnCubos>();
		juego.Cubo = cubo.AddComponent<Rigidbody>();
		cubo.AddComponent<Collider>();
		cubo.AddComponent<MoverDiana>().Diana = juego.Cubo;
		for (int i = 1; i <= 4; i++)
			typeof(SpawnCubos).GetField("Marker" + i).SetValue(juego, Objeto("Marker" + i, null, false));
		juego.Inicio = Objeto("Inicio");
		juego.CuentaAtras = Texto("CuentaAtras", juego.Inicio);
		juego.HUD = Objeto("HUD", null, false);
		juego.gameObject.AddComponent<Puntuacion>().ScoreText = Texto("ScoreText", juego.HUD);
		juego.Temporizador = Texto("Temporizador", juego.HUD);
		juego.Gameover = Objeto("Gameover", null, false);
		juego.Puntos = Texto("Puntos", juego.Gameover);
		var continuar = Boton("continuar", juego.Gameover);
		botones[continuar.gameObject] = () => { continuar.reanudar(); juego.Gameover.SetActive(false); };
		Boton("menu", juego.Gameover, "Menu");
	}

	static GameObject Objeto(string nombre, GameObject padre = null, bool activo = true) {
		var o = new GameObject(nombre);
		o.SetActive(activo);
		o.transform.parent = padre?.transform;
		Motor.objetos.Add(o);
		return o;
	}

	static Text Texto(string nombre, GameObject padre) => Objeto(nombre, padre).AddComponent<Text>();

	// Its click calls cambiarEscena, unless the scene sets another.
	static SceneMenu Boton(string nombre, GameObject padre = null, string escena = "") {
		var menu = Objeto(nombre, padre).AddComponent<SceneMenu>();
		menu.SceneName = escena;
		botones[menu.gameObject] = menu.cambiarEscena;
		return menu;
	}
}
