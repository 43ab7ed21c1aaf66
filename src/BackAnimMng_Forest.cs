/*
 * Forest background that, after restoring positions, sways three lists of tree parents with
 * endless yoyo rotation and vertical squash. The first list tilts furthest and squashes most.
 * AllAnimPause pauses these parents as well.
 */
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;


public class BackAnimMng_Forest : BackAnimManager
{
	public  List<GameObject> tree_3thParents;
	public  List<GameObject> tree_2thParents;
	public  List<GameObject> tree_1thParents;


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
		foreach (var tree_3th in tree_3thParents) {
			// DOKill drops loops left by an earlier StartAnim, so calling it again restarts the
			// sway instead of stacking tweens.
			tree_3th.transform.DOKill();
			// Rotation takes 5.2 s each way and scale 2.6 s. While the tree tilts once to -4
			// degrees, its y scale goes down to 0.92 and back.
			tree_3th.transform.DORotate( new Vector3 (0, 0, -4), 5.2f).SetLoops(-1, LoopType.Yoyo);
			tree_3th.transform.DOScale( new Vector2 (1f, 0.92f), 2.6f).SetLoops(-1, LoopType.Yoyo);
		}
		foreach (var tree_2th in tree_2thParents) {
			tree_2th.transform.DOKill();
			tree_2th.transform.DORotate( new Vector3 (0, 0, 3), 5.2f).SetLoops(-1, LoopType.Yoyo);
			tree_2th.transform.DOScale( new Vector2 (1f, 0.94f), 2.6f).SetLoops(-1, LoopType.Yoyo);
		}
		foreach (var tree_1th in tree_1thParents) {
			tree_1th.transform.DOKill();
			tree_1th.transform.DORotate( new Vector3 (0, 0, -2), 5.2f).SetLoops(-1, LoopType.Yoyo);
			tree_1th.transform.DOScale( new Vector2 (1f, 0.97f), 2.6f).SetLoops(-1, LoopType.Yoyo);
		}
	}

	public override void AllAnimPause ()
	{
		base.AllAnimPause ();
		foreach (var tree_3th in tree_3thParents) 
		{
			DOTween.Pause (tree_3th);
		}
		foreach (var tree_2th in tree_2thParents) 
		{
			DOTween.Pause (tree_2th);
		}
		foreach (var tree_1th in tree_1thParents) 
		{
			DOTween.Pause (tree_1th);
		}

	}
	// Update is called once per frame
	void Update ()
	{
		
	}
}
