/*
 * Starts two endless yoyo tweens that each move an object by (-2, 2, 0) over one second and back.
 * cubeA uses the DOMove shortcut and cubeB uses a generic getter/setter tween. Because of
 * SetRelative, a cube starting at (1, 0, 0) swings to (-1, 2, 0) and returns, and a loop count of
 * -1 repeats forever.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{

	// The target objects that will be animated.
	public Transform cubeA;
	public Transform cubeB;
	
	// Use this for setup.
	void Start()
	{ 
		//Make sure DOTween is set up.
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		
		// Animate a position by a relative offset.
		cubeA
			.DOMove(new Vector3(-2, 2, 0),1)
			.SetRelative()
			.SetLoops(-1, LoopType.Yoyo);

		// Tweening manually is also easy.
		DOTween
			.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0),1)
			.SetRelative()
			.SetLoops(-1, LoopType.Yoyo);
	}
}
