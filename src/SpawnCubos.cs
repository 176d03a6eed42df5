/*
 * Runs the round loop: when the countdown in Timer expires it spawns a cube at one of 36
 * positions, shows the marker for that side and restarts the countdown. The static tiempo, Timer
 * and hit are shared with Matar and Puntuacion. A hit sets hit and resets Timer so the next cube
 * comes at once, and each point shortens tiempo by 0.1 down to 2. If the countdown expires with
 * hit still false, gameover freezes time and shows the final score. Start must run before Update,
 * since it builds posiciones and sets the first countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnCubos : MonoBehaviour {

	public Rigidbody Cubo;
	static public float tiempo=10;
	static public float Timer;
	Vector3[] posiciones;

	//Marcadores
	public GameObject Marker1;
	public GameObject Marker2;
	public GameObject Marker3;
	public GameObject Marker4;

	//Menu
	public GameObject HUD;
	public GameObject Gameover;
	public GameObject Inicio;

	public Text CuentaAtras;
	public Text Puntos;
	public Text Temporizador;
	static public bool hit;

	private bool inicio;

	// Use this for initialization
	void Start () {
		HUD.SetActive (false);
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02F / Time.timeScale;
		// The opening countdown uses 4 seconds, and the inicio branch in the first Update then
		// switches tiempo to 10 for later cubes.
		tiempo = 4;
		inicio = true;
		Timer = Time.time+tiempo;
		hit = true;
		Gameover.SetActive (false);	





		// Indices 0-8 lie on z=4, 9-17 on x=4, 18-26 on z=-4 and 27-35 on x=-4, and Update relies
		// on these ranges to pick the marker and rotation.
		posiciones = new Vector3[36];
		posiciones [0] = new Vector3 (-3, 4, 4);
		posiciones [1] = new Vector3 (0, 4, 4);
		posiciones [2] = new Vector3 (3, 4, 4);
		posiciones [3] = new Vector3 (-3, 2.5f, 4);
		posiciones [4] = new Vector3 (0, 2.5f, 4);
		posiciones [5] = new Vector3 (3, 2.5f, 4);
		posiciones [6] = new Vector3 (-3, 1, 4);
		posiciones [7] = new Vector3 (0, 1, 4);
		posiciones [8] = new Vector3 (3, 1, 4);
		
		posiciones [9] = new Vector3 (4, 4, 3);
		posiciones [10] = new Vector3 (4, 4, 0);
		posiciones [11] = new Vector3 (4, 4, -3);
		posiciones [12] = new Vector3 (4, 2.5f, 3);
		posiciones [13] = new Vector3 (4, 2.5f, 0);
		posiciones [14] = new Vector3 (4, 2.5f, -3);
		posiciones [15] = new Vector3 (4, 1, 3);
		posiciones [16] = new Vector3 (4, 1, 0);
		posiciones [17] = new Vector3 (4, 1, -3);
		
		posiciones [18] = new Vector3 (3, 4, -4);
		posiciones [19] = new Vector3 (0, 4, -4);
		posiciones [20] = new Vector3 (-3, 4, -4);
		posiciones [21] = new Vector3 (3, 2.5f, -4);
		posiciones [22] = new Vector3 (0, 2.5f, -4);
		posiciones [23] = new Vector3 (-3, 2.5f, -4);
		posiciones [24] = new Vector3 (3, 1, -4);
		posiciones [25] = new Vector3 (0, 1, -4);
		posiciones [26] = new Vector3 (-3, 1, -4);
		
		posiciones [27] = new Vector3 (-4, 4, -3);
		posiciones [28] = new Vector3 (-4, 4, 0);
		posiciones [29] = new Vector3 (-4, 4, 3);
		posiciones [30] = new Vector3 (-4, 2.5f, -3);
		posiciones [31] = new Vector3 (-4, 2.5f, 0);
		posiciones [32] = new Vector3 (-4, 2.5f, 3);
		posiciones [33] = new Vector3 (-4, 1, -3);
		posiciones [34] = new Vector3 (-4, 1, 0);
		posiciones [35] = new Vector3 (-4, 1, 3);
	}
	
	// Update is called once per frame
	void Update () {

		CuentaAtras.text = (int)(Timer - Time.time) + "";

		if(Time.time>Timer){

			Inicio.SetActive (false);
			HUD.SetActive (true);
			// gameover runs before hit is cleared, so it ends the game only if no cube was hit
			// since the last spawn.
			gameover ();
			hit = false;
			int i = Random.Range (0, posiciones.Length);
		

			Rigidbody CuboClone = (Rigidbody) Instantiate(Cubo, posiciones[i], new Quaternion(0,0,0,1)); 
			CuboClone.transform.localScale = new Vector3 (2, 2, 2);

			Timer = Time.time + tiempo;

			// For example i=12 lies in 9-17, so Marker2 shows and the cube turns -90 degrees about
			// y, while the third group keeps its spawn rotation.
			if (i >= 0 && i <= 8) {
				cambiarMarcador (true,false,false,false);
				CuboClone.transform.Rotate (0, -180, 0);
			}
			if (i >= 9 && i <= 17) {
				cambiarMarcador (false,true,false,false);
				CuboClone.transform.Rotate (0, -90, 0);
			}
			if (i >= 18 && i <= 26){
				cambiarMarcador (false,false,true,false);
			}
			if (i >= 27 && i <= 35){
				cambiarMarcador (false,false,false,true);
				CuboClone.transform.Rotate (0, 90, 0);
			}



		}

		if (inicio) {
			tiempo = 10;
			inicio = false;
		}

		Temporizador.text = (Timer - Time.time) + "";
	}

	virtual public void cambiarMarcador(bool p1, bool p2, bool p3, bool p4){
		Marker1.SetActive (p1);
		Marker2.SetActive (p2);
		Marker3.SetActive (p3);
		Marker4.SetActive (p4);

	}

	virtual public void gameover (){
		if (!hit) {
			Puntos.text = "" + Puntuacion.Puntos;
			Puntuacion.Puntos = 0;
			Gameover.SetActive (true);
			// With timeScale at 0, Time.time stops advancing, so the spawn check above stays false
			// until time is resumed.
			Time.timeScale = 0;
			Time.fixedDeltaTime = 0.02F * Time.timeScale;
		}
	}

}
