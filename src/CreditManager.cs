/*
 * Runs the credits and settings panel: volumes, the background-animation toggle and renaming the
 * animal. Start loads the saved volumes into their labels, picks the text row for the language and
 * hides the panel. Opening fades in the backdrop and widens the frame, and the frame's buttons
 * turn on only when that tween ends. Closing reverses this, then turns the scene's buttons back on
 * and hides the panel. Renaming runs OpenNameWindow, InputAnimalName, SubmitName and then a yes or
 * no choice. Each step waits for the typewriter's onFinished, which is cleared before new handlers
 * are set.
 */
using UnityEngine;

using DG.Tweening;
using Es2Excel;

public class CreditManager : MonoBehaviour {

	public UISprite backSprite;			// 背景
	public UISprite nameInputBack;		// 名前入力中の背景
	public UISprite frameSprite;		// クレジットウインドウの枠及びボタンコリジョン

	int volume_bgm;
	int volume_se;
	public UILabel currentNameLbl;
	public UILabel bgmLbl;
	public UILabel seLbl;

	public BasicTextObj basicTextObj;	// 基礎テキスト
	public UIToggle animToggleBtn;		// アニメーションオンオフのボタン

	BasicTextObj.Param basicTextList;

	public UIButton instaBtm;

	public InputObjParent okBtnParent;
	public InputObjParent yesNoBtnParent;
	public InputObjParent nameInputAreaParent;
	public InputObjParent cancelBtnParent;

	public UILabel nameInputLbl;

	UIButton okbtn;
	UIButton yesbtn;
	UIButton nobtn;
	UIButton cancelbtn;

	public SystemTextBack systemTextBack;
	public UILabel systemTextLbl;
	public TypewriterEffect systemTypeWriter;

	string animalName;

	void Awake(){
		// Copies the saved animation flag into the toggle before Start runs. It is assigned only
		// when the two values differ.
		if (this.animToggleBtn.value != SuperManager.Instance.saveMng.LoadBackAnimation()) {
			this.animToggleBtn.value = SuperManager.Instance.saveMng.LoadBackAnimation ();
		}
	}

	// Use this for initialization
	void Start () {
		SaveManager savMng = SuperManager.Instance.saveMng;

		this.gameObject.SetActive(true);
		// Clears both backdrops, collapses the frame to zero width, disables its buttons and
		// deactivates the object. OpenCreditFrame turns it back on.
		this.InactiveFame();	// 使わないときは不可識する

		// 参照
		// 凝集する
		this.volume_bgm = savMng.LoadChangeBGM();
		// From here on the label text is the stored volume: the volume buttons parse it instead of
		// using the field.
		this.bgmLbl.text = this.volume_bgm.ToString();

		this.volume_se = savMng.LoadChangeSE();
		this.seLbl.text = this.volume_se.ToString();

		Debug.LogWarning("saveMng.LoadBackAnimation ()=" + savMng.LoadBackAnimation ());

		// 現在使われているテキストの配列を選択
		if(SuperManager.Instance.languageEnum == SuperManager.Language.Japanese) {
			this.basicTextList = basicTextObj.sheets[0].list[0];
		} else {
			this.basicTextList = basicTextObj.sheets[0].list[1];
			// English text types faster and has no extra letter spacing.
			this.systemTypeWriter.charsPerSecond = 50;
			this.systemTextLbl.spacingX = 0;
		}
	}
	
	// クレジット画面をアクティブにする
	public void OpenCreditFrame(){
		this.gameObject.SetActive (true);	// 追加

		// ほかのUIをすべて非アクティブ化する
		SingletonMonoBehaviour<ColleSceneManager>.Instance.uiMng_clc.InactiveBtns();

		// 本体のオブジェクトは黒い背景もセットで
			this.currentNameLbl.text = SuperManager.Instance.saveMng.LoadAnimalName();
		// The backdrop fades to 0.6 alpha over 0.2 s.
		TweenAlpha.Begin(this.backSprite.gameObject, 0.2f, 0.6f);

		// 枠の中身のスプライトをスケールアップしていく
		TweenScale newScale = TweenScale.Begin(this.frameSprite.gameObject, 0.3f, 
			new Vector3(1,1,1));
		// The buttons are enabled only after the frame has scaled back to 1, so none can be
		// pressed while it is still growing.
		EventDelegate.Set(newScale.onFinished, () => {
			foreach(var btn in this.frameSprite
				.GetComponentsInChildren<UIButton>()){
				btn.isEnabled = true;
			}
		});
		
		// Starts the endless pulse on the Instagram button. CloseCreditFrame stops it.
		StartInstaBtnPop ();
	}

