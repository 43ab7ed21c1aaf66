/*
 * Moves a cloud along local x to endXpos at a constant Speed, then jumps it to returnXpos and
 * repeats.
 */
using System;
using System.Linq;

using DG.Tweening;

using UnityEngine;

public class CloudScript: MonoBehaviour
{

	public float Speed;

	public float endXpos;
	public float returnXpos;

	// Use this for initialization
	void Start ()
	{
		StartAnim ();
	}

	private void StartAnim()
	{
		Vector3 startpos = transform.localPosition;
		Sequence seq = DOTween.Sequence ();
		// The duration is distance over speed, so moving from x=-500 to 500 at Speed 200 takes 5
		// s.
		seq.Append (transform.DOLocalMoveX (endXpos, (Math.Abs (endXpos - startpos.x) / Speed)).SetEase (Ease.Linear)).AppendCallback (() => {
			transform.localPosition = new Vector2 (returnXpos, startpos.y);
			StartAnim ();
		});
	}


	// Update is called once per frame
	void Update ()
	{
		
	}
}
