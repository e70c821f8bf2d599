using UnityEngine;

public class CrossHair : MonoBehaviour {
	Rect crossHairRect;
	Texture crossHairTexture;
	// Use this for initialization
	void Start () {
		// The crosshair is a square 10% of screen width, placed once at Start. At 1920x1080: size
		// 192, x about 1752, y about 695, with the origin at the top-left.
		float _width = Screen.width * 0.1f;
		crossHairTexture = Resources.Load("Textures/crosshair") as Texture;
		crossHairRect = new Rect (Screen.width/1.09f -(_width/20), Screen.height/1.4f - (_width/2.5f), _width, _width);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI()
	{
		GUI.DrawTexture (crossHairRect, crossHairTexture);	
	}
}
