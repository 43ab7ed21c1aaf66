/*
 * Controls one animal character in the field scene. It picks targets from the shared
 * FieldPositionCache, chains DOTween sequences under one shared id so they can be killed, paused
 * or resumed together, and switches SpriteStudio animations to match each move.
 * AnimalManager.currentAnimalState is shared with the rest of the scene and decides which branch
 * every public entry point takes: fetching and placing items, sleeping or dancing, wandering far
 * away, getting angry, chasing the finger or growing. Most routes end in SerchItemOutScreen or
 * AnimalManager.ChangeAnimalAction, so the behaviour keeps cycling. Update drives finger chasing
 * and the touch, anger, reaction and sleep timers. Start caches the managers, the held-item copy
 * and the save data, so it has to run before any other entry point is used.
 */
using UnityEngine;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using HedgehogTeam.EasyTouch;
using Library_SpriteStudio;
using System.Linq;
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameObjectExtention;

/// <summary>
/// Works as a state machine whose state lives mostly in AnimalManager; the fields here hold
/// per-animal tuning, timers and flags that coordinate tween callbacks with touch input.
/// </summary>
public class SSControllerScript : MonoBehaviour
{
	// enum
	#region //enum
	private enum FlipX
	{
		/// <summary>
		/// Facing is stored only in the sign of localScale.x: Right means negative x scale and Left
		/// means positive, as ForceFlip and FlipWithEndPos apply it.
		/// </summary>
		Right,
		Left
	}
	/// <summary>
	/// Tells InScreenPosList and InScreenPosList_Far in which order to return the right, centre and
	/// left lane points.
	/// </summary>
	private enum MoveDirection
	{
		RtoL,
		LtoR
	}
	/// <summary>
	/// Records which tap-count band was last rolled; CancelAngry shows the movie ad button only
	/// when the band is not Little, and a saved tap count above 10 forces Normal.
	/// </summary>
	public enum RetunTapTimesEnum
	{
		Little,
		Normal,
		Many,
	}
	/// <summary>
	/// These integer values are cast and passed straight to SS_PartsRoot.AnimationPlay and compared
	/// with AnimationNo, so each value must be the index of the matching animation in the
	/// SpriteStudio data.
	/// </summary>
	public enum SS_AnimState
	{
		Idle = 0,
		Walk = 1,
		Sleep_Sleep = 2,
		ReAction = 3,
		ReAction2 = 4,
		Sleep_Dance = 5,
		Angry = 6,
		Angry_Walk = 7,
		Sleep_Dance_Xmas = 8,
		ReAction3 = 9,
    }
    #endregion

    // 参照パーツ
    [HideInInspector]
    public Script_SpriteStudio_PartsRoot SS_PartsRoot;

    /// <summary>
    /// Start duplicates this object into hasItemPrefab, and every later show, hide or reparent acts
    /// on that copy.
    /// </summary>
    [SerializeField]
    HasItemScript hasItemScript;//子オブジェクトから参照する用

    // 内部処理パーツ
    [HideInInspector]
	public HasItemScript hasItemPrefab;
    /// <summary>
    /// Set in Start from the first three characters of the GameObject name; it is the key for
    /// detail save data, nickname and present-name text, and for finding the present UISprite.
    /// </summary>
    public string number;
    public string nickName;

    //プレゼントぽぽん用
    public GameObject presentParent;
    /// <summary>
    /// Found in Start as the child of presentParent whose name starts with number, then shrunk to
    /// zero scale.
    /// </summary>
    public UISprite presentUiSp;
    public string presentName;

    //世代
    public FieldSceneManager.GrowthGeneEnum generation;

    //種別を保存
    public  Q_Manager.Chara animalChara;

    //環境を保存
    public BackEnvironmentManager.EnvironmentEnum environment;

    //アニマルアイテム動作----
    [HeaderAttribute("アイテムを０位置にしてアニマルが持った状態のときのポジ")]
    [SerializeField]
	public Vector3 itemPosOffset;
	public Vector3 defaultItemPosOffset;

    /// <summary>
    /// Local position given to hasItemPrefab and to the present clone once each is parented under
    /// the head part.
    /// </summary>
    [HeaderAttribute("HasItemを配置するパーツの子にした時のローカルポジ")]
    [SerializeField]
    public Vector3 hasItemLocalPos;

    //追うオブジェクトに対するオフセット----
    [HeaderAttribute("プレイヤーの指を追跡する位置")]
    [SerializeField]
    public Vector3 fingerChaseOffset;

    //animalScale周り-------
    private SpriteRenderer shadow;
    public bool needShadow = false;
    /// <summary>
    /// Base uniform scale; the far-away scale is defaultScale * farScale, and the sign of x carries
    /// the facing.
    /// </summary>
    public float defaultScale;
    /// <summary>
    /// Playback rate for the looping Walk; ChangeAnimalSSAnim restarts an animation whose current
    /// rate differs from this value.
    /// </summary>
    public float defaultRateTime = 1.2f;
    /// <summary>
    /// When false, FlipWithEndPos, ChangeItemOffset and the tweened branch of ForceFlip do nothing,
    /// and SerchItemOutScreen chooses from every exit point instead of one on the side the animal
    /// faces.
    /// </summary>
    public bool mustFlip = false;
    public bool isXFlip = false;
    /// <summary>
    /// When true, Idle requests to ChangeAnimalSSAnim become Walk unless forceIdle is passed.
    /// </summary>
    public bool isSameWalkAndIdle = false;

    //動作時間周り
    public float defaultSpeed;
    /// <summary>
    /// Shared id for most movement sequences. Flip sequences, ReturnFromFar sequences, delayed
    /// scale resets and drop sequences are not tagged with it, so killing or pausing by this id
    /// leaves them running.
    /// </summary>
    private string animalSStweenId = "animaltw";

    //動物の心情と統計----
    public AnimalDetailSaveData detailSaveData;


    /// <summary>
    /// Range 0.05 to 1; larger means presents come more easily, as the header says.
    /// </summary>
    [HeaderAttribute("プレゼントくれやすさ大きいほどくれやすい")]
    [Range(0.05f, 1f)]
    [SerializeField]
    public float presentGetEasy;

    [HeaderAttribute("なかよし度のたまりやすさ")]
    [SerializeField]
    [Range(0.05f, 2f)]
    public float friendPtGetEasy;

    //驚きマークを取得
    [HideInInspector]
	public SpriteRenderer surpriseSprite;

	/// <summary>
	/// Faded in and out by AppearRedSurprise when the animal is called back from far away; Start
	/// makes it transparent.
	/// </summary>
	public SpriteRenderer redSurpriseSprite;
    /// <summary>
    /// Blush sprites; Start makes them transparent and parents them under the face part so they
    /// follow its motion.
    /// </summary>
    public List<SpriteRenderer> hobeniSprites;

    /// <summary>
    /// Seconds the surprise mark stays fully visible after the jump in the delayed WakeUp branch.
    /// </summary>
    private float surpriseAppearInterval = 0.4f;
	/// <summary>
	/// Taps needed before a sleeping or far-away animal comes back; rolled by
	/// DecideWakeUpFrequency_Sleep or _Faraway and overridable by callers.
	/// </summary>
	public int returnTapNum = 5;
	/// <summary>
	/// Length of a tweened flip, also used as the pause after the sleep-point flip and as the scale
	/// tween time when returning to centre.
	/// </summary>
	private float flipDuration = 0.3f;
	/// <summary>
	/// Multiplier for the far-away look: with defaultScale 1 and farScale 0.12 the far animal is
	/// drawn at 0.12.
	/// </summary>
	public float farScale = 0.12f;
	/// <summary>
	/// Multiplier on every far-lane walk duration: 2 doubles each far walk time and 0.5 halves it.
	/// </summary>
	public float deLaySpeed = 1f;
	//最初まている時間
	public float toFarWait = 3f;
	/// <summary>
	/// Captured in Start; far states double it and ReturnDefaultScale puts it back.
	/// </summary>
	private Vector2 defaultBoxCollider2dSize;
	private FieldSceneManager fieldSceneMng;
	private ItemCache itemCache;

	private AnimalManager animalMng;
	//---
	private List<Vector3> outPoslist;
	/// <summary>
	/// Exit point chosen by SerchItemOutScreen or TakePresent_OutScreen; the move tween reads it
	/// when the sequence is built.
	/// </summary>
	private Vector3 outPos;
	private float distanceToOutPos;
	private List<int> emptynumlist;
	private int putPosNum;
	/// <summary>
	/// Item position plus itemPosOffset, so the held sprite lines up over the item when the animal
	/// arrives.
	/// </summary>
	private Vector3 putPos;
	private float distanceToPutPos;

	/// <summary>
	/// The item currently being carried in; null between carries, and CarryItemSetting sets it back
	/// to null.
	/// </summary>
	public ItemScript nextPutItem;
	/// <summary>
	/// Present clone created by SetPresentAtAnimal and parented to the head; TakePresent_InScreen
	/// starts its touch wait on arrival.
	/// </summary>
	public GameObject presentBoxClone;

	/// <summary>
	/// The child part whose name contains "Melody"; PlayHappyAnimSS hides it and StopHappyAnim
	/// shows it again.
	/// </summary>
	private Library_SpriteStudio.SpriteBase melodyObj;
    //--
    //
    private bool isFlippingTo_R = false;
	private bool isFlippingTo_L = false;
	
	//スリープスタートからの経過時間----
	[SerializeField]
    [HeaderAttribute("スリープ経過時間")]
    private float sleepTime;

    //スリープ開始までの経過時間
    public bool isStartSleepCount;


    //よんだら起きた
    public bool wakeUpIng;

    //スリープから復帰
    [SerializeField]
    [HeaderAttribute("スリープ　ダンスからの回復時間")]
    public float returnDuration;
	/// <summary>
	/// Starts at -1, so the first counted lap brings it to 0; MoveFarAround returns home once it
	/// reaches farAroundNum.
	/// </summary>
	public int doneGoFarAroundTimes = -1;
    /// <summary>
    /// Backs a counter loaded from and saved to SaveManager, so the every-Nth-trip rule in
    /// DecideWakeUpFrequency_Faraway carries across sessions.
    /// </summary>
    [SerializeField]
    private int returnTimes_Away;
    /// <summary>
    /// Band of the last roll; set together with returnTapNum.
    /// </summary>
    public RetunTapTimesEnum retunTapTimesEnum;
    /// <summary>
    /// While true, Update adds elapsed time to AnimalManager.farawayAngry_Progress and calls
    /// CancelAngry once it passes the duration.
    /// </summary>
    private bool isAngryDurationCount = false;

    //何回周るかをランダムにする----
    public int farAroundNum;
    private float animalWakUpOdds = 6f;

    //複数回戻ってくる機能用----
    public bool isReturning;

    //怒りリザベ
    public bool isCanselAngryReserve = false;
    //育った後の動作----
    //上昇位置
    public Vector2 growingPos;
    /// <summary>
    /// Callback stored by MoveToCenter and called by IntoScreen with the travel time; IntoScreen
    /// needs it to be non-null.
    /// </summary>
    private Action<float> moveToCenterCallback;
    //リアクション時
    public bool isReActioning;
    /// <summary>
    /// Lifetime count of reactions, never reset in this class, used to pick ReAction2 on some
    /// counts.
    /// </summary>
    private int reactionTimes;
    /// <summary>
    /// Set when a reaction ends; Update then counts toward chaneReActon_Duration and resets the
    /// streak if no new reaction comes first.
    /// </summary>
    private bool isCountingReActionWhile = false;
    /// <summary>
    /// Opens the sleep tap window; Update accumulates touchIntervalTime while it is set.
    /// </summary>
    private bool isStartTouchInterval = false;
    /// <summary>
    /// Only zeroed when the window expires in Update; ResetChaneTouch stops the count without
    /// zeroing it, so a later window resumes from the remaining time.
    /// </summary>
    private float touchIntervalTime;
    //怒り状態
    public bool isAngryStating;
    /// <summary>
    /// Makes the next completed sleep tap count go angry instead of a normal wake-up;
    /// StartAngry_FarAway clears it.
    /// </summary>
    public bool isForceAngry = false;
	//エンディングポジション----
	public Vector2 endingCenterPos = new Vector2(0, -25);

    //ItemをドロップするON
    public List<ItemScript> nextDropItemList;
    /// <summary>
    /// Landing spot of the item most recently handled in the DropItem loop, taken from its
    /// startPos.
    /// </summary>
    private Vector2 landingPoint;
    /// <summary>
    /// Number of drop batches since the last ResetDropVariable.
    /// </summary>
    [SerializeField]
    [HeaderAttribute("現在の連続ドロップ回数")]
    private int dropTimes;
    /// <summary>
    /// Id on each drop sequence; every dropped item gets its own sequence under this same id.
    /// </summary>
    private string dropItemTween = "dropItemTween";
    /// <summary>
    /// Set when a drop starts and cleared when any item lands or ResetDropVariable runs; DropItem
    /// only writes it to the log.
    /// </summary>
    private bool isItemDroping;
    //-----
   
    private bool notFirstDanceLecture;

    //指を追う----
    public bool isChaseStart = false;
    /// <summary>
    /// Source of tapPoint while chasing; fetched in StartChaseFinger, so Update's chase code relies
    /// on that call having run.
    /// </summary>
    private TouchManager touchMng;
    /// <summary>
    /// Recomputed every chase frame: true while the finger is far enough away for the animal to
    /// keep moving.
    /// </summary>
    private bool isChaseContinue;
    /// <summary>
    /// Last animation Update started during a chase, so AnimationPlay runs only when Idle and Walk
    /// swap rather than every frame.
    /// </summary>
    private SS_AnimState chasingAnimalState;
    /// <summary>
    /// Id of the delay started by StopChaseFingerTimer; StartChaseFinger kills it so a new chase is
    /// not cut short by an old timer.
    /// </summary>
    private string twnID_ChaseFingerTimer = "ChaseFingerTimer";
    private float ifStopCount;
    private float checkTime;
    /// <summary>
    /// Divisor on ending walk durations; Walk_Ending sets it to 5 when isEndingDebug is on.
    /// </summary>
    private int debugAnimalSpeed = 1;

