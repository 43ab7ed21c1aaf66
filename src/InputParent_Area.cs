/*
 * Area variant: appearing pops up only the back sprite, and Objects and buttons stay unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class InputParent_Area : InputObjParent
{
	public UISprite backsprite;
	public UILabel lbl;

	public override void AppearObjs ()
	{
		backsprite.GetComponent <PopUpUIScript> ().AppearPopUI ();
	}

	void Start ()
	{
		
	}

	void Update ()
	{
		
	}
}
