/*
 * On hitting an object tagged Cubo, plays a sound, destroys both objects and scores a point.
 */
using UnityEngine;

public class Matar : MonoBehaviour {

	public AudioClip sonido;
	public bool OnCollisionDestroy = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnCollisionEnter(Collision collision)
    {
		if(collision.gameObject.tag=="Cubo")
		{
			AudioSource.PlayClipAtPoint (sonido, new Vector3 (0, 0, 0));
			Destroy (this.gameObject);
			Destroy (collision.gameObject);
			Puntuacion.Puntuar ();
			// Setting hit and resetting Timer to now makes SpawnCubos spawn the next cube next
			// frame rather than end the game.
			SpawnCubos.hit = true;
			SpawnCubos.Timer = Time.time;
		}
    }


}
