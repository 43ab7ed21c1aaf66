/*
 * Starts Mirilio_Wall mediation once, when the component starts, with the MediaCode typed into
 * the Inspector. It does so through a coroutine started by name.
 */
using UnityEngine;
using System.Collections;

public class MirilioWallManager : MonoBehaviour
{
	public string MediaCode;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine ("startMirilioWall");
	}

	IEnumerator startMirilioWall ()
	{
		Mirilio_Wall.InitMirilioWallMediation (MediaCode);
		yield return new WaitForSeconds (2);
	}

	// Update is called once per frame
	void Update ()
	{
	}

}
