/*
 * Slides the object back and forth along one horizontal line at its starting height, without end.
 * Each pass tweens it linearly to the end point, then snaps it back to the start point and calls
 * itself again.
 */
using UnityEngine;

using DG.Tweening;

// 雲のプレハブに付けて雲を流すスクリプト
public class CloudStream : MonoBehaviour
{
	public float startXPos;
	public float endXPos;
	float startYpos;

	Vector2 startPos;
	Vector2 endPos;

	public float speed;

	void Start()
	{
		startYpos = this.transform.position.y;

		startPos = new Vector2 (
			startXPos,
			startYpos
		);
		endPos = new Vector2 (
			endXPos,
			startYpos
		);

		StartCloud();
	}

	void StartCloud(){
		Vector3 tempPos = this.transform.position;

		// The duration is the distance divided by speed, so the pace stays constant. For example,
		// 10 units at speed 2 takes 5 s. The first pass runs from wherever the object starts, so
		// it can be shorter than later passes.
		Sequence mySeq = DOTween.Sequence()
			.Append(this.transform.DOMove(endPos, Vector3.Distance(tempPos, endPos) / speed, false).SetEase(Ease.Linear))
			.AppendCallback(()=> {
				this.transform.position = startPos;
				StartCloud();
			});
	}
}
