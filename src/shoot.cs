/*
 * On each Fire1 press, plays a sound and fires a bullet from this object along the camera's
 * forward axis at speed, ignoring collisions with the root object's collider.
 */
using UnityEngine;

public class shoot : MonoBehaviour
{
	public Rigidbody bullet;
	public float speed = 10;
	public AudioClip sonido;

	public Camera cm;
	
	
	void Start()
	{
	}
	
	void Update()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			AudioSource.PlayClipAtPoint (sonido, new Vector3 (0, 0, 0));
			Rigidbody p = (Rigidbody)Instantiate(bullet, transform.position, transform.rotation); 
			p.transform.Rotate (0,90 - Input.gyro.rotationRateUnbiased.y ,-90);
			p.velocity = cm.transform.TransformDirection(new Vector3(0,0, speed));
			Physics.IgnoreCollision(p.GetComponent<Collider>(), transform.root.GetComponent<Collider>());
		}
	}
}
