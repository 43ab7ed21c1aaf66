/*
 * Sets up one collection icon at Start. The icon begins locked: its button and collider are off
 * and it shows the inactive tint. It picks the name and description rows for the current language
 * and reads saved data keyed by the first three characters of its object name. If the silhouette
 * is unlocked, or the scene's debug_AllAppear flag is on, the icon turns fully visible and
 * clickable and shows its name. Its click handler then opens the detail window and sets the
 * present or friendship display. The description label is always looked up and filled, whether the
 * icon is unlocked or not.
 */
using UnityEngine;

using Es2Excel;
using Welridor;
using System.Linq;

//GameObjectにこのスクリプトがあったら
//BoxColliderとUIButtonを自動的につけるように指定
//(なおメニューから呼び出すと自動でつく)

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIButton))]

// アイコンがクリックされて、ディテールをひらけるアイコンに付けるスクリプト
// nickNameはコードで流し込む名前
public class CollecSprite : MonoBehaviour {

	ColleSceneManager collecMng;

	public bool activeSilhouette = false;
	public string nickName;	// シルエット判定の際に呼び出される動物の名前
	[HideInInspector]
	public UILabel nameLbl;	// 動物の名前表示用のラベル

	[SerializeField]
	UILabel nameLbl_jp; // 動物の名前表示用のラベル
	[SerializeField]
	UILabel nameLbl_en;	// 動物の名前表示用のラベル（英語）

	[HideInInspector]
	public UILabel ditailTextLbl;	// 一文章分の場合
	[HideInInspector]
	public UISprite presentMiniSprite;
	public UISprite textParent;

	public bool isUse;	// シルエットになっているとかの判定

	// Use this for initialization
	void Start () {
		// The ColleSceneManager singleton must already exist here. Every later step reads from it.
		this.collecMng = SingletonMonoBehaviour<ColleSceneManager>.Instance;

		// タップできないように
		GetComponent<UIButton>().isEnabled = false;
		GetComponent<Collider>().enabled = false;
		GetComponent<UISprite>().color = collecMng.inactivSpriteColor;
		isUse = false;


		// もし、動物画像スプライトが白黒でシルエット状態なら	
		// シルエット状態とアクティブ状態のスプライトを分けるなら

		// 現在使われているテキストの配列（日本match英語）を選択させる
		ItemTextObj.Param nickNameList;	// これが読み込むべき動物の名前テキスト
		ItemTextObj.Param ditailTextList;	// これが読み込むべき動物説明文のテキスト

		// Sheet 1 holds Japanese names and descriptions in rows 0 and 2, and English ones in rows
		// 1 and 3. Only the label for the chosen language stays active.
		if(SuperManager.Instance.languageEnum == SuperManager.Language.Japanese) {
			nickNameList = collecMng.itemTextObj.sheets[1].list[0];
			ditailTextList = collecMng.itemTextObj.sheets[1].list[2];
			this.nameLbl = this.nameLbl_jp;
			this.nameLbl_en.gameObject.SetActive(false);
		} else {
			nickNameList = collecMng.itemTextObj.sheets[1].list[1];
			ditailTextList = collecMng.itemTextObj.sheets[1].list[3];
			this.nameLbl = this.nameLbl_en;
			this.nameLbl_jp.gameObject.SetActive(false);
		}

		// nameLblを「？？？」に初期化していく
		this.nameLbl.text = "???";

		// この動物の番号と合致するDetailDataのオブジェクトを探す
		string myNum = this.gameObject.name.Substring(0,3);

		// 動物のシルエット出現判定用
		bool activateSilhouette =
			SuperManager.Instance.saveMng.LoadOpenSilhouette(myNum);

		
		// プレゼント画像の出現判定用
		bool doneOpenPersent =
			SuperManager.Instance.saveMng.LoadAnimalDetailData(myNum).isOpenPresent;

		// Debug mode treats every present as opened. The silhouette check below also passes in
		// debug mode.
		if(this.collecMng.debug_AllAppear) {
			doneOpenPersent = true;
		}

		// 「DetailDataを探す」…がFalseかデバッグ状態じゃなければ。すなわちセーブデータが「ある」場合
		if( activateSilhouette == true || this.collecMng.debug_AllAppear){

			// Full white removes the inactive tint that was set above.
			GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
			// シルエットだとbool=falesメソッドで吐き出しされる
			// 例：この動物のモデルのスプライトや顔の判定
			this.activeSilhouette = true;
			
			GetComponent<UIButton>().isEnabled = true;
			GetComponent<Collider>().enabled = true;

			this.isUse = true;

			// 動物の名前もセットするように
			nameLbl.text = SuperManager.Instance.AnimalExcelText(nickNameList,myNum);

			// ボタンの処理追加
			EventDelegate.Set(GetComponent<UIButton>().onClick, () => { 
				// The handler captures myNum, the text rows and the present flag as they were read
				// at Start. A click therefore shows the state from when the scene loaded.
				collecMng.OpenDetail();
				collecMng.uiMng_clc.nameLbl_Detail.text = SuperManager.Instance.AnimalExcelText(nickNameList, myNum);

				// Chooses between the mini present and the friendship gauge for this animal.
				SetPresentFriendly(doneOpenPersent, myNum);
			});

		}

		// 対象言語の自分の動物名を取って来てセットさせる
		// もし日本語だった時の動物名
		string lblNameHeader = (SuperManager.Instance.languageEnum == SuperManager.Language.Japanese) ? myNum :
																										myNum + "_en";
		// もし日本語だった時は3文字英語は6文字切り取る
		int substrintNum = (SuperManager.Instance.languageEnum == SuperManager.Language.Japanese) ? 3 : 6;
		
		// Finds the first child label whose name begins with the header. In Japanese it compares 3
		// characters with "012"; in English it compares 6 characters with "012_en". First throws
		// if no label matches, and Substring throws on names shorter than the length compared.
		this.ditailTextLbl = this.textParent
			.GetComponentsInChildren<UILabel>(true)
			.First(
				lbl => lbl.gameObject.name.Substring(0,substrintNum) == lblNameHeader
			);
				
		// 動物のDatailを設定しやすくする
		this.ditailTextLbl.text = SuperManager.Instance.AnimalExcelText(ditailTextList, myNum);
	}

	void TextSetting(){

	}

	/// <summary>
	/// When the present is open, the gauge is hidden and the mini present sprite is shown. When it
	/// is not, the gauge shows the saved friendlyAmount and the present is hidden.
	/// </summary>
	void SetPresentFriendly(bool openPresent, string animulNum){
		// プレゼントを開放していた時の
		// ミニプレゼント&仲良しゲージの表示状態を
		// セット状態にしていく
		if(openPresent){
			// フレンドリーサークルを
			collecMng.presentMng.friendlycircle.gameObject.SetActive(false);

			collecMng.presentMng.ActiveMiniSprite(animulNum, openPresent);

		} else {
			// もしプレゼントを未開放だった時
			// ゲージを表示
			collecMng.presentMng.friendlycircle.gameObject.SetActive(true);

			collecMng.presentMng.friendlycircle.SetValue(
				SuperManager.Instance.saveMng.LoadAnimalDetailData(animulNum).friendlyAmount
			);

			collecMng.presentMng.InactivePresent();
		}

	}

	// Update is called once per frame
	void Update () {

	}
}
