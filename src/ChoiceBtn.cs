using DG.Tweening;
using UnityEngine;


public class ChoiceBtn: MonoBehaviour
{
	public int btnNum;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
