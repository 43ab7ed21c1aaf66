/*
 * Controls the collection scene as a singleton. Awake removes any duplicate component, and Start
 * registers the scene with SuperManager and records an analytics view. Icon clicks open a detail
 * window through the animal and UI managers. There are two exits: each one disables the buttons,
 * saves the current page, clears the icons and plays its transition. The two exits share one flag,
 * so once either has started, both ignore later calls. The matching Load methods switch scenes
 * after a short DOTween delay.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using DG.Tweening;
using Es2Excel;

// コレクションシーン全般の処理を行うスクリプト
public class ColleSceneManager : SingletonMonoBehaviour<ColleSceneManager> {

	public bool debug_AllAppear;
	public bool debug_AllCompleteTest;
	// 全動物のリスト (のstring)
	public List<string> allAnimalNumStrList = new List<string>();

	public Color inactivSpriteColor;	// 非アクティブ状態の全体のスプライトの色

	public AnimalManager_Clc animalMng;
	public PresentMng_Collec presentMng;

	public UIManager_Collec uiMng_clc;
	public EMTransition toFieldTransition;
	public EMTransition toLastTransition;

	public ItemTextObj itemTextObj;	// シーンで変化していくテキスト用のオブジェクト

	// アスタアイコン管理用
	public MirilioIconManager mirilioIconMng;

	// EditorでチェックされてるSuperManagerのbool
	public bool isJapanese;

	// Use this for initialization
	void Awake () {
		// Only the instance that SingletonMonoBehaviour reports survives. A second copy destroys
		// its own component, not its GameObject.
		if(this != SingletonMonoBehaviour<ColleSceneManager>.Instance){
			Destroy(this);
			return;
		}
	}

	void Start(){
		SuperManager supeMng = SuperManager.Instance;

		// 現在のシーンをSuperManagerに認識をさせます
		supeMng.currentScene = SuperManager.SceneNum.CollectionScene;
		
		// Analyticsの設定
		supeMng.googlAnalysObj.analytics.TrackAppview("Collection");
	}

	// 全動物Num伝書（string）をリストに格納する
	public List<string> AllAnimalNumberList(){
		// Includes inactive children, so hidden animals are counted too. Each object name must be
		// at least three characters long, or Substring throws.
		SSController_Collec[] animalSSs = animalMng
			.GetComponentsInChildren<SSController_Collec>(true);
		// Keeps each name's three-character number prefix, so "012_x" becomes "012".
		List<string> animalNumStrList = animalSSs
			.Select(item => item.name.Substring(0,3)).ToList();
		
		return animalNumStrList;
	}

	// Update is called once per frame
	void Update () {

	}

	// もし、スプライトがActiveだった時に動物をクリックすると
	public void OpenDetail(){
		// Valid only inside an NGUI button callback, where UIButton.current is the button that was
		// pressed. That button must carry a CollecSprite.
		CollecSprite collecSpr = UIButton.current.gameObject.GetComponent<CollecSprite>();
		Debug.Log("PushedAnimalNum=" + collecSpr.name);

		// 現在どの動物が押されているかを
		// 確認しながらSSを表示させていく
		animalMng.ActiveAnimalSS_Detail(collecSpr);

		// Detail用のウインドウを表示させる
		uiMng_clc.OpenWindow();
	}


	/// <summary>
	/// DetailのUIを閉じる
	/// </summary>
	public void CloseDetail(){
		uiMng_clc.CloseWindow ();
	}

	// インスタグラムのリンクをスプライト経由で開く
	public void OpenInstagram(){
		// The analytics event is skipped when no analytics object is set, but the link below still
		// opens.
		if(SuperManager.Instance.googlAnalysObj != null) {
			// インスタリンクログイベント
			SuperManager.Instance.googlAnalysObj.analytics.TrackEvent(
				"User",	//eventCategory:カテゴリ(必須)
				"OpenURL",//eventAction	:アクション名(必須)
				"GoToInstagram",//eventLabel	:付帯情報	(任意)
				1			//eventValue	:数値		(任意)
			);
		}

		// Opens a profile in the Instagram app through its custom URL scheme.
		Application.OpenURL("instagram://user?username=melvabex");

			
	}

	/// <summary>
	/// フィールドシーンに戻るボタンで呼び出す。
	/// 推移用アニメーションを再生する
	/// </summary>
	public void CloseScene_toField(){
		// The guard lets the exit run only once, even if the button is tapped again during the
		// transition.
		if(!this.closeing) {
			// 呼び出されたらすぐにUIを非アクティブにして
			// 遷移アニメーション再生
			uiMng_clc.InactiveBtns();
			closeing = true;

			// Stores the page that is showing, before the scene is left.
			uiMng_clc.GetComponent<PageCircleArrowCtr>().SaveCurrentPageNum();


			// アスタアイコンのクリアさせる
			mirilioIconMng.MirilioIconClear();

			toFieldTransition.Play();
		}
	}

	/// <summary>
	/// フィールドシーンに戻るボタンで遷移させるメソッド
	/// </summary>
	public void LoadFieldScene(){
		// 不具合対策で、少し間をおいてから呼び出す
		Sequence Seq = DOTween.Sequence ()
			.AppendInterval (0.05f)
			.AppendCallback (() => {	// 最後に遷移
				// The load runs from a DOTween callback 0.05 s after this method is called, not at
				// once.
				Application.LoadLevel ("FieldScene");
			}
		);
	}

	/// <summary>
	/// Set by both CloseScene_toField and CloseScene_toLast. Once it is true, neither method can
	/// start another transition.
	/// </summary>
	bool closeing = false;	// 閉じるボタンを制御する用

	/// <summary>
	/// シーン終了ボタンを押した時に呼ぶ
	/// </summary>
	public void CloseScene_toLast(){
		if(!this.closeing) {
			// 呼び出されたらすぐにUIを非アクティブにして
			// 遷移アニメーション再生

			uiMng_clc.InactiveBtns();
			closeing = true;
			// カレントページを記憶
			uiMng_clc.GetComponent<PageCircleArrowCtr>().SaveCurrentPageNum();


			// アスタアイコンのクリアさせる
			mirilioIconMng.MirilioIconClear();

			// Plays the other exit transition. The setup above is the same as in
			// CloseScene_toField.
			toLastTransition.Play();	// 最後のシーンへ
		}
	}

	/// <summary>
	/// シーンの終了遷移
	/// </summary>
	public void LoadLastScene(){
		// 不具合対策で、少し間をおいてから呼び出す
		Sequence Seq = DOTween.Sequence ()
			.AppendInterval (0.05f)
			.AppendCallback (()=> {
				// Loaded after the same 0.05 s delay as the field scene.
				Application.LoadLevel("LastScene");
			}
		);
	}


	public void GotoReview (){
        // Opens the store URL that matches SuperManager's platform flag.
        if (SuperManager.Instance.isAndroid == true){
            Application.OpenURL(SuperManager.Instance.androidURL);
        } else {
            Application.OpenURL (SuperManager.Instance.iOSURL);
        }
	}

}
/*
シーン遷移点メモ
 * CloseScene_toField()
 * LoadFieldScene()
 * 
 */
