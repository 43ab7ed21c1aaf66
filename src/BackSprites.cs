/*
 * Tints this object's SpriteRenderer with the day or night color, based on FieldSceneManager's
 * dayNight. It runs once at Start and again whenever ChangeBackObjWithTime is called.
 */
using DG.Tweening;

using UnityEngine;

public class BackSprites : MonoBehaviour
{
	public Color datimeColor;
	public Color nightColor;

	// Use this for initialization
	void Start ()
	{
		ChangeBackObjWithTime ();
	}

	public void ChangeBackObjWithTime()
	{
		if (SingletonMonoBehaviour<FieldSceneManager>.Instance.dayNight ==FieldSceneManager.DayNightEnum.Day) 
		{
			GetComponent<SpriteRenderer> ().color = datimeColor;
		}
		else
		{
			GetComponent<SpriteRenderer> ().color = nightColor;
		}
	}
	// Update is called once per frame
	void Update ()
	{
		
	}
}
