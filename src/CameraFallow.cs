using UnityEngine;

public class CameraFallow : MonoBehaviour {
	public GameObject player;
	private Vector3 offset;
	// Use this for initialization
	void Start () {
		// The offset is captured once, so the camera keeps its starting position relative to the
		// player but never follows its rotation.
		offset = transform.position - player.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = player.transform.position + offset;
	}
}
