/*
 * Sets up the field scene's shared interface. On Start it caches the singleton manager, wires the
 * movie-ad button to the question manager and hides the menu and ad buttons. It also picks the
 * Japanese or English pair of born and ending name labels and disables the other pair. The chosen
 * labels are kept in bornNameLbl and endingNameLbl and start transparent, so the appear and
 * disappear methods only set text and tween alpha on that language's labels. Start must therefore
 * run before those methods are called.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Gaia;


// 各シーンで行われる汎用的な処理を行うマネージャークラス

public class UIManagr : MonoBehaviour {


	public SystemTextBack systemTextBack;
	public UISprite systemTextBack_btm;
	public UIButton	Debug_deleteBtn;
	public TypewriterEffect systemTypeWriter;
	public UILabel systemTextLbl;
	public UILabel nameInputLbl;
	string animalName;
	string myPreciouse;
	public float tweenDuration_scale;	// テキストやボタンのTweenに使う duration 値。テキストのスケールでDoが 0.2f , ボタンのスケールは 0.1f ;
	public float backScaleY_1btn;
	public UIPanel loadingpnl;

	public MenuBtnScript menuBtnScript;
	public CallBtnScript call_MovieAdBtn;
	public WhistleScript whistleSprite;
	public List<SystemMessageObj> currentMsgList = new List<SystemMessageObj>();
	public int currentMsgNum;
	public FriendlyCircle_Field friendlyCircle_Field;




	// 名前の入力関連

	public UIInput uiInputScript;

	public InputObjParent inputParent_NameArea;
	public InputParent_OkBtn inputParent_OkBtn;
	public InputoParent_YesNo inputParent_YesNoBtn;
	public InputParent_Choice inputParent_ChoiceBtn;

	public FilbarScript fillBarScript;
	public UILabel debug_FriendlyLbl;
	public UILabel getItemNumLbl;


	[HideInInspector] // EnglishVersionかJapaneseVersionかで表示されるかどうか切り分けます
	public UILabel endingNameLbl;
	public UILabel endingNameLbl_jp;
	public UILabel endingNameLbl_en;

	public UILabel creditLbl;
	public UILabel creditLbl_en;

	UILabel bornNameLbl;
	public UILabel bornNameLbl_jp;
	public UILabel bornNameLbl_en;



	public UISprite myAppsFrame;
	public LineStampAdBtn lineStampAdBtn;

	SuperManager superMng;

	bool isActiveZukanBtn;
	bool isActiveMovieAdBtn;


	void Awake() {
		// Awake runs before any Start, so this typewriter reference is ready before other
		// components start, and it replaces any value set in the Inspector.
		systemTypeWriter = systemTextLbl.GetComponent<TypewriterEffect>();
	}


	void Start () {
		superMng = SingletonMonoBehaviour<SuperManager>.Instance;

		// EventDelegate.Set replaces the existing onClick delegates instead of adding to them, so
		// the button only triggers the movie-ad question.
		EventDelegate.Set(call_MovieAdBtn.GetComponent<UIButton>().onClick,()=>{ SingletonMonoBehaviour<FieldSceneManager>.Instance.qMng.Question_MovieAD(); });

		ActiveZukanBtn(false);

		call_MovieAdBtn.Hide(false);
		// The debug delete button is shown only while FieldSceneManager's debug flag is on.
		Debug_deleteBtn.gameObject.SetActive(SingletonMonoBehaviour<FieldSceneManager>.Instance.debug_appearDeleatBtn);

		// Every language other than Japanese takes the English branch.
		if(superMng.languageEnum == SuperManager.Language.Japanese){
			bornNameLbl = bornNameLbl_jp;
			bornNameLbl_en.gameObject.SetActive(false);
			endingNameLbl = endingNameLbl_jp;
			endingNameLbl_en.gameObject.SetActive(false);
		}

		else{
			bornNameLbl = bornNameLbl_en;
			bornNameLbl_jp.gameObject.SetActive(false);
			bornNameLbl.spacingX = 0;
			
			endingNameLbl = endingNameLbl_en;
			endingNameLbl_jp.gameObject.SetActive(false);
			endingNameLbl.spacingX = 0;
		}

		// Both chosen labels start invisible, so BornNameLblAppear and EndingLblAppear fade them
		// in from zero.
		bornNameLbl.alpha = 0;
		endingNameLbl.alpha = 0;


	}

	/// <summary>
	/// The menu, bar and percent label fade to alpha 0 over 0.5 seconds but stay active.
	/// </summary>
	public void BarAndMenuBtnDisAppear_ending(){
		TweenAlpha.Begin(menuBtnScript.gameObject, 0.5f, 0);		
		TweenAlpha.Begin (fillBarScript.gameObject,0.5f,0);
		TweenAlpha.Begin(fillBarScript.percentLbl.gameObject,0.5f,0);

	}

	public void InpuObjAllDisappear(){
		inputParent_NameArea.DisappearObj();
		inputParent_YesNoBtn.DisappearObj();
		inputParent_ChoiceBtn.DisappearObj();
		inputParent_OkBtn.DisappearObj();
		// Clearing onFinished drops callbacks registered on the typewriter, so they won't fire
		// when the current message finishes typing.
		systemTypeWriter.onFinished.Clear();

	}

	/// <summary>
	/// The flag is recorded here as well as being forwarded to the menu button.
	/// </summary>
	public void ActiveZukanBtn(bool isActive){
		if(isActive==true){
			menuBtnScript.ActiveBtn(true);
			isActiveZukanBtn = true;
		}
		else{
			menuBtnScript.ActiveBtn(false);
			isActiveZukanBtn = false;
		}
	}


	/// <summary>
	/// This uses the label chosen in Start, so calling it before Start dereferences a null label.
	/// </summary>
	public void BornNameLblAppear(string nickName){
		bornNameLbl.text = nickName;
		TweenAlpha.Begin(bornNameLbl.gameObject, 0.5f, 1);
	}
	public void BornNameLblDisappear(){
		TweenAlpha.Begin(bornNameLbl.gameObject, 0.5f, 0);
	}

	/// <summary>
	/// Like the born label, this relies on Start having picked the language's label.
	/// </summary>
	public void EndingLblAppear(string name){
		endingNameLbl.text = name;
		TweenAlpha.Begin(endingNameLbl.gameObject, 0.5f, 1);
	}
	public void EndingLblDisappear(){
		TweenAlpha.Begin(endingNameLbl.gameObject, 0.5f, 0);
	}







}