    /// <summary>
    /// Awake runs before any Start, so SS_PartsRoot is already set when other objects call into
    /// this script from their own Start.
    /// </summary>
    private void Awake()
    {
        SS_PartsRoot = GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
    }
	// Use this for initialization
	void Start ()
	{
		// Caches the scene managers; SerchItemOutScreen and other methods refresh fieldSceneMng
		// and animalMng from the singleton again later.
		fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
		animalMng = fieldSceneMng.animalMng;
        defaultBoxCollider2dSize = GetComponent<BoxCollider2D>().size;
        ReturnDefaultScale();
        // Substring(0, 3) throws ArgumentOutOfRangeException for names shorter than three
        // characters.
        number = gameObject.name.Substring(0, 3);

        itemCache = fieldSceneMng.itemCache;
      	defaultItemPosOffset = itemPosOffset;
               
        // Every child renderer tagged "surprise" is made transparent; if several exist, the last
        // one found becomes surpriseSprite.
        foreach (SpriteRenderer sp in GetComponentsInChildren<SpriteRenderer>())
		{	
			if (sp.tag == "surprise")
			{
				surpriseSprite = sp;
				sp.color = new Color(1f, 1f, 1f, 0f);
			}
        }
        // The copy, not the serialized original, is what later methods show, hide and move; it is
        // hidden and parented to the head below.
        hasItemPrefab = hasItemScript.gameObject.Duplicate().GetComponent<HasItemScript>();

        // アイテム持ち用画像の表示位置設定
        SpriteBase[] sp_bassList = GetComponentsInChildren<SpriteBase>();
        // First throws InvalidOperationException when no child part name contains "head" or
        // "face", so the rig must have both.
        SpriteBase headTran = sp_bassList.First(obj => obj.gameObject.name.Contains("head"));        
        SpriteBase faceTran = sp_bassList.First(obj => obj.gameObject.name.Contains("face"));        
        // Blush sprites start invisible and move under the face part; AppearHobeni later fades
        // them in and out.
        foreach (SpriteRenderer sp in hobeniSprites)
        {
            sp.color = new Color(1f, 1f, 1f, 0f);
            sp.transform.parent = faceTran.transform;
        }
        redSurpriseSprite.color = new Color(1f, 1f, 1f, 0f);
        hasItemPrefab.SetInactive();
		hasItemPrefab.transform.parent = headTran.transform;
        // Dividing by defaultScale cancels the animal's own scale so the product stays 0.39:
        // defaultScale 0.5 gives 0.78 local, and 0.5 * 0.78 = 0.39.
        hasItemPrefab.transform.localScale = new Vector3(0.39f / defaultScale, 0.39f / defaultScale, 1f);
        // This one number uses a fixed 0.78 local scale instead of the compensated value.
        if(number == "6_0")
        {
            hasItemPrefab.transform.localScale = new Vector3(0.78f, 0.78f, 1f);
        }
        hasItemPrefab.gameObject.transform.localPosition = hasItemLocalPos;

        //Anmail初期化
        animalMng.currentAnimalState = AnimalManager.AnimalState.Stop_NoItem;
        SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;
        // Per-animal detail data is loaded under number, so number must be set first, as it is
        // above.
        detailSaveData = saveMng.LoadAnimalDetailData(number);

        //ぷれぜんと周り----
        presentUiSp = presentParent.GetComponentsInChildren<UISprite>().First(sp => sp.name.Substring(0, 3) == number);
        presentUiSp.transform.localScale = new Vector3(0f, 0f, 1f);

		//社会ゲージ周り----
		returnTimes_Away = saveMng.LoadReturnTimes();

        //名前ぽぽん用
        SuperManager sMng = SingletonMonoBehaviour<SuperManager>.Instance;
        // nickName is sent with analytics events and shown on the ending label; presentName is
        // read by other code.
        nickName = sMng.AnimalExcelText(animalMng.GetNickNameList(), number);
        presentName = sMng.AnimalExcelText(animalMng.GetPresentNameList(), number);
    }

    //タイマー 指定のTweenをキル。
    public void KillThisAnimalTween()
	{	
		// Kills every tween targeting this transform, then everything tagged with the shared id.
		transform.DOKill();
        DOTween.Kill(animalSStweenId);
		// A right flip means negative x: far states use -defaultScale * farScale, other states
		// -defaultScale; y keeps its current value.
		if (isFlippingTo_R) 
		{
			if (SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway ||
				fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry) 
			{
				transform.localScale = new Vector3(-defaultScale * farScale, transform.localScale.y, 1);
			}

			
			else
			{
				transform.localScale = new Vector3(-defaultScale, transform.localScale.y, 1);
			}
			isFlippingTo_R = false; 
		
		}
		if (isFlippingTo_L) 
		{
			if (SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway ||
			    fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry) 
			{
				transform.localScale = new Vector3(defaultScale * farScale, transform.localScale.y, 1);
			}
			else
			{
				transform.localScale = new Vector3(defaultScale, transform.localScale.y, 1);
			}

			isFlippingTo_L = false; 
		}
    }

    /// <summary>
    /// Paired with ResumeThisAnimalTween around reactions and anger, which freeze the current
    /// movement instead of killing it.
    /// </summary>
    void PauseThisAnimalTween()
	{	
		transform.DOPause();
		DOTween.Pause(animalSStweenId);
	}

	/// <summary>
	/// Main entry for sending the animal to fetch: it picks a branch by state, so far-away animals
	/// return, sleeping or dancing ones wake up, and others go off screen.
	/// </summary>
	public void StartSerchItemOutScreen(bool isWait = false, bool forceRemoveHasItem = false)
	{	
		// Dropping the held item and forcing Move_NoItem makes the state checks below skip both
		// the far and sleep branches and the carrying branch.
		if (forceRemoveHasItem) 
		{
            hasItemPrefab.SetInactive();
            animalMng.currentAnimalState = AnimalManager.AnimalState.Move_NoItem;
		}
		//遠景で動作中なら遠景から復帰
		if (animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway || 
		    animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry) 
		{
            // Returning from far away takes the place of the off-screen search; ReturnFromFar ends
            // in SerchItemOutScreen itself.
            fieldSceneMng.uiMng.call_MovieAdBtn.Hide();
            ReturnFromFar();
			return;
		}
		//寝てるor踊ってたら起こす
		if (animalMng.currentAnimalState == AnimalManager.AnimalState.Sleep_NoItem ||
		    animalMng.currentAnimalState == AnimalManager.AnimalState.Dance_NoItem) 
		{
			// During the AdCallQuestion scene state a sleeping or dancing animal is left alone,
			// and the method still returns without searching.
			if (fieldSceneMng.currentSceneState != FieldSceneManager.SceneState.AdCallQuestion) 
			{
				WakeUp();
			}

			return;
		}
        
		// States below Move_NoItem are the carrying states in enum order; the animal finishes its
		// carry before leaving.
		if (animalMng.currentAnimalState < AnimalManager.AnimalState.Move_NoItem) 
		{
			//動物のTWをちょっとだけまってからはじめ為
			if ((DOTween.TweensById (animalSStweenId, true))!= null) 
			{
                // Only the first playing tween with the shared id is used, and OnComplete replaces
                // any completion callback that tween already had.
                DOTween.TweensById(animalSStweenId, true)[0].OnComplete(()=>
                {

					SerchItemOutScreen(isWait);
				});
			}
			else 
			{
				SerchItemOutScreen(isWait);
			} 
		}
		//端で止まっていないやつと==defaltScaleが同じならリセットかからず画面外へ
		else 
		{ 
			// Any scale other than positive default, such as far scale or a mirrored facing, is
			// reset; ReturnDefaultScale keeps the facing sign.
			if (transform.localScale.x != defaultScale) 
			{
				ReturnDefaultScale();
			}
			SerchItemOutScreen(isWait);
		}

		// Tap counts for far or sleep wake-ups restart from zero for the next episode.
		animalMng.animaltouchNum = 0;
        fieldSceneMng.uiMng.call_MovieAdBtn.Hide();
    }
    //画面外へ移動
    void SerchItemOutScreen(bool isWait = false, bool isForceRight = false)
    {
        // Existing movement and its pending callbacks are killed first so an older sequence cannot
        // redirect the animal after this one starts.
        KillThisAnimalTween();
        GetComponent<Collider2D>().enabled = true;
        surpriseSprite.color = new Color(1f, 1f, 1f, 0f);
        ReturnDefaultScale();
        ChangeAnimalSSAnim(SS_AnimState.Walk);
        float waitTime = 0f;


        // With isWait the animal idles for one second before the sequence switches it back to Walk
        // and moves.
        if(isWait)
        {
            waitTime = 1f;
            ChangeAnimalSSAnim(SS_AnimState.Idle);
        }
        fieldSceneMng.uiMng.call_MovieAdBtn.Hide();
        // Clearing wakeUpIng and isReActioning here is what lets WakeUp and PlayReAction act again
        // on the next episode.
        wakeUpIng = false;
        isReActioning = false;

        //取ってくる奴もmoveNoitemを動作とする。
        animalMng.currentAnimalState = AnimalManager.AnimalState.Move_NoItem;
        Debug.Log("SarchItem to OUT");
        fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        FieldPositionCache posCache = fieldSceneMng.fieldPosCache;
        animalMng = fieldSceneMng.animalMng;
        // Refreshes the cached list of all exit points from the position cache.
        outPoslist = fieldSceneMng.fieldPosCache.OutOfScreenPosList_All;
        //左右を考慮
        if (transform.localScale.x < 0)
        {
            // Negative x scale means facing right, so the exit is taken from the right list, and a
            // positive scale takes one from the left list.
            outPos = posCache.OutOfScreenPosList_R[UnityEngine.Random.Range(0, posCache.OutOfScreenPosList_R.Count)];
        }
        else
        {
            outPos = posCache.OutOfScreenPosList_L[UnityEngine.Random.Range(0, posCache.OutOfScreenPosList_L.Count)];
        }
        // Without mustFlip the facing does not matter and any exit point may be used; isForceRight
        // below still overrides this.
        if (!mustFlip)
        {
            outPos = posCache.OutOfScreenPosList_All[UnityEngine.Random.Range(0, posCache.OutOfScreenPosList_All.Count)];
        }

        // Used by the far-return paths, which arrive just off the right edge and leave again to
        // the right.
        if (isForceRight)
        {
            outPos = posCache.OutOfScreenPosList_R[UnityEngine.Random.Range(0, posCache.OutOfScreenPosList_R.Count)];
        }
        
        // Sequence: optional wait, Walk animation, linear move whose time is distance /
        // defaultSpeed, then PutItemInScreen from off screen.
        Sequence moveSeq = DOTween.Sequence().SetId(animalSStweenId);
        moveSeq.AppendInterval(waitTime)
            .AppendCallback(() => 
            {
                Debug.Log("if callback error? here");
                ChangeAnimalSSAnim(SS_AnimState.Walk);
            })
            .Append(transform.DOMove(outPos, DurationWithPoints(transform.position, outPos)).
            SetEase(Ease.Linear))                  
            .AppendCallback(() => 
            {
                Debug.Log("If Dotween Callback Error Here");
                PutItemInScreen();
			});            
    }



	public void PutItemInScreen()
	{
		// The list is read before any state change, so an empty list leaves the animal's state
		// untouched except for the scene state.
		List<ItemScript> emptyItemlist = itemCache.EmptyItemList_Returned();
        // Stops whatever brought the animal here, including the sequence whose callback called
        // this method.
        KillThisAnimalTween();
		//アイテムが持てるアイテムが存在しない場合はキャンセルしてアイテム取得に戻る。
		if (emptyItemlist.Count == 0) 
		{
			// With no free spot, the scene returns to RegularGame and AnimalManager chooses the
			// next action.
			SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState = FieldSceneManager.SceneState.RegularGame;

			animalMng.ChangeAnimalAction();
			return;
		}
		//アイテムが持てるなら動物を持ち込んだ状態に
		animalMng.currentAnimalState = AnimalManager.AnimalState.Move_HasItem;
		ChangeAnimalSSAnim(SS_AnimState.Walk);

		//置き場所
		nextPutItem = emptyItemlist[UnityEngine.Random.Range(0, emptyItemlist.Count)];
		// ChangeItemOffset must run before putPos is computed, because putPos reads the offset it
		// writes.
		Sequence moveSeq = DOTween.Sequence().SetId(animalSStweenId);
		// Mirrors the carry offset for the side the item lies on, when mustFlip is set.
		ChangeItemOffset(nextPutItem.gameObject.transform.position);
		//アイテムを置く位置設定
		putPos = nextPutItem.gameObject.transform.position + itemPosOffset;
		//正面を向く
		FlipWithEndPos(nextPutItem.transform.position + itemPosOffset, false);
		//アイテムのスプライトをセット
		hasItemPrefab.SetCurrentSprite();

		// Sequence: 0.3 s pause, show the held sprite and copy it to the target item, linear walk
		// to putPos, CarryItemSetting, 0.1 s, then back to Move_NoItem and ChangeAnimalAction.
		moveSeq.AppendInterval(0.3f)
			.AppendCallback(() => 
			{
                Debug.Log("If Dotween Callback Error Here");
                //離れていた間にアイテムが置かれていれば持たない
                if (nextPutItem == null) return;
                //持っているように動物にオブジェクトをアクティブにして持たせる
                hasItemPrefab.SetActive();
				nextPutItem.SetSprite(hasItemPrefab.GetComponent<SpriteRenderer>().sprite);
				nextPutItem.isCarrying = true;
			})                                    
			.Append(transform.DOMove(putPos, DurationWithPoints(transform.position, putPos)).
			SetEase(Ease.Linear))
			.AppendCallback(CarryItemSetting)
			.AppendInterval(0.1f)
			.AppendCallback(() => 
			{
                Debug.Log("If Dotween Callback Error Here");
                animalMng.currentAnimalState = AnimalManager.AnimalState.Move_NoItem;
                fieldSceneMng.animalMng.ChangeAnimalAction();	
			});

	}


	/// <summary>
	/// Places the carried item unless the held sprite was hidden on the way, for example by
	/// StartSleep or StartSerchItemOutScreen with forceRemoveHasItem.
	/// </summary>
	private void CarryItemSetting()
	{
		//離れていた間に置かれていれば済み
		if (nextPutItem == null) return;
		//アイテムを持ち帰るか消えていないかを判定。
		if (hasItemPrefab.gameObject.activeSelf)
		{
			// PutItem runs only while the held copy is still active, so a cancelled carry leaves
			// the item unplaced but still clears its carrying flag below.
			itemCache.PutItem(nextPutItem);
		}
		//持っているのオブジェクトを非アクティブ化       
		nextPutItem.isCarrying = false;
		// Clearing the reference makes the pending callbacks in PutItemInScreen return early if
		// they fire after this point.
		nextPutItem = null;
	}
		
	/// <summary>
	/// Tweens the alpha of a white MIX colour overlay on every part: from 0 to 1 fades the overlay
	/// in, and with the default duration of 0 it jumps straight to the end value.
	/// </summary>
	public void ChangeColor_SS_Growth(float from, float to, float duration = 0f)
	{
		DOVirtual.Float(from, to, duration, op => 
		{
            Debug.Log("If Dotween Callback Error Here");
            Color color = new Color(1f, 1f, 1f, op);
			SS_PartsRoot.DataGetColorBlendOverwrite().SetOverall(KindColorOperation.MIX, ref color);
		});
	}

	/// <summary>
	/// Far away applies a fixed grey overlay at alpha 0.35; false releases the overlay so the parts
	/// show their own colours.
	/// </summary>
	public void ChangeColor_SS_FarAway(bool farIsTrue)
	{
		if (farIsTrue) 
		{
			Color col = new Color(0.5f, 0.5f, 0.5f, 0.35f);
			SS_PartsRoot.DataGetColorBlendOverwrite().SetOverall(KindColorOperation.MIX, ref col);
		}


		else 
		{
			ResetDefaultColor();
		} 
	}

	/// <summary>
	/// Releases the overwrite rather than setting white, so no overlay stays on the parts.
	/// </summary>
	public void ResetDefaultColor()
	{
		SS_PartsRoot.DataReleaseColorBlendOverwrite();
	}

