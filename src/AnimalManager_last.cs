/*
 * Starts every child animal controller on the Sleep_Dance animation and hides each one's child
 * sprite whose name contains "Melody". Start collects the controllers, then a DOTween sequence
 * waits 0.1 seconds before DelayAnimationStart runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;

using Library_SpriteStudio;

public class AnimalManager_last : MonoBehaviour
{

	/// <summary>
	/// The values are cast to int and passed as animation indices, so their order matters.
	/// </summary>
	public enum SS_AnimState_last
	{
		Idle = 0,
		Walk,
		Sleep_Sleep,
		ReAction,
		ReAction2,
		Sleep_Dance,
		Angry,
		Angry_Walk,
		Sleep_Dance_Xmas,
		ReAction3
	}

	public List<SSController_Collec> animalSSList;

	public List<CollecSprite> collecSpriteList;

	// Use this for initialization
	void Start ()
	{
		foreach(SSController_Collec collec in GetComponentsInChildren<SSController_Collec>())
		{
			animalSSList.Add(collec);
		}
		Sequence seq = DOTween.Sequence ();
		seq.AppendInterval (0.1f).AppendCallback (() => 
		{
			DelayAnimationStart();
		});
	}

	void DelayAnimationStart()
	{
		foreach (var ss in animalSSList) 
		{
			ss.SS_PartsRoot.AnimationPlay(
				(int)SS_AnimState_last.Sleep_Dance, 
				999, 
				-1, 
				0f, 
				Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, 
				string.Empty, int.MinValue, string.Empty, int.MaxValue);

			// First throws if an animal has no SpriteBase child with "Melody" in its name.
			var melodyObj = ss.GetComponentsInChildren <SpriteBase> ().First ((SpriteBase ss2) => {
				return ss2.gameObject.name.Contains ("Melody");
			});

			melodyObj.gameObject.SetActive (false);
		}
	}
	void Update ()
	{
	}
}
