/*
 * Ground background that, after restoring positions, sways two lists of flower parents. They
 * rotate in opposite directions, +7 and -7 degrees over 4 s, and squash vertically to 0.85 over 2
 * s, all as endless yoyo loops. AllAnimPause pauses these parents too.
 */
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;


public class BackAnimMng_ground : BackAnimManager
{
	public List<GameObject> flower_2thParents;
	public List<GameObject> flower_1thParents;


	private List<Vector3> treeParentRotateList;

	public override void Awake()
	{
		base.Awake ();
	}

	void Start ()
	{
	}

	public override void StartAnim()
	{
		base.StartAnim ();

		foreach (var flower_2th in flower_2thParents) {
			// DOKill removes earlier loops, so a second StartAnim restarts the sway instead of
			// stacking tweens.
			flower_2th.transform.DOKill();
			flower_2th.transform.DORotate( new Vector3 (0, 0, 7), 4f).SetLoops(-1, LoopType.Yoyo);
			flower_2th.transform.DOScale( new Vector2 (1f, 0.85f), 2f).SetLoops(-1, LoopType.Yoyo);
		}
		foreach (var flower_1th in flower_1thParents) {
			flower_1th.transform.DOKill();
			flower_1th.transform.DORotate( new Vector3 (0, 0, -7), 4f).SetLoops(-1, LoopType.Yoyo);
			flower_1th.transform.DOScale( new Vector2 (1f, 0.85f), 2f).SetLoops(-1, LoopType.Yoyo);
		}

	}

	public override void AllAnimPause ()
	{
		base.AllAnimPause ();

		foreach (var flower_2th in flower_2thParents) 
		{
			DOTween.Pause (flower_2th);
		}
		foreach (var flower_1th in flower_1thParents) 
		{
			DOTween.Pause (flower_1th);
		}

	}

}
