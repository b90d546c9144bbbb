/*
 * Reload starts the active scene again by loading it through its build index.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]
public class tk2dDemoReloadController : MonoBehaviour {
	
	void Reload()
	{
		// Reload current scene
		Application.LoadLevel(Application.loadedLevel);
	}
}
