using UnityEngine;

public class SelfDestroy : MonoBehaviour {

	public float tiempo = 1;

	// Use this for initialization
	void Start () {
		// The object removes itself tiempo seconds after it appears.
		Destroy (gameObject, tiempo);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
