/*
 * Draws two 120-pixel GUI buttons at the left edge. Each click calls one static Mirilio_Wall
 * method.
 */
using UnityEngine;

public class DemoWall : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		if ( GUI.Button( new Rect(0, 360, 120, 120), "MirilioWall"))
		{
			Mirilio_Wall.MirilioWall();
		}
		
		// Starting at y 480 (360 + 120) puts this button directly below the first without overlap.
		if ( GUI.Button( new Rect(0, 480, 120, 120), "MirilioMediation"))
		{
			Mirilio_Wall.showMediationWall();
		}
		
		    
	}

}
