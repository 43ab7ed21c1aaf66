using DG.Tweening;
using UnityEngine;


public class BackAnimMng_Rvr : BackAnimManager {

	public SpriteRenderer river1;
	public SpriteRenderer river2;
	// Use this for initialization
	void Start ()
	{
	}

	public override void StartAnim()
	{
		base.StartAnim ();

		foreach (var dotween in GetComponentsInChildren<DOTweenPath> (true)) 
		{
			dotween.DOPlay ();
		}

	}
	// Update is called once per frame
	void Update ()
	{
		
	}
}