	/// <summary>
	/// Tweens the whole rig's opacity from 1 to 0 over duration; nothing in this class sets it back
	/// to 1.
	/// </summary>
	public void FadeOut(float duration)
	{
		DOVirtual.Float(1f, 0, duration, op => 
		{
			SS_PartsRoot.RateOpacity = op;
		});
	}
	//--

	//プレゼントを置きに行く
	public void TakePresent_OutScreen ()
	{
		// Present delivery always leaves through a right exit, turning toward it in the first
		// callback.
		KillThisAnimalTween();
		fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

		ChangeAnimalSSAnim(SS_AnimState.Walk);
		fieldSceneMng.uiMng.call_MovieAdBtn.Hide();
		wakeUpIng = false;

		animalMng.currentAnimalState = AnimalManager.AnimalState.TakePresent;
		Debug.Log("Take Present");
		FieldPositionCache posCache = fieldSceneMng.fieldPosCache;
		animalMng = fieldSceneMng.animalMng;

		outPos = posCache.OutOfScreenPosList_R[UnityEngine.Random.Range(0, posCache.OutOfScreenPosList_R.Count)];

		Sequence moveSeq = DOTween.Sequence().SetId(animalSStweenId);
		moveSeq.AppendCallback(() => 
		{
            Debug.Log("if callback error? here");
            FlipWithEndPos(outPos, true);
			ChangeAnimalSSAnim(SS_AnimState.Walk);
		})
			.Append(transform.DOMove(outPos, DurationWithPoints(transform.position, outPos)).
			SetEase(Ease.Linear))                  
			.AppendCallback(TakePresent_InScreen);

	}
	/// <summary>
	/// Runs off screen: the present is attached to the head, the background is covered, and the
	/// animal walks to growingPos, where the box waits for a touch.
	/// </summary>
	private void TakePresent_InScreen()
	{
		// The present is created and attached before the walk so it is carried on screen.
		SetPresentAtAnimal();

		//GROWINGフレームを出すのでBGを隠してＵＩを出す
		SingletonMonoBehaviour<FieldSceneManager>.Instance
			.backEnvironmentMng.BackCoverFade(true, 2.5f);

		// Scale returns to defaultScale with positive x, so the animal faces left while it walks
		// in.
		transform.DOScale(new Vector3(defaultScale, defaultScale, 1f), flipDuration);
		//ここを20に変えて何とかしたい
		//color操作しなけりゃ角度も変えずここに返ってくるとこまで--------

		Vector2 cachePos = transform.position;
		// The duration is taken from the off-screen position; if growingPos has a z of 0, DOMove
		// still moves in 3D toward it.
		float moveDuration = DurationWithPoints(cachePos, growingPos);
		Sequence cameBackSeq = DOTween.Sequence();
        // Count passed to AnimationPlay is (flip + move) / 2 cut to an int, plus 1: flipDuration
        // 0.3 and a 4.7 s walk give (int)2.5 + 1 = 3.
        SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk, (int)((flipDuration + moveDuration) / 2) + 1, -1, 1f);
        cameBackSeq.AppendCallback(() => 
		{
            Debug.Log("If Error callback here");

            // Registered inside the first callback so the end handler applies to this Walk; when
            // it ends, Idle plays.
            SS_PartsRoot.FunctionPlayEnd = (p_owner) =>
            {
                // モーション再生を行うためのメソッドを呼び出す.
                SS_PartsRoot.AnimationPlay((int)SS_AnimState.Idle);             // No.[0]のモーションを再生.

                return (true);                          // [再生側のも処理をする]という戻り値を返す.
            };
        })
          .Append(transform.DOMove(growingPos, moveDuration))
          .AppendCallback(() => 
          {
              Debug.Log("If Error callback here");
              // The box waits for the player's touch only after the animal has arrived.
              presentBoxClone.GetComponent<PresentBoxScript>().StartWaitTouch();
          });
    }


	/*
	 * 取ってくるアイテムと同じ形で生成
	 * */
	void SetPresentAtAnimal()
	{		
		//取ってくるアイテムと同じ形で生成し同じサイズで配置しなおして初期化
		float scale = animalMng.presentSprite.transform.localScale.x;
		// The clone copies the AnimalManager's present sprite, and its scale is read before
		// cloning so it keeps the same on-screen size.
		presentBoxClone = Instantiate(animalMng.presentSprite.gameObject) as GameObject;

        //Spritestudio系-----
        SpriteBase[] sp_bassList = GetComponentsInChildren<SpriteBase>();
        // The clone is parented to each part whose name contains "head", so with several matches
        // the last one wins.
        foreach (SpriteBase sprite in sp_bassList)
        {
            if (sprite.gameObject.name.Contains("head"))
            {
                presentBoxClone.transform.parent = sprite.transform;
                // Scale is divided by defaultScale, the same compensation used for the held item:
                // a source scale 0.4 with defaultScale 0.5 gives 0.8.
                presentBoxClone.transform.localScale = new Vector3(scale/defaultScale, scale/defaultScale, 1f);
            }
        }

        presentBoxClone.gameObject.transform.localPosition = hasItemLocalPos;

    }
    //ダンス開始
    public void PlayHappyAnimSS(bool removeCallback = true)
	{	
		// Dancing replaces any movement tweens the animal had.
		KillThisAnimalTween();

        // Clearing FunctionPlayEnd stops an earlier end handler, such as a wake-up, from firing
        // when this dance ends.
        if (removeCallback)
        {
            SS_PartsRoot.FunctionPlayEnd = null;
        }

        // Sleep_Dance plays with a count of 999.
        SS_PartsRoot.AnimationPlay((int)SS_AnimState.Sleep_Dance, 999);
        // First throws if the rig has no part named with "Melody"; StopHappyAnim depends on this
        // field having been set here.
        melodyObj = GetComponentsInChildren<SpriteBase>().First(ss => ss.gameObject.name.Contains("Melody"));
        melodyObj.gameObject.SetActive(false);
	}

	//広がる歌----

	public void StopHappyAnim(SS_AnimState nextAnim)
	{
        // Shows the part hidden by PlayHappyAnimSS; melodyObj is null until PlayHappyAnimSS has
        // run once.
        melodyObj.gameObject.SetActive(true);
    }

	//その場をウロウロして移動する前動く直前の部分で使ったりする。
	public void MoveSamallAround()
	{
		// Two idle-then-walk rounds around the current spot; the random pause lengths are rolled
		// once, when the sequence is built.
		Sequence smallSeq = DOTween.Sequence().SetId(animalSStweenId);
		smallSeq.AppendCallback(() => 
		{
            ChangeAnimalSSAnim(SS_AnimState.Idle);
		})
			.AppendInterval(UnityEngine.Random.Range(1.5f, 3f))
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Walk);
			})
			.Append(SmallRandomAroundMove())
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Idle);
			})
			.AppendInterval(UnityEngine.Random.Range(1.5f, 3f))
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Walk);
			})
			.Append(SmallRandomAroundMove())
			.AppendCallback(() => 
			{
                Debug.Log("if callback error? here");
                // FieldSceneManager.LotOfOdd decides between leaving to fetch and another round;
                // each round builds a fresh sequence from the last callback, so the stack does not
                // grow.
                if (fieldSceneMng.LotOfOdd(60)) 
				{
                    SerchItemOutScreen();
				}
				else
				{
					MoveSamallAround();
				}
			});
	}
	//広がる周りランダムに移動  速さを適当にして移動させた方がいいのでDuration調整する
	Tweener SmallRandomAroundMove()
	{
		// Picks a nearby point and returns an unstarted move tween for MoveSamallAround to append.
		FieldPositionCache posCache = SingletonMonoBehaviour<FieldSceneManager>.Instance.fieldPosCache;
		float distance = 100f;
		// Candidates come from the cache around the current position within a radius of 100.
		List<Vector2> posList = posCache.SmallAroundPosList(transform.position, distance);
		Vector2 endPoint = new Vector2();
		// Re-rolls until the point's x differs from the current x, so the animal always moves
		// sideways.
		do
		{
			endPoint = posList[UnityEngine.Random.Range(0, posList.Count)];
		} while (transform.position.x == endPoint.x);
		
		// Time is based on the fixed radius, not the real distance: defaultSpeed 200 gives 100 /
		// 200 * 4 = 2 s for every hop.
		return transform.DOMove(endPoint, distance / defaultSpeed * 4f).SetEase(Ease.InOutQuad);
	}

	//ほべにを出す
	public void AppearHobeni(float duration)
	{
        // Each blush sprite fades in over 1 s, holds for duration, then fades out over 1 s, so the
        // whole effect takes duration + 2 s.
        foreach (SpriteRenderer sp in hobeniSprites)
        {
            Sequence fadeSeq = DOTween.Sequence();
            fadeSeq.Append(sp.DOFade(1f, 1f))
                .AppendInterval(duration)
                .Append(sp.DOFade(0f, 1f));
        }
    }

	//茹でだこ
	public void AppearRedSurprise(float duration)
	{
		// Fades in over 0.1 s, holds for duration, then fades out over 0.4 s.
		Sequence fadeSeq = DOTween.Sequence();
		fadeSeq.Append(redSurpriseSprite.DOFade(1f, 0.1f))
			.AppendInterval(duration)
			.Append(redSurpriseSprite.DOFade(0f, 0.4f));
	}

	/// <summary>
	/// Turns toward tendPos only when mustFlip is set and the animal faces away: a target to the
	/// right with positive x scale, or to the left with negative. An equal x changes nothing.
	/// </summary>
	private void FlipWithEndPos(Vector3 tendPos, bool isTween = true)
	{
		// Far states flip at the far scale so the turn does not also grow the animal.
		Vector3 startScale = new Vector3(defaultScale, defaultScale, 1);
		if (animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway || 
			animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry) 
		{
			startScale *= farScale;
		}
		//右向き
		if (mustFlip)
		{
			if (tendPos.x > transform.position.x) 
			{
				if (transform.localScale.x > 0) 
				{
					// The tweened flip sets its flag for KillThisAnimalTween and clears it on
					// completion; the untweened flip sets the scale at once.
					if (isTween) 
					{
						isFlippingTo_R = true;
						Sequence flipSeq = DOTween.Sequence();
						flipSeq.Append(transform.DOScale(new Vector3(-Math.Abs (startScale.x), startScale.y, 1f), flipDuration))
							.AppendCallback(() => 
							{
                                isFlippingTo_R = false;
							});
					}
					else 
					{
						transform.localScale = new Vector3(-Math.Abs(startScale.x), startScale.y, 1f);
					}
				}
			} 
			//左向き
			else if (tendPos.x < transform.position.x) 
			{
				// A target to the left with a negative scale turns back to the positive scale.
				if (transform.localScale.x < 0) 
				{
					if (isTween) 
					{
						isFlippingTo_L = true;
                        Sequence flipSeq = DOTween.Sequence();
						flipSeq.Append(transform.DOScale(new Vector3(startScale.x, startScale.y, 1f), flipDuration))
							.AppendCallback(() => 
							{
                                isFlippingTo_L = false;
							});
					}
					else 
					{
						transform.localScale = new Vector3(startScale.x, startScale.y, 1f);
					}
				}
			}
		}
	}
	//フリップ方向教えたら直ぐさま設定して動かす優しいプログラム
	//右向きに動く場合は始点を動く予定の開始位置に設定しなおして実行してください。
	private void ForceFlip(FlipX rl, bool isDirectly = false, bool forceDefaultScale = false)
	{
		// Unlike FlipWithEndPos, the current facing is not checked, so the scale is rewritten even
		// when it already points the right way.
		Vector3 startScale = new Vector3(defaultScale, defaultScale, 1f);
		// forceDefaultScale keeps the near size even in far states; StartMoveFarAround uses it for
		// the first turn while still near.
		if (animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway ||
		    animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry) 
		{
			if (!forceDefaultScale) 
			{
				startScale *= farScale;
			}
		}

		Debug.Log("startScale=" + startScale);
		// The tweened flip runs only with mustFlip, while the direct flip below applies regardless
		// of mustFlip.
		if (!isDirectly) 
		{
			// The completion callback writes the final scale again, so the end value is exact even
			// if the tween was eased.
			if (mustFlip)
			{
				if (rl == FlipX.Right) 
				{
					isFlippingTo_R = true;
					Sequence forceFlipSeq = DOTween.Sequence();
					forceFlipSeq.Append(transform.DOScale(new Vector3(-Math.Abs (startScale.x), startScale.y, startScale.z), flipDuration))
						.AppendCallback(() => 
						{
                            Debug.Log("If Dotween Callback Error Here");
                            transform.localScale = new Vector3(-Math.Abs (startScale.x), startScale.y, startScale.z);
							isFlippingTo_R = false;
						});

				}
				else 
				{
					isFlippingTo_L = true;
					Sequence forceFlipSeq = DOTween.Sequence();
					forceFlipSeq.Append(transform.DOScale(new Vector3(Math.Abs (startScale.x), startScale.y, startScale.z), flipDuration))
						.AppendCallback(() => 
						{
                            Debug.Log("If Dotween Callback Error Here");
                            transform.localScale = new Vector3(Math.Abs (startScale.x), startScale.y, startScale.z);
							isFlippingTo_L = false;
						});
				}
			}
		}
		else 
		{
			// In the direct branch the flags are set and cleared in the same call, so no other
			// method ever sees them true.
			if (rl == FlipX.Right) 
			{
				isFlippingTo_R = true;
				transform.localScale = new Vector3(-Math.Abs(startScale.x), startScale.y, startScale.z);
				isFlippingTo_R = false;
			}
			else 
			{
				isFlippingTo_L = true;
				transform.localScale = new Vector3(Math.Abs(startScale.x), startScale.y, startScale.z);
				isFlippingTo_L = false;
			}
		}
	}
	//地点の距離から速さを割り出して移動時間を出す。
	private float DurationWithPoints(Vector3 start, Vector3 goal)
	{
		// Travel time is distance / defaultSpeed: 300 units at speed 150 take 2 s, which keeps
		// walking speed the same on every leg.
		float distance = 0f;
		distance = Vector3.Distance(start, goal);
		var duration = distance / defaultSpeed;
		return duration;
	}
	//寝かせる
	//animalSiteiSiteiは条件式を簡単にするためだけに起用。
	public void StartSleep(bool isdirectly, SS_AnimState howSleep = SS_AnimState.Sleep_Sleep, float duration = -1, int tapNum = -1)
	{				
		// Sleep is refused outside RegularGame; Sleep checks this again because it can run later
		// from a sequence.
		if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState != FieldSceneManager.SceneState.RegularGame) 
		{
            return;
		}
        
		//TW止める。
		KillThisAnimalTween();
        // Scale is reset and the held item hidden before sleeping, so a carry cut short here is
        // not placed by CarryItemSetting.
        ReturnDefaultScale();
		hasItemPrefab.SetInactive();
        isAngryStating = false;

        // A direct sleep faces left at once and sleeps in place; otherwise the animal walks to a
        // random sleep point first.
        if (isdirectly)
        {
            ForceFlip(FlipX.Left, true);
            Sleep(howSleep, duration, tapNum);
			return;
		}
		//寝てる場所まで移動、反転
		Vector3 sleepPoint = fieldSceneMng.fieldPosCache.SleepPosList()[UnityEngine.Random.Range(0, 
		                                                                     fieldSceneMng.fieldPosCache.SleepPosList().Count)];
		// Turns toward the sleep point before walking, then faces left on arrival.
		FlipWithEndPos(sleepPoint);
		Sequence sleepSeq = DOTween.Sequence().SetId(animalSStweenId);
		ChangeAnimalSSAnim(SS_AnimState.Walk);
		sleepSeq.Append(transform.DOMove(sleepPoint, DurationWithPoints(transform.position, sleepPoint)))
		.AppendCallback(()=>
		{
                // The following flipDuration wait lets the tweened flip finish before Sleep
                // changes the animation.
                ForceFlip(FlipX.Left);
		})
		.AppendInterval(flipDuration)
		.AppendCallback(()=>
			{
				Debug.Log("If Dotween Callback Error Here");
				Sleep(howSleep, duration, tapNum);
			});					
	}

	// SSで寝るようにする。
	private void Sleep(SS_AnimState howSleep = SS_AnimState.Sleep_Sleep, float duration = -1, int tapnum = -1)
	{
        // Checked again because this can run after the walk to the sleep point, when the scene may
        // have changed.
        if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState != FieldSceneManager.SceneState.RegularGame)
        {
            return;
        }

		//サイズを戻してから寝る（長押し起こすガチャ）
		ReturnDefaultScale();

		// An Amoeba generation with no saved clears skips sleeping and goes to fetch instead.
		if (animalMng.currentActiveAnimal.generation == FieldSceneManager.GrowthGeneEnum.Amoeba &&
		    SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadClearTimes() == 0) 
		{
			StartSerchItemOutScreen();		
			return;
			
		}
		
		// Rolls the default taps and duration, then a tapnum or duration other than -1 replaces
		// the rolled value.
		DecideWakeUpFrequency_Sleep();		
		if (tapnum != -1)
		    returnTapNum = tapnum;
		if (duration != -1)
			returnDuration = duration;
		Debug.LogWarning("returnDuration_Sleep=" + returnDuration + "\nreturnTapNum_Sleep=" + returnTapNum);

		// Sleep_Sleep loops in Sleep_NoItem, and any other state is treated as a dance in
		// Dance_NoItem.
		if (howSleep == SS_AnimState.Sleep_Sleep)
		{
			animalMng.currentAnimalState = AnimalManager.AnimalState.Sleep_NoItem;
			//寝続ける
			SS_PartsRoot.AnimationPlay((int)SS_AnimState.Sleep_Sleep);
            SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("Animal", nickName, "Sleeping", 1);
		}
		else
		{
			// Dancing animals cannot be touched, so taps do not reach PlayReAction.
			animalMng.currentAnimalState = AnimalManager.AnimalState.Dance_NoItem;
			GetComponent<Collider2D>().enabled = false;

			// The cast happens before the division: returnDuration 13.9 gives (int)13.9 / 2 = 6.
			int limTime = (int)returnDuration / 2;
			SS_PartsRoot.AnimationPlay((int)howSleep, limTime);
			// When the dance count ends, the animal wakes without the surprise jump unless the
			// scene is in AdCallQuestion.
			SS_PartsRoot.FunctionPlayEnd = (p_owner) =>             // モーションの最後まで再生した時に呼ばれる関数の登録.
			{
				if (fieldSceneMng.currentSceneState != FieldSceneManager.SceneState.AdCallQuestion) 
				{
					WakeUp(false, false);
				}
				return (true);                          // [再生側も処理をする]という戻り値を返す.
			};
			// Watching a dance awards friendship points and starts the periodic item drops.
			animalMng.AddFriendtyPoint(fieldSceneMng.friendlyMng.pt_lookDance);

			//アイテムをドロップ出来るようにする-----
			StartDropItem_Dance();
            SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("Animal", nickName, "Dancing", 1);
            Debug.LogWarning("NeedPoinToNextGrowth=" + SingletonMonoBehaviour<FieldSceneManager>.Instance.NeedPoinToNextGrowth());       
		}		


        //正面を向くのをやめてるので代わりに正面に戻す処理を呼んでる====
        isStartSleepCount = true;
		//タッチ回数を確実にリセットしたい。
		animalMng.animaltouchNum = 0;
		// Scale is reset again 0.2 s later, after the immediate reset above.
		ReturnDefaultScale_delay();
	}

	//スリープ復帰時間経過タイマ
	void CountSleepTime_update()
	{	
		// Called every frame from Update; the timer only runs between Sleep and the next
		// SleepCountReset.
		if (isStartSleepCount) 
		{
			sleepTime += Time.deltaTime;
			if (sleepTime > returnDuration)
			{
                // The timer is cleared even when AdCallQuestion blocks the action below, so no
                // later expiry fires for this sleep.
                SleepCountReset();

                if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState != FieldSceneManager.SceneState.AdCallQuestion)
				{
					// A sleeping animal goes to fetch when time runs out; a dancing one only stops
					// its drops, since the dance end handler wakes it.
					if (animalMng.currentAnimalState ==  AnimalManager.AnimalState.Sleep_NoItem)				
					{
                        StartSerchItemOutScreen();
                    }

					if (animalMng.currentAnimalState == AnimalManager.AnimalState.Dance_NoItem)				
					{
						StopDropItemSchesule_Dance();
					}
				}
					
			}					
			
		}
	}

	//ダンス再開
	public void  DanceRestart(float duration)
	{
        // The dance chosen by AnimalManager plays with a count of (int)duration / 2, for example
        // 20 s gives 10.
        SS_PartsRoot.AnimationPlay((int)SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.DanceEnumSelector(), (int)duration / 2);
			
		//時間リセットして回数を再設定
		sleepTime = 0f;
		// The new duration also becomes the return time checked by CountSleepTime_update.
		returnDuration = duration;

		//カウント再開
		isStartSleepCount = true;

	}

	//スリープ中のアニマルが起きる
	public void SleepRestart(int tapTimes, float duration)
	{
		//時間リセットして回数を再設定
		sleepTime = 0f;
		//タップ回数リセットして終了時間を設定
		returnTapNum = tapTimes;
		// Taps and duration are replaced as given, and the count starts from zero.
		returnDuration = duration;

		//カウント再開
		isStartSleepCount = true;

	}

    //驚いて帰ってくる（ぽよよーん！）
    public void WakeUp(bool isWait = false, bool isSurprise = true)
	{
        // Only the first call per episode acts: wakeUpIng stays set until SerchItemOutScreen or
        // CancelWakeUp clears it, and an angry animal is never woken here.
        if (!wakeUpIng && !isAngryStating)
        {
            // Set first so repeated taps during the sequence do nothing.
            wakeUpIng = true;        
            // The rapid-tap window and the tap count are cleared so the sleep anger check starts
            // fresh next time.
            ResetChaneTouch();
            animalMng.animaltouchNum = 0;
						
            //moveででてるボタンを消す
            fieldSceneMng.uiMng.call_MovieAdBtn.Hide();
			
			animalMng.AddFriendtyPoint(fieldSceneMng.friendlyMng.pt_wakeUp);

            // Drop state and the dance drop loop stop before the animal moves off.
            ResetDropVariable();
            StopDropItemSchesule_Dance();

            // isWait adds a 0.7 s delay, and the state only changes to Move_NoItem inside the
            // delayed callback.
            if (isWait)
            {
                // Tagged with the shared id, so KillThisAnimalTween or CancelWakeUp can stop it.
                Sequence surpriseSeq = DOTween.Sequence().SetId(animalSStweenId);
                surpriseSeq
                    .AppendInterval(0.7f)            
                    .AppendCallback(() =>
                    {
                        Debug.Log("if callback error? here");
                        animalMng.currentAnimalState = AnimalManager.AnimalState.Move_NoItem;
                        //moveででてるボタンを消す
                        fieldSceneMng.uiMng.call_MovieAdBtn.Hide();

                        //驚き顔----
                        //ジャンプ
                        SS_PartsRoot.AnimationPlay((int)SS_AnimState.Idle, 1);
                        surpriseSprite.color = new Color(1f, 1f, 1f, 1f);
                    })
                    .Append(transform.DOJump(transform.position, 25f, 1, 0.2f))
                    .AppendInterval(surpriseAppearInterval)
                    .Append(surpriseSprite.DOFade(0f, 0.4f))
                    .AppendCallback(() =>
                    {
                        Debug.Log("If Dotween Callback Error Here");
                        SerchItemOutScreen();
                    });
            }

            else 
            {
                Sequence surpriseSeq = DOTween.Sequence().SetId(animalSStweenId);
                // Without the wait the state changes at once, so PlayReAction and DropItem see
                // Move_NoItem immediately, although wakeUpIng still blocks drops.
                animalMng.currentAnimalState = AnimalManager.AnimalState.Move_NoItem;                                  

                // With surprise: jump of 25 over 0.2 s, the mark fades out over 0.4 s, 0.8 s
                // pause, then off screen.
                if (isSurprise)
                {
                    SS_PartsRoot.AnimationPlay((int)SS_AnimState.Idle, 1);
                    surpriseSprite.color = new Color(1f, 1f, 1f, 1f);

                    surpriseSeq
                        .Append(transform.DOJump(transform.position, 25f, 1, 0.2f))
                        .Append(surpriseSprite.DOFade(0f, 0.4f))
                        .AppendInterval(0.8f)
                        .AppendCallback(() =>
                        {
                            Debug.Log("If Dotween Callback Error Here");
                            SerchItemOutScreen();
                        });
                }
                else if (!isSurprise)
                {
                    // Without surprise the animal idles for 2 s and then leaves; this is the route
                    // the dance end handler uses.
                    surpriseSeq
                        .AppendCallback(() =>
                        {
                            Debug.Log("If Dotween Callback Error Here");
                            SS_PartsRoot.AnimationPlay((int)SS_AnimState.Idle, 1);
                        })
                        .AppendInterval(2f)
                        .AppendCallback(() =>
                        {
                            SerchItemOutScreen();
                        });
                }
            }

            // The sleep timer stops straight away, before the sequence finishes.
            SleepCountReset();
        }        
	}

    /// <summary>
    /// Wake-up after a movie ad: no wakeUpIng or anger guard, and with isWait false only the flag,
    /// points and timer reset happen.
    /// </summary>
    public void WakeUp_withMovieAD(bool isWait = true)
    {
        //おなじく動画再生後の処理
        //moveででてるボタンを消す
        fieldSceneMng.uiMng.call_MovieAdBtn.Hide();
        // Setting wakeUpIng stops WakeUp and PlayReAction from starting a second wake-up during
        // the sequence.
        wakeUpIng = true;
        animalMng.AddFriendtyPoint(fieldSceneMng.friendlyMng.pt_wakeUp);

        // Waits 1.6 s, then shows the surprise, jumps 20 and leaves after the mark fades.
        if (isWait)
        {
            Sequence surpriseSeq = DOTween.Sequence().SetId(animalSStweenId);

            surpriseSeq.AppendInterval(1.6f)
        .AppendCallback(() =>
        {
            SS_PartsRoot.AnimationPlay((int)SS_AnimState.Idle, 1);
            surpriseSprite.color = new Color(1f, 1f, 1f, 1f);
        })
        .Append(transform.DOJump(transform.position, 20f, 1, 0.2f))
        .AppendInterval(0.4f)
        .Append(surpriseSprite.DOFade(0f, 0.4f))
        .AppendCallback(() =>
        {
            Debug.Log("If Dotween Callback Error Here");
            SerchItemOutScreen();
        });
        }

        // Runs for both isWait values, so the sleep timer always stops.
        SleepCountReset();
    }

	//Quiet も使用
    public void CancelWakeUp()
    {
        //驚き顔表示キャンセル
        if (surpriseSprite != null)
        {
            // The surprise mark is hidden straight away, whether or not a wake-up is running.
            surpriseSprite.DOKill();
            surpriseSprite.DOFade(0f, 0);
        }

        // Only an ongoing wake-up is turned into a plain fetch, through StartSerchItemOutScreen,
        // and its flag is cleared.
        if (wakeUpIng)
        {
            //本来の指定先には向かわず、その場からイニシャル位置への移動に変更
            KillThisAnimalTween();
            StartSerchItemOutScreen();
            SleepCountReset();
            wakeUpIng = false;
        }        
    }

	//起こされて画面外へ出るまで
	private void SleepCountReset()
	{
		sleepTime = 0f;
		//スリープタイマーの経過時間カウントを止める
		isStartSleepCount = false;
	}

	/// <summary>
	/// Picks the day or night clip by FieldSceneManager.dayNight and passes 0.5 with the current
	/// BGM volume.
	/// </summary>
	private void ReturnNormalBgm()
	{
		SoundManager soundMng = SoundManager.Instance;
		if (fieldSceneMng.dayNight == FieldSceneManager.DayNightEnum.Day) 
		{
			soundMng.ChangeBGMWithClip(fieldSceneMng.clips.normalBGM, 0.5f, soundMng.CurrentBgmVolume());
		}
		else
		{
			soundMng.ChangeBGMWithClip(fieldSceneMng.clips.nightBGM, 0.5f, soundMng.CurrentBgmVolume());

		}

	}

	/// <summary>
	/// Rolls the taps needed to call back a far-away animal and keeps a persisted trip counter.
	/// </summary>
	private void DecideWakeUpFrequency_Faraway()
	{
		fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
		SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;
	

		// The counter is reloaded from save each time, so the saved value overrides the copy
		// loaded in Start.
		returnTimes_Away = saveMng.LoadReturnTimes();

		returnTimes_Away++;
		// Every returnTimesFrequency-th trip needs 256 taps: with frequency 5 and 4 stored, the
		// counter becomes 5 and 5 % 5 == 0.
		if (returnTimes_Away % animalMng.returnTimesFrequency == 0) 
		{
			returnTapNum = 256;
			retunTapTimesEnum = RetunTapTimesEnum.Many;
		}
		else 
		{
			// The int overload excludes the maximum, so this gives 2 to 6 taps.
			returnTapNum = UnityEngine.Random.Range(2, 7);
			retunTapTimesEnum = RetunTapTimesEnum.Little;
		}
		// Amoeba then gets 1 to 4 taps but keeps the band rolled above.
		if (animalMng.currentActiveAnimal.generation == FieldSceneManager.GrowthGeneEnum.Amoeba) 
		{
			returnTapNum = UnityEngine.Random.Range(1, 5);
		}


		// Saved after incrementing, so the next far trip continues the count.
		saveMng.SaveReturnTimes(returnTimes_Away);
	}

	/*20%の確率で動画再生ねらいのタップ数発生
	 * アメーバは戻りやすく設定
	 * */
	private void DecideWakeUpFrequency_Sleep()
	{
		// Rolls the taps and seconds for a sleep, using this class's LotOfOdd with percentages.
		fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
		SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;

		
		// About 20% get Many: 40 taps and 30 s.
		if (LotOfOdd(20f))
		{
			returnTapNum = 40;
			returnDuration = 30f;
			retunTapTimesEnum = RetunTapTimesEnum.Many;
		}
		else if (LotOfOdd(27f)) 
		{
			// About 27% of the rest, roughly 21.6% overall, get Little: 3 to 5 taps and 7 to 11 s,
			// because int Range excludes the maximum.
			returnTapNum = UnityEngine.Random.Range(3, 6);
			returnDuration = UnityEngine.Random.Range(7, 12);
			retunTapTimesEnum = RetunTapTimesEnum.Little;
		}
		else 
		{
			// The remaining roughly 58.4% get Normal: 13 to 27 taps and 13 to 19 whole seconds.
			returnTapNum = UnityEngine.Random.Range(13, 28);
			returnDuration = UnityEngine.Random.Range(13, 20);
			retunTapTimesEnum = RetunTapTimesEnum.Normal;
		}
		// Amoeba always gets 10 taps and 10 s but keeps the band rolled above.
		if (animalMng.currentActiveAnimal.generation == FieldSceneManager.GrowthGeneEnum.Amoeba) 
		{
			returnTapNum = 10;
			returnDuration = 10f;
		}
	}



	/*  対象に対してのアニメーションを開始します。*/
	public void ChangeAnimalSSAnim(SS_AnimState state, bool forceIdle = false, bool hiSpeedWalk = false)
	{
		// Idle is swapped for Walk on rigs where the two look the same, unless the caller forces
		// Idle.
		if (isSameWalkAndIdle && state == SS_AnimState.Idle && !forceIdle) 
		{
			state = SS_AnimState.Walk;
		}

		Debug.Log("changeSSAnim=" + state);
        // The high-speed flag applies only to Angry_Walk, playing it at rate 3; with the flag set,
        // any other state changes nothing.
        if (hiSpeedWalk)
        {
            if (state == SS_AnimState.Angry_Walk)
            {
                SS_PartsRoot.AnimationPlay((int)state, 9999, -1, 3);
            }
        }
        else if (!(SS_PartsRoot.AnimationCheckPlay()) || SS_PartsRoot.AnimationNo != (int)state || SS_PartsRoot.RateTimePlay != defaultRateTime)
        {
            // The animation restarts only if it is not playing, is a different animation or runs
            // at another rate, so repeated Walk calls do not restart the loop.
            if (state == SS_AnimState.Walk)
            {
                // Walk plays with a count of 9999 at defaultRateTime; other states use the
                // library's default count and rate.
                SS_PartsRoot.AnimationPlay((int)state, 9999, -1, defaultRateTime);
            }
            else
            {
                SS_PartsRoot.AnimationPlay((int)state);
            }
        }
	}
		

	//点の指定した画面外の向こうからぐるぐる回るので一から使用する。徘徊状態で使用-------
	public void StartMoveAround()
	{
		//遠景へ行かないものはserchitemoutscreenを使用する。

		if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState != FieldSceneManager.SceneState.RegularGame) 
		{
			Debug.LogWarning("Not RegurerGame!");
			return;
		}

		// Only RegularGame starts a wander; the route goes to a random sleep point, then into
		// MoveAround.
		KillThisAnimalTween();

		// Around_NoItem is one of the two states StartChaseFinger accepts.
		animalMng.currentAnimalState = AnimalManager.AnimalState.Around_NoItem;
		// The animation is not restarted if Walk is already playing.
		if (SS_PartsRoot.AnimationNo != (int)SS_AnimState.Walk)
		{
			ChangeAnimalSSAnim(SS_AnimState.Walk);
		}
		//移動先
		FieldPositionCache posCache = SingletonMonoBehaviour<FieldSceneManager>.Instance.fieldPosCache;
		Sequence aroundSeq = DOTween.Sequence().SetId(animalSStweenId);
		// The point is picked from SleepPosList() using the count of the cached sleepPosList
		// field.
		Vector3 tendPos = posCache.SleepPosList()[UnityEngine.Random.Range(0, posCache.sleepPosList.Count)];
		FlipWithEndPos(tendPos);
		// Linear walk at the standard speed, then the looping lane walk.
		aroundSeq.Append(transform.DOMove(tendPos, DurationWithPoints(transform.position, tendPos)).
				 SetEase(Ease.Linear))
			.AppendCallback(() => 
			{
                Debug.Log("if callback error? here");
                MoveAround();
			});
	}
	//ぐるぐる移動----
	private void MoveAround()
	{		
		
		// Walks a left-to-right lane and then back toward the left, pausing 1 to 3 s between legs,
		// and finally loops or hands control back.
		FieldPositionCache posCache = SingletonMonoBehaviour<FieldSceneManager>.Instance.fieldPosCache;

		animalMng.currentAnimalState = AnimalManager.AnimalState.Around_NoItem;
		
		// Both lanes are rolled independently: pathList2 runs left, centre, right and pathList1
		// runs right, centre, left.
		Vector3 startPos = transform.position;

		List<Vector3> pathList1 = InScreenPosList(MoveDirection.RtoL);
		List<Vector3> pathList2 = InScreenPosList(MoveDirection.LtoR);
		var totalDis = TotalDistance(pathList1);
		// Each leg's duration is computed while the sequence is built, from the previous leg's end
		// point; only the first leg starts from the current position.
		Sequence aroundSeq = DOTween.Sequence().SetId(animalSStweenId);
		//アニメーション向き変更
		FlipWithEndPos(pathList2[0]);
		// Turns toward the lane's left point before the first leg.
		aroundSeq.AppendCallback(() => 
		{
            ChangeAnimalSSAnim(SS_AnimState.Walk);
		})
			.Append(transform.DOMove(pathList2[0], DurationWithPoints(transform.position, pathList2[0])).
			SetEase(Ease.Linear))                  
			.AppendCallback(() => 
			{
                Debug.Log("If Dotween Callback Error Here");
                // After reaching the left point the animal faces right for the next two legs.
                ForceFlip(FlipX.Right);
                ChangeAnimalSSAnim(SS_AnimState.Idle);
			})
			//待ち時間
			.AppendInterval(UnityEngine.Random.Range(1f, 3f))
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Walk);
			})
			.Append(transform.DOMove(pathList2[1], DurationWithPoints(pathList2[0], pathList2[1])).
			SetEase(Ease.Linear))                  
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Idle);
			})
			//待ち時間
			.AppendInterval(UnityEngine.Random.Range(1f, 3f))                
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Walk);
			})                
			.Append(transform.DOMove(pathList2[2], DurationWithPoints(pathList2[1], pathList2[2])).
			SetEase(Ease.Linear))                  
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Idle);
			})
			//待ち時間
			.AppendInterval(UnityEngine.Random.Range(1f, 3f))                
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Walk);
			})
			//アニメーション向き変更
			.AppendCallback(() => 
			{
                Debug.Log("If Dotween Callback Error Here");
                // Turns left before heading back through pathList1's centre and left points.
                ForceFlip(FlipX.Left);
			})
			//
			.Append(transform.DOMove(pathList1[1], DurationWithPoints(pathList2[2], pathList1[1])).
			SetEase(Ease.Linear))                  
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Idle);
			})
			//待ち時間
			.AppendInterval(UnityEngine.Random.Range(1f, 3f))                
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Walk);
			})                
			.Append(transform.DOMove(pathList1[2], DurationWithPoints(pathList1[1], pathList1[2])).
			SetEase(Ease.InSine))                  
			.AppendCallback(() => 
			{
                ChangeAnimalSSAnim(SS_AnimState.Idle);
			})                

			.AppendInterval(UnityEngine.Random.Range(1f, 3f))
			//パスをたどってもういっかい
			.AppendCallback(KillRestart);
	}
	///////////////////////////////
	private void KillRestart()
	{
		// Kills the tagged sequence that is running this callback, so nothing from the last lap
		// can fire after the restart.
		DOTween.Kill(animalSStweenId);
		// AnimalManager.LotOfOdd(75) decides between handing control back to AnimalManager and
		// another lap.
		if (animalMng.LotOfOdd(75)) 
		{
			animalMng.ChangeAnimalAction();
		}
		else 
		{
			MoveAround();
		}		
	}

	//画面中に点が指定された位置周りする用
	List<Vector3> InScreenPosList(MoveDirection direc)
	{
		// Rolls one point each from the right, centre and left lists every call, so each lap
		// follows a new path.
		FieldPositionCache posCache = SingletonMonoBehaviour<FieldSceneManager>.Instance.fieldPosCache;
		Vector3 posR = posCache.InScreenPosList_R[UnityEngine.Random.Range(0, posCache.InScreenPosList_R.Count)];
		Vector3 posC = posCache.InScreenPosList_C[UnityEngine.Random.Range(0, posCache.InScreenPosList_C.Count)];
		Vector3 posL = posCache.InScreenPosList_L[UnityEngine.Random.Range(0, posCache.InScreenPosList_L.Count)];

		// RtoL returns right, centre, left; LtoR returns the reverse.
		if (direc == MoveDirection.RtoL)
		{
			return new List<Vector3>() { posR, posC, posL };
		}
		else
		{
			return new List<Vector3>() { posL, posC, posR };
		}
	}

	//遠景表示
	List<Vector3> InScreenPosList_Far(MoveDirection direc)
	{
		// Same ordering rule as InScreenPosList, but over the far lists.
		FieldPositionCache posCache = SingletonMonoBehaviour<FieldSceneManager>.Instance.fieldPosCache;
		// The Bird generation uses its own far lanes, and every other generation uses the common
		// far lists.
		if (generation != FieldSceneManager.GrowthGeneEnum.Bird) 
		{
			Vector3 posR = posCache.InScreenPosList_Far_R[UnityEngine.Random.Range(0, posCache.InScreenPosList_Far_R.Count)];
			Vector3 posC = posCache.InScreenPosList_Far_C[UnityEngine.Random.Range(0, posCache.InScreenPosList_Far_C.Count)];
			Vector3 posL = posCache.InScreenPosList_Far_L[UnityEngine.Random.Range(0, posCache.InScreenPosList_Far_L.Count)];

			if (direc == MoveDirection.RtoL) 
			{
				return new List<Vector3>() { posR, posC, posL };
			}
			else 
			{
				return new List<Vector3>() { posL, posC, posR };
			}
		}
		else 
		{
			Vector3 posR = posCache.InScreenPosList_Far_bird_R[UnityEngine.Random.Range(0, posCache.InScreenPosList_Far_bird_R.Count)];
			Vector3 posC = posCache.InScreenPosList_Far_bird_C[UnityEngine.Random.Range(0, posCache.InScreenPosList_Far_bird_C.Count)];
			Vector3 posL = posCache.InScreenPosList_Far_bird_L[UnityEngine.Random.Range(0, posCache.InScreenPosList_Far_bird_L.Count)];

			if (direc == MoveDirection.RtoL) 
			{
				return new List<Vector3>() { posR, posC, posL };
			}
			else 
			{
				return new List<Vector3>() { posL, posC, posR };
			}
		}
    }
    
    /// <summary>
    /// Sets the carry offset for the side of the target: a target to the right mirrors x, so a
    /// default of (20, -10) becomes (-20, -10).
    /// </summary>
    private void ChangeItemOffset(Vector3 tendPos)
	{
		//右向き
		if (mustFlip)
		{
			// When mustFlip is off or the x positions are equal, the offset from the previous
			// carry stays.
			if (tendPos.x > transform.position.x) 
			{
				// Passing through Vector2 drops z, so the offset's z is always 0 after this method
				// writes it.
				itemPosOffset = new Vector2(-defaultItemPosOffset.x, defaultItemPosOffset.y);
			}
			//左向き
			else if (tendPos.x < transform.position.x) 
			{
				Vector3 scale = transform.localScale;
				itemPosOffset = new Vector2(defaultItemPosOffset.x,defaultItemPosOffset.y);
			}
		}
	}
	//遠くへも行きます。
	public void StartMoveFarAround(bool fromNear, bool isAngry = false, bool forceLongTime = false, int savedTapNum = -1)
	{
		// Sends the animal to wander far away, angry or not, either walking out from near or
		// appearing far at once.
		if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState != FieldSceneManager.SceneState.RegularGame) 
		{
			Debug.LogWarning("Not RegurerGame!");
			return;
		}

		//アメーバは怒らない
		if (generation == FieldSceneManager.GrowthGeneEnum.Amoeba) 
		{
			// Amoeba never goes far away or gets angry; it fetches instead.
			StartSerchItemOutScreen();
			return;
		}

		KillThisAnimalTween();
		FieldPositionCache posCache = SingletonMonoBehaviour<FieldSceneManager>.Instance.fieldPosCache;
		// Anger sets FarAway_Angry at once and starts the anger timer counted in Update.
		if (isAngry) 
		{
			if (fromNear)
			{
				// From near, the angry walk plays at rate 3 through the high-speed path of
				// ChangeAnimalSSAnim.
				ChangeAnimalSSAnim(SS_AnimState.Angry_Walk, false, true);
			}
			else 
			{
				GetComponent<Collider2D>().enabled = true;
				ChangeAnimalSSAnim(SS_AnimState.Angry_Walk);
			}
			animalMng.currentAnimalState = AnimalManager.AnimalState.FarAway_Angry;
			isAngryDurationCount = true;
		}
		else 
		{
			ChangeAnimalSSAnim(SS_AnimState.Walk);
		}

		//遠景から戻ってくる回数を決める---
		farAroundNum = DeciedeAroundTimes();

		//リアクション回数での獲得ステップ関係なく毎回--
		DecideWakeUpFrequency_Faraway();

        //クエスチョンの10回MODE----
        if(forceLongTime)
        {
            // Long mode overrides the rolls: 256 taps, 256 s and 8 laps.
            returnTapNum = 256;
            returnDuration = 256;
            retunTapTimesEnum = RetunTapTimesEnum.Many;
            farAroundNum = 8;
        }

        // A saved tap count restores an earlier episode's requirement; above 10 it counts as
        // Normal, and otherwise the rolled band stays.
        if(savedTapNum != -1)
        {
            returnTapNum = savedTapNum;
            if(returnTapNum > 10)
            {
                retunTapTimesEnum = RetunTapTimesEnum.Normal;
            }
        }

        Debug.LogWarning("returnDuration_Away=" + returnDuration + "\nreturnTapNum_Away=" + returnTapNum);

		// From near, the animal faces left at near scale, leaves through the third left exit, then
		// reappears small at the far start point.
		if (fromNear)
		{
			//最初の動きだけ例外
			ForceFlip(FlipX.Left, false, true);
			// Index 2 requires the left exit list to hold at least three points.
			Vector3 temPoint = posCache.OutOfScreenPosList_L[2];
			// The angry exit is 2.5 times faster: a 5 s walk takes 2 s.
			Sequence farSeq = DOTween.Sequence().SetId(animalSStweenId);
            //怒り状態のときは怒りフレーム中はやく移動させる-----
            float moveDuration = isAngry ? DurationWithPoints(transform.position, temPoint) / 2.5f : DurationWithPoints(transform.position, temPoint);
            farSeq.Append(transform.DOMove(temPoint,moveDuration))
				.AppendCallback(() => 
				{
                    Debug.Log("If Dotween Callback Error Here");
                    // Shrinks to far scale off screen; the non-angry path switches to FarAway only
                    // here, so until then it keeps its previous state.
                    transform.localScale = new Vector3(defaultScale * farScale, defaultScale * farScale, 1f);
					if (isAngry) 
					{
						ChangeAnimalSSAnim(SS_AnimState.Angry_Walk);
					}
					else 
					{
						ChangeAnimalSSAnim(SS_AnimState.Walk);
						animalMng.currentAnimalState = AnimalManager.AnimalState.FarAway;
						SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("Animal", nickName, "FarWalk", 1);
					}
					hasItemPrefab.SetInactive();
					// The collider is doubled, so the small far-away animal is easier to tap.
					GetComponent<BoxCollider2D>().size = defaultBoxCollider2dSize * 2;
                    GetComponent<Collider2D>().enabled = true;

                    //怒りフレームの移動第二段階がForceFlipで右向いているため元に戻す-----
                    ForceFlip(FlipX.Right, false, false);
                    // Anger as a one-shot event ends here; StartAngry_FarAway can run again, while
                    // the state stays FarAway_Angry until CancelAngry.
                    isAngryStating = false;
				})
				.AppendInterval(0.1f)
				.Append(transform.DOMove(posCache.farAwayStartPos_L, 0.01f))
				.AppendInterval(toFarWait)
				.Append(transform.DOMove(posCache.InScreenPosList_Far_L[4], DurationWithPoints(posCache.farAwayStartPos_L, posCache.InScreenPosList_Far_L[4]) * deLaySpeed).
				SetEase(Ease.Linear))
				.AppendCallback(() => 
				{
                    Debug.Log("If Dotween Callback Error Here");
                    // The first walk-in counts as a lap start, taking doneGoFarAroundTimes from -1
                    // to 0.
                    MoveFarAround(true);
				});
		}

		else 
		{
			// Appearing far at once keeps the current position, switches to far scale and a
			// doubled collider, and starts laps without counting one.
			transform.localScale = new Vector3(defaultScale * farScale, defaultScale * farScale, 1f);
			hasItemPrefab.SetInactive();
			GetComponent<BoxCollider2D>().size = defaultBoxCollider2dSize * 2;

            GetComponent<Collider2D>().enabled = true;

			if (isAngry) 
			{
				animalMng.currentAnimalState = AnimalManager.AnimalState.FarAway_Angry;
			}
			else
			{
				animalMng.currentAnimalState = AnimalManager.AnimalState.FarAway;
			}
			MoveFarAround(false);

		}
	}

	//周る回数を決め設定する
	private int DeciedeAroundTimes()
	{
        // Half the time Range(2, 3), which always gives 2 laps because the max is excluded;
        // otherwise 3 to 7.
        if (LotOfOdd(50f))
        {
            return UnityEngine.Random.Range(2, 3);
        }
        else
        {
	        return UnityEngine.Random.Range(3, 8);
        }
	}

	//外と遠景移動するやつ
	private void ResetAroundNums()
	{
		// Clears the lap count so a later far trip starts fresh from -1.
		farAroundNum = 0;
		doneGoFarAroundTimes = -1;
	}

	/// <summary>
	/// One call runs one lap: rightward along a far lane, then MoveFarAround2 back leftward, and
	/// MoveFarAround again.
	/// </summary>
	private void MoveFarAround(bool addAroundTimes = true)
	{
		//今まで回ってきた数を数える---
		if (addAroundTimes) 
		{
			// With farAroundNum 3 and entry from near, calls count 0, 1, 2, 3, so the animal walks
			// three laps and returns on the fourth call.
			doneGoFarAroundTimes++;
		}


		//一定回数回ったら戻る---
		if (doneGoFarAroundTimes >= farAroundNum) 
		{
			//お留守番中と怒り状態無限時間はやらない
			if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState != FieldSceneManager.SceneState.AdCallQuestion && animalMng.currentAnimalState != AnimalManager.AnimalState.FarAway_Angry) 
			{
				// Inside AdCallQuestion or while angry the laps keep going and the count keeps
				// growing past farAroundNum.
				ReturnFromFar();
				return;
			}
		}
		// The lane is rolled fresh each lap; slot 0 is replaced by the current position, and the
		// moves go to slots 1 and 2.
		var pathList = InScreenPosList_Far(MoveDirection.LtoR);
		pathList[0] = transform.position;

		hasItemPrefab.SetInactive();
		//アニメーション向き変更
		FlipWithEndPos(pathList[1]);
		Sequence farAroundSeq = DOTween.Sequence().SetId(animalSStweenId);
		// Lane walk times are multiplied by deLaySpeed.
		farAroundSeq.Append(transform.DOMove(pathList[1], DurationWithPoints(transform.position, pathList[1]) * deLaySpeed))
			.AppendCallback(() => 
			{

				// Turns toward the next point between the two legs.
				FlipWithEndPos(pathList[2]);
			})
			.Append(transform.DOMove(pathList[2], DurationWithPoints(pathList[1], pathList[2]) * deLaySpeed))
			.AppendCallback(MoveFarAround2);
	}

	/// <summary>
	/// The return leg follows a curved CatmullRom path from the current position through the centre
	/// and left points of a fresh lane.
	/// </summary>
	private void MoveFarAround2()
	{	
		//アニメーション向き変更
		var pathList = InScreenPosList_Far(MoveDirection.RtoL);
		// Faces left before the leftward path.
		ForceFlip(FlipX.Left);
		pathList[0] = transform.position;

		Sequence farAroundSeq2 = DOTween.Sequence().SetId(animalSStweenId);
		// Duration is the summed path length divided by defaultSpeed, times deLaySpeed: 400 units
		// at 100 with deLaySpeed 1.5 gives 6 s.
		farAroundSeq2.Append(transform.DOPath(pathList.ToArray(), TotalDistance(pathList) / defaultSpeed * deLaySpeed, PathType.CatmullRom).SetEase(Ease.Linear))	
			.AppendCallback(() => 
			{		
                MoveFarAround();                
			});

	}

	//float型ぜんぶたして距離出す
	private float TotalDistance(List<Vector3> poslist)
	{
		// Adds straight segment lengths; lists with fewer than two points give 0 because the loop
		// never runs.
		List<float> disList = new List<float>();
		float totalNum = 0f;

		for (int i = 0; i < poslist.Count - 1; i++) 
		{
			var dis = Vector3.Distance(poslist[i], poslist[i + 1]);
			totalNum += dis;
		}
		return totalNum;
	}

	//遠景から帰ってくる
    public void ReturnFromFar()
    {
      

			#region オリジナルver
		// Calls the animal back from far away, with points, a jump and a fast walk in, ending in
		// the off-screen item search.
		if (animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway ||
		    animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry) 
		{
			// Nothing happens during AdCallQuestion.
			if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState != FieldSceneManager.SceneState.AdCallQuestion) 
			{
				// isReturning blocks a second return while this sequence runs, since the state
				// stays far until SerchItemOutScreen changes it.
				if (!isReturning) 
				{
					// Lap counters are cleared along with the tweens so a later far trip starts
					// from zero laps.
					KillThisAnimalTween();
					ResetAroundNums();
					FieldPositionCache posCache = SingletonMonoBehaviour<FieldSceneManager>.Instance.fieldPosCache;

					animalMng.AddFriendtyPoint(fieldSceneMng.friendlyMng.pt_return);	

					isReturning = true;
					//moveででてるボタンを消す
					fieldSceneMng.uiMng.call_MovieAdBtn.Hide();					
					// This sequence has no shared id, so KillThisAnimalTween's id kill does not
					// stop it.
					Sequence farSeq = DOTween.Sequence();
					// Faces toward the far start point on the right before jumping.
					FlipWithEndPos(posCache.farAwayStartPos_R);
					//稀にバグってモーションFarWalkで画面外にでる現象を防止
					if (transform.position.y < 265f)
					{
						transform.position = new Vector2(transform.position.x, 334f);
					}
					// Idle plays once with the red mark, then a jump of 25 over 0.2 s.
					farSeq.AppendCallback(() => 
					{
                        SS_PartsRoot.AnimationPlay((int)SS_AnimState.Idle, 1);
                        AppearRedSurprise(0.2f);
                    })
						.Append(transform.DOJump(transform.position, 25f, 1, 0.2f))
						.AppendInterval(0.4f)
						.AppendCallback(() => 
						{
                            Debug.Log("If Dotween Callback Error Here");

                            // Walk at rate 3, with the move to the far start point taking half the
                            // normal time.
                            SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk, 9999, -1, 3);
						})
						//出てくる速度は規定の値の倍速
						.Append(transform.DOMove(posCache.farAwayStartPos_R, DurationWithPoints(transform.position, posCache.farAwayStartPos_R) / 2f))
						.AppendCallback(() => 
						{
                            Debug.Log("If Dotween Callback Error Here");
                            //遠景---
                            isChaseStart = false;
                        })
						.Append(transform.DOMove(fieldSceneMng.fieldPosCache.OutOfScreenPosList_R[2], 0.1f))
						.AppendCallback(() => 
						{
                            Debug.Log("If Dotween Callback Error Here");
                            //画面内へ---
							ReturnDefaultScale();
							SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk);
                            isChaseStart = false;
                            // Restores near scale off screen, then leaves again by a right exit
                            // through SerchItemOutScreen, which also clears wakeUpIng and sets
                            // Move_NoItem.
                            SerchItemOutScreen(false, true);
                            isReturning = false;
						});

				}
			}
		}
	}
	#endregion

    //その他機能からの呼び出し---
    public void ReturnFromFar_withMovieAD(bool isWait = false)
    {
        // Variant of ReturnFromFar for after a movie ad: it has no scene-state check and gives no
        // points, but has an optional 0.7 s wait and may play an ad when it finishes.
        if (animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway ||
                   animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry)
        {
            // Shares the isReturning guard with ReturnFromFar, so only one of the two can run at a
            // time.
            if (!isReturning)
            {
                KillThisAnimalTween();
                ResetAroundNums();
                isReturning = true;
                FieldPositionCache posCache = SingletonMonoBehaviour<FieldSceneManager>.Instance.fieldPosCache;
                Sequence farSeq = DOTween.Sequence();
                FlipWithEndPos(posCache.farAwayStartPos_R);
                // With isWait the whole sequence starts 0.7 s later.
                float waitTime = isWait ? 0.7f : 0;
                //稀にバグってモーションFarWalkで画面外にでる現象を防止
                if (transform.position.y < 265f)
                {
                    transform.position = new Vector2(transform.position.x, 334f);
                }
                farSeq.AppendInterval(waitTime)
                    .AppendCallback(() =>
                    {
                        SS_PartsRoot.AnimationPlay((int)SS_AnimState.Idle, 1);
                        AppearRedSurprise(0.2f);
                    })
                    .Append(transform.DOJump(transform.position, 25f, 1, 0.2f))
                    .AppendInterval(0.4f)
                    .AppendCallback(() =>
                    {
                        Debug.Log("If Dotween Callback Error Here");
                        SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk, 9999, -1, 3);
                    })
                    //出てくる速度は規定の値の倍速
                    .Append(transform.DOMove(posCache.farAwayStartPos_R, DurationWithPoints(transform.position, posCache.farAwayStartPos_R) / 2f))
                        .AppendInterval(0.5f)
                    .AppendCallback(() =>
                    {
                        Debug.Log("If Dotween Callback Error Here");
                        //遠景---
                        isChaseStart = false;
                        // Near scale comes back before the hop off screen, one step earlier than
                        // in ReturnFromFar.
                        ReturnDefaultScale();
                    })
                    .Append(transform.DOMove(fieldSceneMng.fieldPosCache.OutOfScreenPosList_R[2], 0.01f))
                    .AppendCallback(() =>
                    {
                        //画面内へ---
                        SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk);
                        isChaseStart = false;
                        // SerchItemOutScreen with isWait idles for one second before the walk.
                        SerchItemOutScreen(true,true);
                        isReturning = false;

                        // A movie ad is shown at the end only if SuperManager's flag is set.
                        if (SingletonMonoBehaviour<SuperManager>.Instance.playMovieAdFlag)
                        {
                            SingletonMonoBehaviour<SuperManager>.Instance.ShowUnityMovieAD();
                        }
                    });
            }
        }
    }
    /// <summary>
    /// Sets near scale while keeping the facing sign: a far right-facing -0.12 becomes
    /// -defaultScale, and y becomes defaultScale.
    /// </summary>
    public void ReturnDefaultScale()
	{
		if (transform.localScale.x < 0f) 
		{
			transform.localScale = new Vector3(-defaultScale, defaultScale, 1f);
		}
		else
		{
			transform.localScale = new Vector3(defaultScale, defaultScale, 1f);
		}
		// The doubled far-away collider is put back to the size captured in Start.
		GetComponent<BoxCollider2D>().size = defaultBoxCollider2dSize;
	}
	///遅らせ
	public void ReturnDefaultScale_delay()
	{
		// Not tagged with the shared id, so KillThisAnimalTween does not cancel this delayed
		// reset.
		Sequence defSeq = DOTween.Sequence();
		defSeq.AppendInterval(0.2f)
			.AppendCallback(ReturnDefaultScale);
	}

	//怒りリザベ
	public void CancelAngry(bool appearMovieAdBtn = true)
	{
		// During AdCallQuestion only a reservation is stored; Update's anger timer keeps calling
		// this every frame until the scene state changes.
		if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState == FieldSceneManager.SceneState.AdCallQuestion) 
		{
            isCanselAngryReserve = true;
            return;      
		}
        isCanselAngryReserve = false;

        // Only an angry far animal is calmed: progress and timer reset, Walk plays and the state
        // becomes plain FarAway, so taps can call it back.
        if (animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry)
        {
            Debug.LogWarning("CancelAngry!");

            animalMng.farawayAngry_Progress = 0f;
            isAngryDurationCount = false;
            ChangeAnimalSSAnim(SS_AnimState.Walk);
            animalMng.currentAnimalState = AnimalManager.AnimalState.FarAway;

            // The movie ad button appears only when asked, when the rolled band is not Little and
            // when an ad is ready.
            if (appearMovieAdBtn && retunTapTimesEnum != RetunTapTimesEnum.Little && SingletonMonoBehaviour<SuperManager>.Instance.ReadyUnityAd())
            {
                SingletonMonoBehaviour<FieldSceneManager>.Instance.uiMng.call_MovieAdBtn.Appear();
            }
        }


        // The reaction limit is re-rolled on every call that gets this far, angry or not.
        SingletonMonoBehaviour<FieldSceneManager>.Instance.SetRandomlimitChaneReActionTimes();
	}

	//育った後の動作----
	//上昇する時に分数を渡すので引数を増やしてアニメーションの速さとする。
	public void MoveToCenter(Action<float> callback)
	{
		// Stops drops, reaction streaks, chase and anger, then brings the animal to growingPos and
		// reports the travel time through the callback.
		Sequence moveSeq = DOTween.Sequence().SetId(animalSStweenId);
		fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
		// Stored for IntoScreen, which every branch that moves the animal ends in.
		moveToCenterCallback = callback;

		StopDropItemSchesule_Dance();

		ResetChaneReActionVariable();

		// This range relies on enum order: states from Move_NoItem up to FarAway_Angry.
		if (animalMng.currentAnimalState >= AnimalManager.AnimalState.Move_NoItem && animalMng.currentAnimalState <= AnimalManager.AnimalState.FarAway_Angry) 
		{
			Debug.Log("Noitem Animal To Growing");
			StopChaseFinger();
			CancelAngry(false);
			KillThisAnimalTween();
			surpriseSprite.color = new Color(1f, 1f, 1f, 0f);
			float duration = 0f;

			if (animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway || 
			    animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry) 
			{
                // A far animal faces right at near scale before running off the right edge.
                ForceFlip(FlipX.Right, true);

                //稀にバグってモーションFarWalkで画面外にでる現象を防止
                if (transform.position.y < 265f)
                {
                    transform.position = new Vector2(transform.position.x, 334f);
                }

                Sequence farSeq = DOTween.Sequence();
				// Fixed timings of 0.6 s to the far start point and 0.1 s off screen, then
				// IntoScreen walks it to centre.
				farSeq.Append(transform.DOMove(fieldSceneMng.fieldPosCache.farAwayStartPos_R, 0.6f))
					.Append(transform.DOMove(fieldSceneMng.fieldPosCache.OutOfScreenPosList_R[2], 0.1f))
					.AppendCallback(IntoScreen);
			}
			else 
			{
				// A near, non-carrying animal goes straight to centre.
				KillThisAnimalTween();
                SleepCountReset();
				IntoScreen();
			}
		}

		else if (animalMng.currentAnimalState < AnimalManager.AnimalState.Move_NoItem) 
		{	
			Debug.Log("Hasitem Animal To Growing");
            // A carrying animal finishes its current tagged move before heading to centre, and
            // this replaces that tween's completion callback.
            DOTween.TweensById(animalSStweenId, true)[0].OnComplete(() =>
            {
				KillThisAnimalTween();
				IntoScreen();			
			});
		}

        else if(animalMng.currentAnimalState == AnimalManager.AnimalState.Sleep_NoItem || animalMng.currentAnimalState == AnimalManager.AnimalState.Dance_NoItem)
        {
            KillThisAnimalTween();
            surpriseSprite.color = new Color(1f, 1f, 1f, 0f);
            SleepCountReset();

            StopDropItemSchesule_Dance();
            ResetDropVariable();
            ResetChaneTouch();

            IntoScreen();
        }

		else 
		{
			Debug.LogWarning("MoveToCenter LogWarning!!");

		}
	}

	//移動終了後の処理ととってくるに戻る前の処理
	void IntoScreen()
	{	
		// Move_NoItem is set before the walk, so touches during it take the reaction branch.
		animalMng.currentAnimalState = AnimalManager.AnimalState.Move_NoItem;

		//色戻す
		ChangeColor_SS_FarAway(false);
		ChangeAnimalSSAnim(SS_AnimState.Walk);
		surpriseSprite.color = new Color(1f, 1f, 1f, 0f);

		// The scale tween sets positive x, so the animal ends facing left at near size.
		transform.DOScale(new Vector3(defaultScale, defaultScale, 1f), flipDuration);
		//ここを20に変えて何とかしたい
		//color操作しなけりゃ角度も変えずここに返ってくるとこまで--------

		Vector2 cachePos = transform.position;
		float moveDuration = DurationWithPoints(cachePos, growingPos);
		// Untagged move on the transform; KillThisAnimalTween stops it through transform.DOKill.
		transform.DOMove(growingPos, moveDuration);		
		// The callback runs when the move starts, not when it ends, and receives the duration so
		// the caller can match its own timing.
		moveToCenterCallback(moveDuration);
	}

	public void ForceSetGrowingPos()
	{
		// Compares only x and y; assigning the Vector2 also sets z to 0.
		if (((Vector2)transform.position) != growingPos) 
		{
			transform.position = growingPos;
		}

	}

    //リアクション--------------

    //触手
    public void PlayReAction(bool animalPinPointTouch)
    {
        // Handles a tap on the animal, with one branch each for moving, far away and sleeping
        // states.
        if(fieldSceneMng == null)
        {
            fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        }

        // Reactions need RegularGame, a state from Move_NoItem to ChaseFinger_NoItem in enum
        // order, and no wake-up in progress.
        if (fieldSceneMng.currentSceneState == FieldSceneManager.SceneState.RegularGame &&
            fieldSceneMng.animalMng.currentAnimalState >= AnimalManager.AnimalState.Move_NoItem &&
            fieldSceneMng.animalMng.currentAnimalState <= AnimalManager.AnimalState.ChaseFinger_NoItem &&
            !wakeUpIng)
        {
            // While chasing, only taps right on the animal count.
            if (fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.ChaseFinger_NoItem && !animalPinPointTouch)
            {
                return;
            }
            //リアクションに入るとフラグを立てて再度リアクションを出さないようにする
            if (SS_PartsRoot.AnimationNo != (int)SS_AnimState.ReAction &&
                SS_PartsRoot.AnimationNo != (int)SS_AnimState.ReAction2 &&
                          SS_PartsRoot.AnimationNo != (int)SS_AnimState.Angry &&
                          !isReActioning)
            {               
                //指を追い終わってから再開させたい。
                if(fieldSceneMng.animalMng.currentAnimalState <= AnimalManager.AnimalState.ChaseFinger_NoItem)
                {
                    StopChaseFinger();
                }

                // The flag and the already-playing checks stop a second reaction from starting
                // until ReActionCallBack runs.
                isReActioning = true;        
                reactionTimes++;     
                isCountingReActionWhile = false;

                animalMng.chaneReActon_Progress = 0f;
                // Each reaction adds to the streak; reaching limitChaneReActionTimes makes the
                // animal angry instead of reacting.
                animalMng.chaneReActionCount++;

                if (animalMng.chaneReActionCount >= animalMng.limitChaneReActionTimes)
                {
                    // Anger from a streak uses the long mode, with 256 taps and 8 laps.
                    StartAngry_FarAway(true);
                    animalMng.animaltouchNum = 0;

                    ResetChaneReActionVariable();
                    return;
                }
                
                animalMng.AddFriendtyPoint(fieldSceneMng.friendlyMng.pt_reAction);

                //リアクション中に他の処理を受け付けないようにする
                GetComponent<Collider2D>().enabled = false;
                // Movement pauses instead of being killed, so ReActionCallBack can resume the same
                // sequence from where it stopped.
                SS_PartsRoot.AnimationPause(true);
                PauseThisAnimalTween();

                int ss_state = 3;

                // ReAction2 on the third reaction and on multiples of 4 or 7: counts 3, 4, 7, 8
                // and 12 give ReAction2, while 1, 2, 5 and 6 give ReAction.
                ss_state = (reactionTimes % 4 == 0 || reactionTimes % 7 == 0 || reactionTimes == 3) ? (int)SS_AnimState.ReAction2 : (int)SS_AnimState.ReAction; //  1/4 または 1/7 または 3回目はReAction2

                // Amoeba replaces either choice with ReAction3 about 18% of the time.
                if (generation == FieldSceneManager.GrowthGeneEnum.Amoeba && LotOfOdd(18))
                {
                    ss_state = (int)SS_AnimState.ReAction3;
                }

                // Plays once; the end handler restores touch, movement and Walk.
                SS_PartsRoot.AnimationPlay(ss_state, 1);
       
                SS_PartsRoot.FunctionPlayEnd = ReActionCallBack;                
            }
        }

        else if (fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway ||
                 fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry)
        {
            // Far taps are counted in AnimalManager; the fourth tap only offers the movie ad
            // button when one is ready and never counts as the return tap.
            animalMng.animaltouchNum++;
            if (animalMng.animaltouchNum == 4)
            {
                if (SingletonMonoBehaviour<SuperManager>.Instance.ReadyUnityAd())
                {
                    fieldSceneMng.uiMng.call_MovieAdBtn.Appear();
                }
                return;
            }
            // With returnTapNum 3 the third tap calls the animal back; with 4, the fourth shows
            // the ad button and the fifth brings it back. An angry animal never returns by
            // tapping.
            if (animalMng.animaltouchNum >= returnTapNum && animalMng.animaltouchNum != 4 && fieldSceneMng.animalMng.currentAnimalState != AnimalManager.AnimalState.FarAway_Angry)
            {
                Debug.LogWarning("WakeUp!");
                animalMng.animaltouchNum = 0;
                SleepCountReset();
                StartSerchItemOutScreen();
            }

        }

        else if (fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.Sleep_NoItem)
        {
            //リアクション----------
            //リアクション回数を数える                                
            animalMng.animaltouchNum++;

            // Rapid tapping while asleep can trigger anger before the tap count check.
            if (CountChaneTouch_Sleep())
            {
                return;
            }

            //指定回数に達した場合
            if (animalMng.animaltouchNum >= returnTapNum)
            {

                // Reaching the count resets it; 20% of the time, or when isForceAngry is set, the
                // animal goes angry instead of fetching.
                animalMng.animaltouchNum = 0;

                SleepCountReset();
                // The drop call after this block still runs, but the new state or wakeUpIng makes
                // DropItem return without dropping.
                if (LotOfOdd(20) || isForceAngry)
                {
                    StartAngry_FarAway();
                }
                else
                {

                    StartSerchItemOutScreen();
                }
            }



            //寝てるときドロップを出来るようにする----
            DropItem(DropSituation.SleepDrop);
        }
        else if (animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry)
        {
        }
    }

    //Sleepタップ間隔計測----------
    private bool CountChaneTouch_Sleep()
    {
        // Counts sleep taps inside the window opened by the first tap; later taps do not extend
        // it, and Update clears the count when it expires.
        animalMng.chaneTouchCount_Sleep++;
        isStartTouchInterval = true;

        // Reaching the limit inside the window makes the animal angry in long mode and resets both
        // counters.
        var limitCount = animalMng.limitTouchCountToAngry_Sleep;
        if (animalMng.chaneTouchCount_Sleep >= limitCount)
        {
            StartAngry_FarAway(true);
            ResetChaneTouch();
            animalMng.animaltouchNum = 0;
            return true;
        }

        return false;
    }

    private void Angry_limitTouch()
    {
      

    }

    //リアクション
    public bool ReActionCallBack(GameObject obj)
    {
        //リアクション終了を知らせる
        isReActioning = false;
        // Starts the cooldown after which Update resets the reaction streak.
        isCountingReActionWhile = true;

        // Runs as the reaction's FunctionPlayEnd: touch comes back, paused tweens resume, Walk
        // plays, and true is returned to the player.
        GetComponent<Collider2D>().enabled = true;

        //リアクションに他の動きへ
        //元に戻す処理を戻し呼び出す

        ResumeThisAnimalTween();
        // FunctionPlayEnd is not cleared here, so this handler stays registered until something
        // replaces it.
        ChangeAnimalSSAnim(SS_AnimState.Walk);
        return true;
    }

    //リアクション前の状態に戻す
    public void ReActionRecovery_Resume()
    {
  
        //リアクション終了を知らせる
        isReActioning = false;

        // Only clears the reaction flag and restores touch; paused tweens stay paused.
        GetComponent<Collider2D>().enabled = true;
    }
    //Resumeの共通化
    void ResumeThisAnimalTween()
    {
        // Resumes both the tagged group and tweens on the transform, undoing PauseThisAnimalTween.
        DOTween.Play(animalSStweenId);
        transform.DOPlay();
    }
    //リアクションを経てからの挙動。

    public void StartAngry_FarAway(bool isForceLongTime = false)
    {
        // One anger at a time, and never for Amoeba; isAngryStating is cleared in
        // StartMoveFarAround's first callback or by StartSleep.
        if (!isAngryStating)
        {
            if (generation != FieldSceneManager.GrowthGeneEnum.Amoeba)
            {
                isAngryStating = true;
                SleepCountReset();

                // FarAway_Angry is set before the animation, so taps during it take the far branch
                // and cannot call the animal back.
                animalMng.currentAnimalState = AnimalManager.AnimalState.FarAway_Angry;
                GetComponent<Collider2D>().enabled = false;
                animalMng.AddFriendtyPoint_Angry();

                SS_PartsRoot.AnimationPause(true);
                PauseThisAnimalTween();
                StopChaseFinger_directly();

                // Clears any earlier end handler, such as a reaction's, before registering the
                // anger one.
                SS_PartsRoot.FunctionPlayEnd = null;   //初期化はしてるはず。

                //効果音1
                SoundManager.Instance.PlaySE(fieldSceneMng.clips.angry, 0.57f);

                // Angry plays once at rate 1.2; when it ends, the animal storms off far away,
                // walking out from its current spot.
                SS_PartsRoot.AnimationPlay((int)SS_AnimState.Angry, 1, -1, 1.2f);
                SS_PartsRoot.FunctionPlayEnd = (p_owner) =>             // モーションの最後まで再生した時に呼ばれる関数の登録.
                {
                    isReActioning = false;
                    StartMoveFarAround(true, true, isForceLongTime);
                    return (true);                          // [再生側も処理をする]という戻り値を返す.
                };
                // A forced anger is used up here.
                isForceAngry = false;
                SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("Animal", nickName, "Angry!", 1);
            }
        }
    }

	//ドロップ処理
	public void DropItem(DropSituation situation, bool isMany = false)
    {
        // Drops are allowed only while sleeping, dancing, moving empty-handed or chasing, and
        // never during a wake-up, because wakeUpIng is joined by || after the && chain.
        if (animalMng.currentAnimalState != AnimalManager.AnimalState.Sleep_NoItem &&
            animalMng.currentAnimalState != AnimalManager.AnimalState.Dance_NoItem &&
            animalMng.currentAnimalState != AnimalManager.AnimalState.Move_NoItem &&
            animalMng.currentAnimalState != AnimalManager.AnimalState.ChaseFinger_NoItem || wakeUpIng)
        {
            Debug.LogWarning("isItemDroping=" + isItemDroping+"wakeUpIng"+wakeUpIng);
            return;
        }

        // Outside RegularGame nothing drops.
        if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState != FieldSceneManager.SceneState.RegularGame)
        {
            return;
        }
        
        // Candidates are read from the item cache; with none, nothing changes, not even dropTimes.
        var emptyItemlist = itemCache.EmptyItemList_Returned_NoDoroping();

        //アイテムが出せるアイテムが存在しない場合はキャンセル。
        if (emptyItemlist.Count == 0)
        {
            return;
        }

        //落とす---
        //drop動作情報を保存
        isItemDroping = true;
        ++dropTimes;
        
        // A new list is made on each call, so the field only holds the latest batch.
        nextDropItemList = new List<ItemScript>();

        // A single drop picks at random; isMany takes items from the start of the list.
        if (!isMany)
        {
            nextDropItemList.Add(emptyItemlist[UnityEngine.Random.Range(0, emptyItemlist.Count)]);
        }
        else
        {

            // Three or fewer candidates all drop; more than three drop the first 1 to 3: with 5
            // candidates a roll of 2 drops items 0 and 1.
            int needDropNumber = emptyItemlist.Count;
            if (needDropNumber > 3)
            {
                needDropNumber = UnityEngine.Random.Range(1, 4);
            }

            for (int i = 0; i < needDropNumber; i++)
            {
                nextDropItemList.Add(emptyItemlist[i]);
            }
        }

        for (int i = 0; i < nextDropItemList.Count; i++)
        {
            var nextDropItem = nextDropItemList[i];
            // Marks the item in flight until DropItemSetting clears it.
            nextDropItem.isDoroping = true;

            //TOP
            landingPoint = nextDropItem.startPos;
            Debug.Log("If Dotween Callback Error Here");
            //itemの再初期化
            itemCache = SingletonMonoBehaviour<FieldSceneManager>.Instance.itemCache;

            // The cache is refetched before asking it for the next drop sprite.
            nextDropItem.SetSprite(itemCache.GetNextDropItemSprite());
            // Kills tweens targeting the item's transform, so a previous drop of the same item
            // cannot finish over this one.
            DOTween.Kill(nextDropItem.transform);

            //出現位置を初期化して再設定しないと前回の位置にでる
            nextDropItem.transform.position = transform.position;


            //モーションと地面の距離からどこまでその場から高く飛ばすかを計算
            float dropInitY = 0;



            // The value is passed to DOLocalJump as jump power. Above y 0 it is y + distance + 80;
            // otherwise y + distance / 4: at y -100 with a landing 100 away that gives -75.
            if (transform.position.y > 0) 
			{
				//上の方
				dropInitY = transform.position.y + Mathf.Abs(UnityEngine.Vector2.Distance(transform.position, landingPoint)) + 80f;
			}
			else 
			{
				dropInitY = transform.position.y + Mathf.Abs(UnityEngine.Vector2.Distance(transform.position, landingPoint)) / 4;
			}

            // While moving or chasing, the power is y + 180 instead.
            if (animalMng.currentAnimalState != AnimalManager.AnimalState.Dance_NoItem && animalMng.currentAnimalState != AnimalManager.AnimalState.Sleep_NoItem)
            {
                dropInitY = transform.position.y + 180.0f;//落ちるために到達すべき高さを決める。

            }

			// Starts at zero scale at the animal's position and grows to 0.5 within the first 0.2
			// s of the jump.
			nextDropItem.transform.localScale = new Vector2(0f, 0f);
            nextDropItem.gameObject.SetActive(true);
			fieldSceneMng.soundMng.PlaySE(fieldSceneMng.clips.itemDrop);

            // The first sleep drop, before its lecture is done, switches the scene to
            // AdCallQuestion and opens the lecture once the item lands.
            bool showLecture = situation == DropSituation.SleepDrop && !SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadDoneLecture("Key_Lecture_SleepDrop");

            if ( showLecture )
            {
                SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.AdCallQuestion);
                //解説する場合はカウントしないので、解説時間分足しもどしておく
                sleepTime = 0f;
                // Sleep time restarts with 10 s to go.
                returnDuration = 10f;
            }

            Sequence dropSeq = DOTween.Sequence().SetId(dropItemTween);
            // The jump targets 30 below the landing point; after the shadow appears, an eased 0.25
            // s move settles it on the landing point.
            dropSeq.Append(nextDropItem.transform.DOLocalJump(new Vector2(landingPoint.x, landingPoint.y - 30), dropInitY, 1, 1.0f)).Join(
                           nextDropItem.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f))
                .AppendCallback(() =>
                {
                    //落下したら影を出す
                    nextDropItem.shadow.gameObject.SetActive(true);
                })
                .Append(nextDropItem.transform.DOMove(landingPoint, 0.25f)
                .SetEase(Ease.OutQuad))
                .AppendCallback(() =>
                        {
                             // Each callback captures its own loop variable, so every item's
                             // landing updates that item.
                             DropItemSetting(nextDropItem);

                            if (showLecture)
                            {
                                SingletonMonoBehaviour<FieldSceneManager>.Instance.qMng.OpenLectureWindow_SleepDrop();
                            }
                        });
        }
    }

    /// <summary>
    /// Clears the drop count and flag; WakeUp and MoveToCenter call it when sleep or dance ends.
    /// </summary>
    private void ResetDropVariable()
    {
        dropTimes = 0;
        isItemDroping = false;  //ドロップ可能状態にする。ドロップ可否判定の問題を回避する為
    }

    /// <summary>
    /// Hands the landed item back to the cache and clears both in-flight flags.
    /// </summary>
    private void DropItemSetting(ItemScript nextDropItem_)
    {
        itemCache.LandingItem(nextDropItem_);

        //フラグを受け渡し
        isItemDroping = false;

        nextDropItem_.isDoroping = false;
    }

    /// <summary>
    /// Kills any earlier schedule so only one runs; the first batch drops 1.3 s after the dance
    /// starts.
    /// </summary>
    private void StartDropItem_Dance()
    {
        DOTween.Kill("DanceDrop");

        ReturnDefaultScale();
        Sequence dropSeq = DOTween.Sequence().SetId("DanceDrop");
        dropSeq.AppendInterval(1.3f).AppendCallback(() =>
        { 
            DropItem(DropSituation.DanceDrop,true);
            DropItemSchesule_Dance();
        });
    }

    //キルかましてからスタート
    private void DropItemSchesule_Dance()
    {
        // Loops forever every 2 s, so batches drop at 3.3 s, 5.3 s and so on after the dance
        // starts, until StopDropItemSchesule_Dance kills the id.
        Sequence dropSeq = DOTween.Sequence().SetId("DanceDrop");

        dropSeq.AppendInterval(2f).AppendCallback(() => 
        {
            DropItem(DropSituation.DanceDrop, true);
        }).SetLoops(-1);
    }
    /// <summary>
    /// Kills both the first delay and the loop, since they share the same id.
    /// </summary>
    public void StopDropItemSchesule_Dance()
    {      
        DOTween.Kill("DanceDrop");
    }
    
    //指追い-----
    public void StartChaseFinger()
    {
        // A pending stop timer is killed even when the chase below does not start.
        DOTween.Kill(twnID_ChaseFingerTimer);

        GetComponent<BoxCollider2D>().enabled = true;
        isReActioning = false;

        // A chase starts only from Around_NoItem or Move_NoItem, never while angry or already
        // chasing; the movement itself happens in Update.
        if (!isChaseStart && !isAngryStating)
        {
            if (animalMng.currentAnimalState == AnimalManager.AnimalState.Around_NoItem ||
                animalMng.currentAnimalState == AnimalManager.AnimalState.Move_NoItem)
            {
                animalMng.currentAnimalState = AnimalManager.AnimalState.ChaseFinger_NoItem;
                isChaseStart = true;
                animalMng.AddFriendtyPoint(SingletonMonoBehaviour<FieldSceneManager>.Instance.friendlyMng.pt_Chase);


                // Route tweens stop so Update's per-frame moves are the only thing moving the
                // animal.
                KillThisAnimalTween();

                surpriseSprite.DOFade(0f, 0f);
                touchMng = SingletonMonoBehaviour<FieldSceneManager>.Instance.touchMng;
                //一定距離離れていたら向きを変える
                if (UnityEngine.Vector2.Distance(touchMng.tapPoint, transform.position) > 120f)
                {
                    // The animal turns to the finger only when it is more than 120 away, so small
                    // offsets do not flip it.
                    FlipWithEndPos(touchMng.tapPoint);
                }
                // Walk plays at rate 3 with a count of -1.
                SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk, -1, -1, 3);

                SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("Animal", nickName, "ChaseFinger", 1);
            }
        }
    }

    //タイマー終了後は指追いを初期化
    public void StopChaseFingerTimer(float time = 5f)
    {

        // Ends the chase after time seconds, 5 by default; a new StartChaseFinger kills this
        // timer.
        Sequence timerSeq = DOTween.Sequence().SetId(twnID_ChaseFingerTimer);
        timerSeq.AppendInterval(time)
            .AppendCallback(() =>
        {
            Debug.Log("If Dotween Callback Error Here");
            StopChaseFinger();
        });
    }
    /// <summary>
    /// Ends a chase only in the chase state and sends the animal back to fetching through
    /// StartSerchItemOutScreen.
    /// </summary>
    private void StopChaseFinger()
    {
        if (isChaseStart && animalMng.currentAnimalState == AnimalManager.AnimalState.ChaseFinger_NoItem)
        {
            isChaseStart = false;
            SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk, -1, -1, defaultRateTime);
            Sequence backToIaistartSeq = DOTween.Sequence().SetId(animalSStweenId);
            StartSerchItemOutScreen();
        }
    }

    //飛ばす時用
    private void StopChaseFinger_directly()
    {
        // Stops the per-frame chase and resets Walk without changing state or route, for anger and
        // growth.
        isChaseStart = false;
        SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk, -1, -1, defaultRateTime);
    }
    /// <summary>
    /// Ends a chase in place: tweens stop and the state becomes Move_NoItem, but no new route
    /// starts.
    /// </summary>
    public void StopChaseFinger_Quiet()
    {
        if (isChaseStart)
        {
            isChaseStart = false;

            KillThisAnimalTween();

            SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk, -1, -1, defaultRateTime);
            Sequence backToIaistartSeq = DOTween.Sequence().SetId(animalSStweenId);
            animalMng.currentAnimalState = AnimalManager.AnimalState.Move_NoItem;            
        }
    }

    

    // Update is called once per frame
    void Update ()
	{
		//指おい
		if (isChaseStart) 
		{
			// Target is the tap point plus the offset; facing right (negative scale) mirrors the
			// offset's x.
			Vector2 chasePos = touchMng.tapPoint + (Vector2)fingerChaseOffset;

			if(transform.localScale.x < 0)
            {
				chasePos = touchMng.tapPoint + new Vector2(-fingerChaseOffset.x, fingerChaseOffset.y);
			}

			Vector3 diff = chasePos - new Vector2(transform.position.x, transform.position.y);
			diff = diff.normalized;
			float len = UnityEngine.Vector2.Distance(chasePos, transform.position);

			#region 最終形態
			// The animal idles within 30 units of the target or when the target's y is above 284,
			// and walks otherwise.
			if (len <= 30 || chasePos.y > 284)
			{
				isChaseContinue = false;
                
                if (chasingAnimalState != SS_AnimState.Idle)
                {
                    SS_PartsRoot.AnimationPlay((int)SS_AnimState.Idle);

                    chasingAnimalState = SS_AnimState.Idle;
                }
			}

			else
			{
				//停止処理をなくしたよ。
				isChaseContinue = true;

				if (chasingAnimalState != SS_AnimState.Walk)
				{
					SS_PartsRoot.AnimationPlay((int)SS_AnimState.Walk, -1, -1, 4);

					chasingAnimalState = SS_AnimState.Walk;
				}

			}
			#endregion
					
				
			//指に追われた時の移動処理
			if (isChaseContinue)
			{

				// Moves 400 units per second along the unit direction; at 60 fps that is about 6.7
				// units a frame, below the 30-unit stop distance, so it settles without
				// overshooting.
				transform.position = transform.position + diff * 400 * Time.deltaTime;
			}


		}

		//タップ間隔計測
		if (isStartTouchInterval) 
		{
			// The rapid-tap window closes after maxTouchInterval_Sleep seconds and resets the
			// sleep tap count.
			touchIntervalTime += Time.deltaTime;
			var maxInterval = animalMng.maxTouchInterval_Sleep;
			if (touchIntervalTime >= maxInterval) 
			{
				Debug.LogWarning("TouceReset");
				touchIntervalTime = 0f;
				ResetChaneTouch();
			}
		}

		//Angearchanseltime
		if (isAngryDurationCount) 
		{
			// When anger outlasts its duration it is cancelled even without any taps.
			animalMng.farawayAngry_Progress += Time.deltaTime;
			if (animalMng.farawayAngry_Progress > animalMng.farawayAngry_Duration) 
			{
                //時間経ったら触らなくてもキャンセルする処理
                CancelAngry();

			}
		}

		//digest
		if (isCountingReActionWhile) 
		{
			// The reaction streak resets if no new reaction follows within chaneReActon_Duration
			// of the last one ending.
			animalMng.chaneReActon_Progress += Time.deltaTime;
			if (animalMng.chaneReActon_Progress > animalMng.chaneReActon_Duration) 
			{
				ResetChaneReActionVariable();
			}
		}

		//スリープからの復帰カウント---
		CountSleepTime_update();

	}

	/// <summary>
	/// Clears the streak count and its cooldown; MoveToCenter, reaching the limit and the cooldown
	/// expiring all call it.
	/// </summary>
	private void ResetChaneReActionVariable()
	{
		animalMng.chaneReActon_Progress = 0f;
		isCountingReActionWhile = false;
		animalMng.chaneReActionCount = 0;      
	}

	#region
	/// <summary>
	/// Leaves touchIntervalTime as it is, so a later window starts from the remaining time.
	/// </summary>
	void ResetChaneTouch()
	{
		animalMng.chaneTouchCount_Sleep = 0;
		isStartTouchInterval = false;
	}
	#endregion

	/// <summary>
	/// Walks to the ending centre, shows the name label, plays ReAction2 once, then walks off left.
	/// </summary>
	public void Walk_Ending()
	{
		Sequence finishWalk = DOTween.Sequence();
        ChangeAnimalSSAnim(SS_AnimState.Walk);

        if(SingletonMonoBehaviour<FieldSceneManager>.Instance.isEndingDebug)
        {
            debugAnimalSpeed = 5;
        }

		// Time is 1.5 times the normal walk, divided by debugAnimalSpeed: 300 units at speed 100
		// gives 4.5 s, or 0.9 s in debug.
		finishWalk.Append(transform.DOMove(endingCenterPos, DurationWithPoints(transform.position, endingCenterPos) * 1.5f / debugAnimalSpeed))
			.AppendCallback(() => 
			{
                Debug.Log("If Dotween Callback Error Here");
                SingletonMonoBehaviour<FieldSceneManager>.Instance.uiMng.EndingLblAppear(nickName);
            })
			.AppendInterval(1)
			.AppendCallback(() => 
			{
                Debug.Log("If Dotween Callback Error Here");
                SS_PartsRoot.AnimationPlay((int)SS_AnimState.ReAction2, 1);
                // When ReAction2 ends, the walk-off runs as the end handler.
                SS_PartsRoot.FunctionPlayEnd = WalkToLeft_Ending;
            });
	}

	/// <summary>
	/// Hides the label, walks 700 units left at the ending pace, then starts the next generation's
	/// ending walk; it returns true as the end handler's result.
	/// </summary>
	bool WalkToLeft_Ending(GameObject go)
	{
		ChangeAnimalSSAnim(SS_AnimState.Walk);

		//名前は出てもTapTextは出ない
		SingletonMonoBehaviour<FieldSceneManager>.Instance.uiMng.EndingLblDisappear();

		Sequence walkToNext = DOTween.Sequence();
		Vector2 lastPos = new Vector2(transform.position.x - 700, transform.position.y);
        walkToNext.Append(transform.DOMove(lastPos, DurationWithPoints(transform.position, lastPos) * 1.5f / debugAnimalSpeed))
			.AppendCallback(() => 
			{
                Debug.Log("If Dotween Callback Error Here");
                // The next generation is the enum value plus one, so the enum order sets the order
                // of the ending parade.
                int nextGene = (int)generation + 1;
				Debug.Log("nextGene=" + nextGene);
				animalMng.StartEndingWalk((FieldSceneManager.GrowthGeneEnum)nextGene);
			});

		return true;
	}

	//どのくらいの確立で降るか↓
	public bool LotOfOdd(float odd)
	{
		// The float overload includes both ends; odd is a percentage, so 20 returns true about 20%
		// of the time and 0 or less never does.
		float randomNumber = UnityEngine.Random.Range(0f, 100f);

		if (randomNumber < odd) 
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    /// <summary>
    /// SleepDrop is the only case that can open the first-drop lecture in DropItem.
    /// </summary>
    public enum DropSituation
    {
        DanceDrop,
        SleepDrop
    }
}
