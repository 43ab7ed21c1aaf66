/*
 * Base for background scenes: Awake records the local position of every child sprite, including
 * inactive ones, and StartAnim puts them back. AllAnimPause pauses DOTween tweens on child
 * transforms. Subclasses override both methods and call the base first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;


public class BackAnimManager : MonoBehaviour
{
	public BackEnvironmentManager.EnvironmentEnum backEnvironment;

	private List<Vector3> startPosList;

	public virtual void Awake()
	{
		startPosList = GetComponentsInChildren<SpriteRenderer> (true).Select ((sp) => {
			return sp.transform.localPosition;
		}).ToList ();
	
		Debug.Log ("spriteList.Count=" + startPosList.Count);
	}
	// Use this for initialization
	void Start ()
	{
		
	}

	/// <summary>
	/// Alls the animation pause.
	/// </summary>
	public virtual void AllAnimPause()
	{
		foreach (var tr in GetComponentsInChildren<Transform>()) {
			DOTween.Pause (tr);
		}
	}

	public virtual void StartAnim()
	{
		// Restoring by index requires the child sprites to be the same in number and order as at
		// Awake.
		List<SpriteRenderer> childSprites = GetComponentsInChildren<SpriteRenderer> (true).ToList ();
		for (int i = 0; i < childSprites.Count; i++) {
			childSprites [i].transform.localPosition = startPosList [i];
		}
	}
	// Update is called once per frame
	void Update ()
	{
		
	}
}