	// クレジット画面を終了する
	public void CloseCreditFrame(){
		// 全部のボタンを非アクティブに
		foreach(var btn in this.frameSprite
			.GetComponentsInChildren<UIButton>()){
			btn.isEnabled = false;
		}

		// 本体のオブジェクトも非表示にする
		TweenAlpha.Begin(this.backSprite.gameObject, 0.2f, 0.0f);

		// 枠のスプライトを縮めて隠す
		TweenScale hideScale = TweenScale.Begin(this.frameSprite.gameObject, 0.3f, 
			new Vector3(0,1,1));

		// When the frame has collapsed, the scene's buttons come back and the panel is
		// deactivated.
		EventDelegate.Set(hideScale.onFinished, () => {
			// 終了したらほかのUIをすべて起動
			SingletonMonoBehaviour<ColleSceneManager>.Instance.uiMng_clc.ActiveBtns();

			// このスクリプトを不可識化する
			this.InactiveFame();
		});



		StopInstaBtnPop ();
	}

	void StartInstaBtnPop(){
		Sequence mySeq = DOTween.Sequence ();

		//InstaBtnを拡張
		instaBtm.transform.localScale = new Vector2 (0.8f, 0.8f);


		// This is always 0.8, because of the reset above.
		float firstSize = 	this.instaBtm.transform.localScale.x;


		// The button swings between 0.8 and 0.92 (0.8 × 1.15) every 0.5 s. A loop count of -1
		// repeats it forever.
		instaBtm.transform.DOScale(new Vector2(firstSize * 1.15f, firstSize * 1.15f), 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	void StopInstaBtnPop(){
		// Kills every tween that targets the button's transform, which ends the pulse.
		DOTween.Kill (this.instaBtm.transform, true);
	}

	// このスクリプトのObjを非アクティブにする
	public void InactiveFame(){
		this.backSprite.color = new Color (this.backSprite.color.r, this.backSprite.color.g, this.backSprite.color.b, 0);
		this.nameInputBack.color = new Color (this.nameInputBack.color.r, this.nameInputBack.color.g, this.nameInputBack.color.b, 0);
		// Zero x-scale is the closed state that OpenCreditFrame's scale tween starts from.
		this.frameSprite.transform.localScale = new Vector3(0,1,1);

		// 全部のボタンを非アクティブに
		foreach(var btn in this.frameSprite
			.GetComponentsInChildren<UIButton>()){
			btn.isEnabled = false;
		}

		this.gameObject.SetActive(false);	// 一応
	}

	void InitObjs(){
		// Relies on a fixed child order: OK is at index 0, yes at 0, no at 1 and cancel at 0.
		this.okbtn = okBtnParent.Objects[0].GetComponent<UIButton>();
		this.yesbtn = yesNoBtnParent.Objects[0].GetComponent<UIButton>();
		this.nobtn = yesNoBtnParent.Objects[1].GetComponent<UIButton>();
		this.cancelbtn = cancelBtnParent.Objects[0].GetComponent<UIButton>();

		// The saved name is loaded only after the opening has been completed.
		if(SuperManager.Instance.saveMng.LoadDoneOpening() == true) {
			// 保存されてた名前
			animalName = SuperManager.Instance.saveMng.LoadAnimalName();
		}
	}	

	// 名前入力用のウインドウ部分
	public void OpenNameWindow(){
		// 名前入力UIを出すと同時にほかのボタンを非アクティブに
		foreach(var btn in this.frameSprite
			.GetComponentsInChildren<UIButton>()){
			btn.isEnabled = false;
		}
		
		// クレジット内のUIオブジェクトと色を初期化させる
		// 3Dの背景覆う用の黒背景をお皿状態で表示
		TweenAlpha.Begin(this.nameInputBack.gameObject, 0.2f, 0.6f);
		// Looks up the buttons each time the window opens, before any handler uses them.
		InitObjs();

		//Sleque内にフェード状態でシステムテキストを起動させる
		var seq = DOTween.Sequence();
		// The text back is activated, then scaled up over 0.4 s, and only then does the prompt
		// start.
		seq.AppendCallback(() => {
			// バックのシステムテキストを起動させる
			systemTextBack.Active();
		}).Append(systemTextBack.transform.DOScale(new Vector3(1,1,1), 0.4f));
		seq.AppendCallback(() => {
			InputAnimalName();
		});
	}

	void InputAnimalName() {
		// このスクリプト内のすべてのInputOBJをDisappearさせていく
		this.InpuObjAllDisappear();
		// 入力を促すテキストを流し込むたら”入力ボタンオブジェクトを表示”
		SetSystemText(basicTextList.T54);
		// The input area and cancel button appear only after the prompt has finished typing.
		SetWriteFinishDelegate(() => {
			nameInputAreaParent.AppearObjs();
			cancelBtnParent.AppearObjs();	// キャンセルボタンも出すように

			// EventDelegate.Set replaces earlier handlers, so cancel does nothing but close the
			// window.
			EventDelegate.Set(this.cancelbtn.onClick, CloseNameWindow);
		});
	}

	// 決定ボタンが押された時の反応
	public void SubmitName(){
		// Valid only inside a UIInput submit callback, where UIInput.current is the field being
		// submitted.
		nameInputLbl.text = UIInput.current.value;	// uiInput

		string newName = UIInput.current.value;
		Debug.Log (UIInput.current.value);

		// An invalid name shows an error text and retypes it. The input area stays open for
		// another try.
		if(GetComponent<InputStringCheckClass>().CheckInputStr(newName) == false){
			systemTextLbl.text = basicTextList.T3;	// ここじゃなくても出力するスクリプトの名前違ってもOK
			// タイプライター呼び出し&非表示化
			systemTypeWriter.ResetToBeginning ();
		} else {
			nameInputAreaParent.DisappearObj ();

			// 「正しい入力です。」＋「これでよろしいですか？」を出力して
			systemTextLbl.text = ReplaceString (basicTextList.T55);
			this.animalName = UIInput.current.value;

			// タイプライター呼び出し&非表示化
			systemTypeWriter.ResetToBeginning ();
			// The yes and no buttons appear only after the confirmation has typed out.
			EventDelegate.Set (systemTypeWriter.onFinished, () => {
				// 「はい」と「いいえ」の選択肢を出力しよう
				yesNoBtnParent.AppearObjs ();

				// 「はい」＝「セーブしてクレジットに戻る」処理
				EventDelegate.Set (this.yesbtn.onClick, () => {
					// すべてのInputBTOBJをDisappear
					InpuObjAllDisappear ();

					// 動物の新しい名前をSaveしたら
					SuperManager.Instance.GetComponent<SaveManager> ().SaveAnimalName (this.animalName);
					
					// The name is saved first, then shown on the credits label.
					this.currentNameLbl.text = this.animalName;
					Debug.Log ("Saved name=" + this.animalName);

					// 終了処理
					CloseNameWindow ();

				});

				//「いいえ」＝「入力ウインドウ再出力」処理
				EventDelegate.Set (this.nobtn.onClick, () => {
					// "No" hides the inputs, waits 0.2 s and starts the prompt again.
					var seq = DOTween.Sequence ();
					seq.AppendCallback (() => {
						InpuObjAllDisappear ();
					})
						.AppendInterval (0.2f)
						.AppendCallback (() => {
							InputAnimalName ();
						});
				});
			});
		}
	}

	string ReplaceString(string text){
		return text.Replace ("[CurrentValue]", UIInput.current.value);
	}


	// 名前を変えるウインドウを閉じる
	void CloseNameWindow(){
		// システムテキストを初期化
		systemTextLbl.text = string.Empty;

		// すべてのオブジェクトをInputしてるオブジェクトをDisAppearさせる
		InpuObjAllDisappear ();

		// 少し経ったらバックのシステムテキストを消す
		var seq = DOTween.Sequence();
		seq.AppendInterval (0.2f)
			.AppendCallback (() => {
				// The text back starts to disappear 0.2 s after the window begins to close.
				systemTextBack.DisAppear(0.4f, null);
			});

		// 動物の名前をここでセットする
		this.nameInputLbl.text = SuperManager.Instance.saveMng.LoadAnimalName();


		// 名前入力中の背景を透明に戻す
		TweenAlpha.Begin(this.nameInputBack.gameObject, 0.2f, 0);

		// クレジット内の他のボタンをアクティブに戻す
		foreach(var btn in this.frameSprite
			.GetComponentsInChildren<UIButton>()){
			// Turns back on the frame buttons that OpenNameWindow turned off.
			btn.isEnabled = true;
		}


	}

	// すべてのInputObjを非表示にしていくメソッド
	public void InpuObjAllDisappear(){
		this.okBtnParent.DisappearObj();
		this.yesNoBtnParent.DisappearObj();
		this.nameInputAreaParent.DisappearObj ();
		this.cancelBtnParent.DisappearObj();

		// Removes any pending typewriter handler, so a stale step cannot run after the inputs are
		// hidden.
		systemTypeWriter.onFinished.Clear();
	}

	// テキストを与えてトータルの動作を起こしていくメソッド
	void SetSystemText(string text){
		// (「動物の名前を入力してくだされ。」)
		systemTextBack.Active();	// 念のためシステムテキストのUIをもう一度当たり判定をONに
		systemTextLbl.text = text;	// セット
		systemTypeWriter.enabled = true;	// 非アクティブにしていないのを起動させて
		systemTypeWriter.ResetToBeginning ();	// システムテキスト必要分起動
		// This clear runs on every call, so SetWriteFinishDelegate has to come after SetSystemText
		// or its handler is lost.
		systemTypeWriter.onFinished.Clear ();	// 設定されてるメソッドがあるかもだから、初期化1回して


	}

	// onFinishedの中身にActionを入れそうナ
	void SetWriteFinishDelegate(System.Action action){
		// Set replaces whatever handler was there before.
		EventDelegate.Set(systemTypeWriter.onFinished, () => {
			action.Invoke ();	// テキスト終了後に表示させるかどうか
		});
	}

	public void VolumeUp_Bgm(){
		// The label must hold an integer. The value is capped at 3, so "3" plus 1 is saved as 3
		// again.
		int volume = int.Parse (this.bgmLbl.text) + 1;
		if (volume > 3) {
			volume = 3;
		}

		this.bgmLbl.text = volume.ToString ();
		SuperManager.Instance.saveMng.SaveChangeBGM (volume);
	}

	public void VolumeDown_Bgm(){
		int volume = int.Parse (this.bgmLbl.text) - 1;
		// The value stops at 0, so "0" minus 1 is saved as 0.
		if (volume < 0) {
			volume = 0;
		}

		this.bgmLbl.text = volume.ToString ();
		SuperManager.Instance.saveMng.SaveChangeBGM (volume);
	}

	public void VolumeUp_BSe(){
		int volume = int.Parse (this.seLbl.text) + 1;
		// The SE range is 0 to 3, the same as BGM.
		if (volume > 3) {
			volume = 3;
		}


		this.seLbl.text = volume.ToString ();
		SuperManager.Instance.saveMng.SaveChangeSE (volume);
	}

	public void VolumeDown_Se(){
		int volume = int.Parse (this.seLbl.text) - 1;
		if (volume < 0) {
			volume = 0;
		}

		this.seLbl.text = volume.ToString ();
		SuperManager.Instance.saveMng.SaveChangeSE (volume);
	}

	public void ToggleAnimation(){

		// Valid only inside the toggle's own callback, where UIToggle.current is set.
		SuperManager.Instance.saveMng.SaveBackeAnimation (UIToggle.current.value);

		Debug.LogWarning ("SaveAnimationOnOff=" + UIToggle.current.value);
	}

	// Update is called once per frame
	void Update () {
	
	}

}
