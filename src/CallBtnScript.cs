/*
 * A UI button that pops in and out through scale tweens, with isAppear tracking whether it is
 * shown. Appear pops it in only while the current animal is FarAway or FarAway_Angry. Hide either
 * pops it out or snaps it to zero scale at once. Active and Inactive change the button only while
 * it is shown.
 */
using System.Linq;

using DG.Tweening;

using UnityEngine;


public class CallBtnScript : MonoBehaviour
{
	/// <summary>
	/// This starts true, so Appear does nothing until Hide has cleared it.
	/// </summary>
	protected bool isAppear = true;
	public virtual void Appear()
	{
		var fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

		if (!isAppear) 
		{
			if (fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway || fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry) 
			{
				PopIn ();
			}
		}
	}

	public void Hide(bool isPop = false)
	{
		if (isAppear) 
		{
			if (isPop) 
			{
				PopOut ();
			} 
			else 
			{
				GetComponent<UIButton> ().isEnabled = false;
				transform.localScale = new Vector2 (0, 0);
				isAppear = false;
			}
		}
	}

	public void Active()
	{
		if (isAppear) 
		{
			GetComponent<UIButton>().isEnabled = true;
		}
	}
	public void Inactive()
	{
		if (isAppear) 
		{
			GetComponent<UIButton>().isEnabled = false;
		}
	}

	protected void PopIn()
	{
		if (!isAppear) 
		{
			// if result how come hide...
			if (SingletonMonoBehaviour<FieldSceneManager> .Instance.animalMng.currentActiveAnimal.isReturning
				|| SingletonMonoBehaviour<FieldSceneManager> .Instance.animalMng.currentActiveAnimal.wakeUpIng) {
				Hide (isPop: true);
				return;
			}
			GetComponent<UIButton> ().isEnabled = true;
			Sequence seq = DOTween.Sequence ().SetId ("PopIn");
			seq.AppendInterval(0.05f)
				.Append (transform.DOScale (new Vector2 (1f, 1f), 0.1f)).Append(transform.DOShakeScale( 0.5f, 0.8f, 12, 20)).AppendCallback (() => {
					// isAppear turns true only after the 0.65 s of tweening ends. The animal is
					// checked again here because it may have started returning or waking up in the
					// meantime.
					isAppear = true;
					// if result how come hide...
					if (SingletonMonoBehaviour<FieldSceneManager> .Instance.animalMng.currentActiveAnimal.isReturning
						|| SingletonMonoBehaviour<FieldSceneManager> .Instance.animalMng.currentActiveAnimal.wakeUpIng) {
						Hide (isPop: true);
						return;
					}
				});
		}
	}


	protected void PopOut()
	{
		if (isAppear) 
		{
			GetComponent<UIButton> ().isEnabled = false;
			Sequence seq = DOTween.Sequence ().SetId ("PopOut");
			seq.Append (transform.DOScale (new Vector2 (0, 0), 0.15f)).AppendCallback (() => {
				// isAppear is cleared only after the 0.15 s shrink, so an Appear during the shrink
				// is ignored.
				isAppear = false;
			});
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	}

	
	// Update is called once per frame
	void Update ()
	{
	}
}
