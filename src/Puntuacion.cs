using UnityEngine;
using UnityEngine.UI;

public class Puntuacion : MonoBehaviour {

	public Text ScoreText;

	static public int Puntos=0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		ScoreText.text = Puntos + "";
	}

	static public void Puntuar(){
		// Once tiempo is no longer above 2, it stops shrinking, so it never drops much below 2.
		// Starting from 10, that is about 80 hits.
		Puntos += 10;
		if (SpawnCubos.tiempo > 2)
		SpawnCubos.tiempo -= 0.1f;
	}
}
