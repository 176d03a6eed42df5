using UnityEngine;

public class MoverDiana : MonoBehaviour {

	public Rigidbody Diana;
	private int velocidad=2;
	private int cambioDireccion=-1;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The target only starts moving once the score passes 200.
		if (Puntuacion.Puntos>200)
			Diana.transform.Translate(velocidad * Time.deltaTime, 0, 0);
	}

	void OnCollisionEnter(Collision collision)
	{
		// Each collision flips the sign, so the target bounces back and forth: 2, -2, 2.
		velocidad *= cambioDireccion;
	}

}
