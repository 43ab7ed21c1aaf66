/*
 * Builds one sequence on target. First it rises and rotates together for one second, then it
 * flattens its Y scale for one second, while it slides along X the whole time. The sequence plays
 * four yoyo loops and ends back where it began.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{

	// The target object that will be animated.
	public Transform target;

	// Use this for setup.
	void Start()
	{

		// Using a sequence to animate multiple targets.
		Sequence tweenSequence = DOTween.Sequence();
		tweenSequence.Append(target.DOMoveY(2, 1));
		tweenSequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
		tweenSequence.Append(target.DOScaleY(0.2f, 1));
		// Duration() is 2 at this point, from the two one-second Appends, so the X move spans the
		// whole sequence. This line must stay after the Appends.
		tweenSequence.Insert(0, target.DOMoveX(4, tweenSequence.Duration()).SetRelative());
		tweenSequence.SetLoops(4, LoopType.Yoyo);
	}
}
