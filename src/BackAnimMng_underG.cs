using DG.Tweening;
using UnityEngine;


public class BackAnimMng_underG : BackAnimManager
{
	public SpriteRenderer groundSprite;

	// Use this for initialization
	void Start ()
	{
	}
	// Update is called once per frame
	void Update ()
	{
		
	}
}
