using UnityEngine;

public class AutoDestory : MonoBehaviour {
	public float DestoryTime;

	// Use this for initialization
	void Start () {
		// DestoryTime is in seconds counted from Start. A value of 0 destroys the object at the
		// end of the current frame.
		Destroy (this.gameObject, DestoryTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
