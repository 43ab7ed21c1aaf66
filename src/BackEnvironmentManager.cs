using System;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;
using UnityEngine;


public class BackEnvironmentManager : MonoBehaviour
{
	public enum EnvironmentEnum
	{
		UnderGround,
		Sea,
		River,
		Forest,
		Ground
	}

	public LogoAnimScript logoParent;

	public List<BackAnimManager> backEnvironmentList = new List<BackAnimManager>();

	private BackAnimManager currentEnvironment;

	[SerializeField]
	/// <summary>
	/// cover object when the scene change.
	/// </summary>
	private SpriteRenderer backCover;
	[SerializeField]
	/// <summary>
	/// when logo finish move when the start. it's black box will leave off.
	/// if you need, you can you it on another position(top or right...).
	/// </summary>
	public SpriteRenderer backCover_over;

	public bool isCoverVisible;

	public GameObject groundFrontFlowerParent;

	public bool isBackAnimationStop;

	void Awake ()
	{
		isBackAnimationStop = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadBackAnimation ();
	}

	// Use this for initialization
	void Start ()
	{

	}

	/// <summary>
	/// Active the background by touched animal's environment.
	/// </summary>
	public void ActiveBg ()
	{
		AllBackInactive ();
		var currentAnimal = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.GetAnimalSS_With_GeneAndCharaObj (SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadCurrentAnimalData ());
		var env = currentAnimal.environment;

		currentEnvironment = backEnvironmentList.First ((backAnimManager) => {
			return backAnimManager.backEnvironment == env;
		});


		currentEnvironment.gameObject.SetActive (true);

		if (isBackAnimationStop) {
			currentEnvironment.StartAnim ();
		}
	}

	/// <summary>
	/// Actives the background. 
	/// use this for reset or test sciene.
	/// </summary>
	/// <param name="env">Env.</param>
	public void ActiveBg (EnvironmentEnum env)
	{
		AllBackInactive ();

		currentEnvironment = backEnvironmentList.First ((backAnimManager) => {
			return backAnimManager.backEnvironment == env;
		});


		currentEnvironment.gameObject.SetActive (true);

		if (isBackAnimationStop) {
			currentEnvironment.StartAnim ();
		}
	}

	/// <summary>
	/// self explain.
	/// </summary>
	public void AllBackInactive ()
	{
		foreach (var backAnimManger in backEnvironmentList) {
			backAnimManger.AllAnimPause ();
			backAnimManger.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// previous cover off. after new background active. return.
	/// </summary>
	public void BackCoverFade (bool InOrout, float duration)
	{
		if ((InOrout && backCover.color.a < 1f) || (InOrout && !backCover.gameObject.activeSelf)) {
			isCoverVisible = true;
			if (backCover.color.a != 0) {
				backCover.color = new Color (backCover.color.r, backCover.color.g, backCover.color.b, 0);
			}
			backCover.gameObject.SetActive (true);

			backCover.DOFade (1f, duration);
			logoParent.StartLogoAnim ();
			foreach (var childSprt in groundFrontFlowerParent.GetComponentsInChildren<SpriteRenderer>(true)) {
				childSprt.sortingOrder = -3;
			}
		} else if (!InOrout) {
			Sequence seq = DOTween.Sequence ();
			seq.Append (backCover.DOFade (0f, duration)).AppendCallback (() => {
				backCover.gameObject.SetActive (false);
				isCoverVisible = false;
				foreach (var childSprt in groundFrontFlowerParent.GetComponentsInChildren<SpriteRenderer>(true)) {
					childSprt.sortingOrder = 2;
				}
			});
			logoParent.StopLogoAnim ();
		}
	}

	/// <summary>
	/// Backs the cover_ over fade.
	/// </summary>
	/// <param name="inOrOut">If set to <c>true</c> in or out.</param>
	/// <param name="duraiton">Duraiton.</param>
	/// <param name="whileCallBack">While call back.</param>
	public void BackCover_OverFade (bool inOrOut, float duraiton, Action whileCallBack)
	{
		if (inOrOut) { // 나타나기
			Sequence seq = DOTween.Sequence ();
			backCover_over.color = new Color (1, 1, 1, 0);
			backCover_over.gameObject.SetActive (true);
			seq.Append (backCover_over.DOFade (1, duraiton)).AppendCallback (() => {
				whileCallBack();
			}).AppendInterval (0.1f).AppendCallback (()=>{
				backCover_over.gameObject.SetActive (false);
			});
		} else { // 사라지기
			Sequence seq = DOTween.Sequence ();
			seq.Append (backCover_over.DOFade (0, duraiton)).AppendCallback (() => {
				whileCallBack();
			});
		}
	}


	public void ChangeBackAllObjWithTime()
	{
		foreach (var backAnim in backEnvironmentList) 
		{
			foreach (var backSpr in backAnim.GetComponentsInChildren<BackSprites>(true)) 
			{
				backSpr.ChangeBackObjWithTime();
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
