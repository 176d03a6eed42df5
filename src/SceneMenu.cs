/*
 * Button handlers that load the named scene, resume normal time, or quit the application.
 */
using UnityEngine;

public class SceneMenu : MonoBehaviour {        
	public string SceneName = "";

	public void cambiarEscena () {
		Application.LoadLevel (SceneName);
	} 
	public void reanudar () {
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02F / Time.timeScale;
	} 
	public void Exit () {
		Application.Quit ();
	} 
}
