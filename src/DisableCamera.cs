/*
 * Deactivates every object tagged "Cam" while this component is enabled, then reactivates that
 * same set when it is disabled.
 */
using UnityEngine;

public class DisableCamera : MonoBehaviour {
	private GameObject[] cams;
	// Use this for initialization
	void OnEnable () {
		cams = GameObject.FindGameObjectsWithTag ("Cam");
		foreach (GameObject cam in cams) {
			cam.SetActive (false);
		}
	}
	void OnDisable()
	{
		foreach (GameObject cam in cams) {
			cam.SetActive (true);
		}
	}
}
