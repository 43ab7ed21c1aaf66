/*
 * Plays a staggered row of particle systems that fly to a goal and then reset. Start saves each
 * system's position and aligns this object's y with the fill bar. PlayPtc targets the active
 * animal's growing position, or (0, 1300) when isDown is false.
 */
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;
using UnityEngine;


public class BarEmptyPtcParent : MonoBehaviour 
{

	public List<ParticleSystem> emptyPtcsList;

	public float delay;

	private List<Vector2> posList = new List<Vector2> ();

	// Use this for initialization
	void Start ()
	{
		foreach (var ptc in emptyPtcsList) 
		{
			posList.Add (ptc.transform.position);
		}

		transform.position = new Vector2 (
			transform.position.x, 
			SingletonMonoBehaviour<FieldSceneManager>.Instance.uiMng.fillBarScript.transform.localPosition.y);
	}

	Vector3 goal;

	public void PlayPtc(bool isDown = true)
	{
		goal = 
			isDown ? 
			SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.growingPos : 
			new Vector2(0f, 1300f);
			

		for (int i = 0; i < emptyPtcsList.Count; i++) 
		{
			foreach (var child in emptyPtcsList [i].GetComponentsInChildren<ParticleSystem>()) 
			{
				// Particle i and all its child systems wait delay*i. With delay 0.2, the third one
				// (i=2) starts after 0.4 s, the same as its sequence interval below.
				child.startDelay = delay * i;
			}

			emptyPtcsList [i].Play ();

			// k captures this iteration's index, so each callback resets its own particle.
			int k = i;
			Sequence seq = DOTween.Sequence ();
			seq.AppendInterval (delay * i).Append (emptyPtcsList[i].transform.DOMove (goal, 1.8f).SetEase (Ease.InQuad)).AppendInterval (4f)
				.AppendCallback(()=>{
					Debug.Log("If Dotween Callback Error Here");
					emptyPtcsList[k].gameObject.SetActive(false);
					emptyPtcsList[k].gameObject.SetActive(true);
					emptyPtcsList[k].transform.position = posList[k];
				});
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
