/*
 * Shows one animal's sprite animation and its detail text at a time in the collection view. Start
 * gathers the animal controllers under this object and every collection sprite under the UI's
 * centering child, including inactive ones, then hides them all. ActiveAnimalSS_Detail hides
 * everything again before showing the matching animal and its text.
 */
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;

public class AnimalManager_Clc : MonoBehaviour
{
	public List<SSController_Collec> animalSSList;

	public List<CollecSprite> collecSpriteList;

	// Use this for initialization
	void Start ()
	{
		foreach(SSController_Collec collec in GetComponentsInChildren<SSController_Collec>())
		{
			animalSSList.Add(collec);
		}

		foreach (CollecSprite sp in SingletonMonoBehaviour<ColleSceneManager>.Instance.uiMng_clc.centerOnChild.GetComponentsInChildren<CollecSprite> (true)) 
		{
			collecSpriteList.Add (sp);
		}

		InactiveAllAnimal ();

	}

	public void ActiveAnimalSS_Detail(CollecSprite collecSprite)
	{
		InactiveAllAnimal ();
		// The first three characters of each GameObject name are the key, so sprite "012_a"
		// matches animal "012_b". First throws if no animal shares the key.
		string number = collecSprite.gameObject.name.Substring (0, 3);
		SSController_Collec targetSS = animalSSList.First ((SSController_Collec ani) => 
		{
			return ani.gameObject.name.Substring (0, 3) ==  number;
		});

		targetSS.gameObject.SetActive (true);
		collecSprite.ditailTextLbl.gameObject.SetActive (true);

	}

	void InactiveAllAnimal()
	{
		foreach (SSController_Collec ani in animalSSList) 
		{
			ani.gameObject.SetActive (false);
		}

		foreach (CollecSprite sp in collecSpriteList) 
		{
			sp.ditailTextLbl.gameObject.SetActive (false);
		}
	}


	void Update ()
	{
	}
}
