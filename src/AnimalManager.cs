/*
 * Runs the field screen's animal. One SSControllerScript is kept as currentActiveAnimal, its next
 * behavior is picked by weighted rolls, and its friendliness score is tracked. Start collects the
 * animal objects under this component and hides the tagged ones under ssView; ActiveAnimal later
 * shows the one that matches the saved generation and character. On resume, RebootAnimal_AndItem
 * picks a state from how long the app was closed, puts items down and grants return bonuses.
 * Births run as DOTween sequences that swap currentActiveAnimal and reveal the new animal through
 * a growing light, and the ending lines up earlier generations for a walk.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using GameObjectExtention;
using System;
using System.Linq;
using Library_SpriteStudio;
using System.Diagnostics;

/// <summary>
/// Field画面のアニマル大別（初期の孵化時のアメーバなど）
/// どの状態にあるか管理
/// </summary>

public class AnimalManager : MonoBehaviour {

    /// <summary>
    /// Broad behavior state of the active animal. It is stored as currentAnimalState and read back
    /// from SaveAnimalObj.animaState when the app resumes.
    /// </summary>
    public enum AnimalState : int {
        Move_HasItem,
        Stop_HasItem,
        Move_NoItem,
        Stop_NoItem,
        Around_NoItem,
        ChaseFinger_NoItem,
        FarAway,
        FarAway_Angry,
		Sleep_NoItem,
        Dance_NoItem,
        TakePresent
    }
    /// <summary>
    /// Only some paths here assign this (SetRandomAnimalState, SetFinishAdMovie and the two longest
    /// close branches of RebootAnimal_AndItem). The lecture check in RebootAnimal_AndItem reads it
    /// right after those branches.
    /// </summary>
    public AnimalState currentAnimalState;

    public GameObject ssView;

    /// <summary>
    /// Start appends every SSControllerScript found under this object, including inactive ones, to
    /// whatever the inspector already put here. Entries are later matched by generation and
    /// animalChara.
    /// </summary>
    [Header ("各ステージごとにアニマルを納めておく")]
    [SerializeField]
    public List<SSControllerScript> animalSSList = new List<SSControllerScript>();

    FieldSceneManager fieldSceneMng;

    /// <summary>
    /// Most methods here dereference this without a null check, so it must be set, by ActiveAnimal
    /// or a birth effect, before they run.
    /// </summary>
    public SSControllerScript currentActiveAnimal;

    /// <summary>
    /// Compared in RebootAnimal_AndItem with the saved anger progress plus the time the app was
    /// closed.
    /// </summary>
    [Header("このアニマルの怒り継続時間")]
    [SerializeField]
	public float farawayAngry_Duration = 30f;

	/// <summary>
	/// Used as cumulative thresholds in SetRandomAnimalState over a roll of 1 to 1000. With
	/// 333/333/331, rolls 1–333 search, 334–666 sleep, 667–997 go far away, and 998–1000 fall
	/// through to a 10 second dance.
	/// </summary>
	[Header("Reboot時の各状態の確率。合計で１000になるように設定")]
	[SerializeField]
	public int serchOdd = 333;
	[SerializeField]
	public int sleepOdd = 333;
    [SerializeField]
    public int farawayOdd = 331;

    public SpriteRenderer lightSprite;

    public ParticleSystem growthPtc;

	public ParticleSystem growthPtc_ending;

    [Space]
    [SerializeField]
    [Header("この回数のスリープ・遠方につき一回の動画広告ボタン表示")]
    public int returnTimesFrequency;

    [Header("怒り経過時間")]
    [SerializeField]
    public float farawayAngry_Progress = 0f;

    [Space]
    [SerializeField]
    [Header("x秒間にy回以上タッチすると怒る Sleep時")]
    public float maxTouchInterval_Sleep;
    public int limitTouchCountToAngry_Sleep;
    [SerializeField]
    [Header("スリープ時の連続タッチのカウント")]
    public int chaneTouchCount_Sleep = 0;

    [Space]
    [SerializeField]
    [Header("連続リアクション回数のカウント")]
    public int chaneReActionCount=0;

    [SerializeField]
    [Header("連続リアクション怒り発動（この回数連続リアクションで怒り）")]
    public int limitChaneReActionTimes;

    [SerializeField]
    [Header("連続リアクションとみなす時間")]
    public float chaneReActon_Duration;

    [HideInInspector]
    public float chaneReActon_Progress;

    [Space]
	[SerializeField]
	[Header("100%プレゼントがもらえる")]
	public bool debug_100Present;

    [Space]
	[SerializeField]
	[Header("アニマルたっち回数")]
	public int animaltouchNum;

	public SpriteRenderer heart_present;

    SuperManager superMng;

	[Space]
    public bool hasItem;
    public SpriteRenderer presentSprite;

    public ItemTextObj itemTextObj;

    public ItemTextObj.Param nickNameList;
    public ItemTextObj.Param presentNameList;

    /// <summary>
    /// Cumulative thresholds for ChangeAnimalAction when every item spot is full, compared with
    /// strict less-than over a roll of 1 to 1000. Around_Full is not read; walking around takes
    /// whatever the other three leave.
    /// </summary>
    [Header("アイテムを置いた直後の行動確率合計1000置き場無し")]
    [SerializeField]
    public int sleepOdd_Full;
    public int farAwayOdd_Full;
    public int around_Full;
    public int danceOdd_Full;

    /// <summary>
    /// Thresholds for ChangeAnimalAction when spots are free. Small-around takes the remainder
    /// after sleep, far-away and dance, so smallAround_Empty is not read there.
    /// ChangeSleepOdd_WithFirendly can overwrite all of these.
    /// </summary>
    [SerializeField]
    [Header("置き場空きあり合計1000")]
    public int sleepOdd_Empty;
    public int smallAround_Empty;
    public int farAwayOdd_Empty;
    public int danceOdd_Empty;
    /// <summary>
    /// Percent chance, through LotOfOdd, that an animal with free item spots takes a sub-action
    /// instead of going to search for items.
    /// </summary>
    [SerializeField]
    [Header("空きがあるときのサブアクションへの移行％")]
    public float emptySubActionOdd;

    /// <summary>
    /// MaxDanceDuraiton caps DecideDanceDuration and is the dance length after the longest absence;
    /// MinDanceDuraiton is the base of that formula.
    /// </summary>
    [Header("ダンス継続時間MAX MIN")]
    [SerializeField]
    public float MaxDanceDuraiton;
    public float MinDanceDuraiton;
    public int danceOdd;

    /// <summary>
    /// When true, the birth light phases last 0.5 seconds instead of 5.
    /// </summary>
    public bool isShortTime = false;

    public ParticleSystem heartOpenPtc;
	/// <summary>
	/// Set only by StartHeartOpenEffect; StopHeartOpenEffect reads it, so the effect must have been
	/// started first.
	/// </summary>
	ParticleSystem heartOpenPtcClone;

	/// <summary>
	/// Replaced by a fresh duplicate on each birth, so it always refers to the latest growth
	/// particles.
	/// </summary>
	[HideInInspector]
    public ParticleSystem growthPtcClone;

	/// <summary>
	/// Keeps the outgoing animal during StartBornEffect_0thTo1th, because its delayed callbacks
	/// still fade and hide it after currentActiveAnimal has moved to the new one.
	/// </summary>
	SSControllerScript beforeAnimal;

	/// <summary>
	/// Answer tallies refilled by each TopManyChara call; they are reset to zero at its start.
	/// </summary>
	int trustNum = 0;
	int brabeNum = 0;
	int inteliNum = 0;

    /// <summary>
    /// Order matters here. AllAnimalInactive hides the tagged animals under ssView first; then the
    /// children of this component, inactive ones included, are added to animalSSList.
    /// </summary>
    void Start() {
        fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        AllAnimalInactive();
        SSControllerScript[] ss = this.GetComponentsInChildren<SSControllerScript>(true);
        foreach (SSControllerScript s in ss)
        {
            animalSSList.Add(s);
        }

        var superMng = SuperManager.Instance;

    }

    /// <summary>
    /// Nicknames come from sheet 1 and present names from sheet 0. Entry 0 is used for Japanese and
    /// entry 1 for every other language.
    /// </summary>
    public ItemTextObj.Param GetNickNameList()
    {
        var superMng = SuperManager.Instance;

        return superMng.languageEnum == SuperManager.Language.Japanese ? itemTextObj.sheets[1].list[0] : itemTextObj.sheets[1].list[1];
    }

    public ItemTextObj.Param GetPresentNameList()
    {
        var superMng = SuperManager.Instance;

        return superMng.languageEnum == SuperManager.Language.Japanese ? itemTextObj.sheets[0].list[0] : itemTextObj.sheets[0].list[1];
    }

    /// <summary>
    /// このアニマルManagerの介するアニマルのSSを非アクティブ化する
    /// </summary>
    public void AllAnimalInactive() {
        SSControllerScript[] ss = ssView.GetComponentsInChildren<SSControllerScript>(true);
        foreach (SSControllerScript s in ss) {
            // Only objects tagged ssController are switched, so other SSControllerScript objects
            // under ssView keep their active state.
            if (s.tag == "ssController") {
                s.gameObject.SetActive(false);
            }
        }
    }
    public void AllAnimalActive() {
        SSControllerScript[] ss = ssView.GetComponentsInChildren<SSControllerScript>(true);
        foreach (SSControllerScript s in ss) {
            if (s.tag == "ssController") {
                s.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Save時<KeySSNameStr_Stage>からSSを取り出す
    /// </summary>
    /// <param name="saveData"></param>
    public void ActiveAnimal(SaveAnimalObj saveData) {
        AllAnimalInactive();
        SSControllerScript ss = GetAnimalSS_With_GeneAndCharaObj(saveData);
        currentActiveAnimal = ss;
        ss.gameObject.SetActive(true);
    }

    /// <summary>
    /// 友好度を加算する　上限下限100/0％
    /// </summary>
    /// <param name="value"></param>
    public void AddFriendtyPoint(float value){
        if(currentActiveAnimal != null) {
            if (currentActiveAnimal.detailSaveData.isOpenPresent){
                currentActiveAnimal.detailSaveData.friendlyAmount = 100f;
                return;
            }
			if(value < 0f && currentActiveAnimal.detailSaveData.friendlyAmount < 50 ){ 
                return;
            }
            // Gains are scaled by the animal's presentGetEasy, except amounts equal to the growth
            // or ad-movie bonus. The check compares values, so any gain equal to either bonus also
            // skips the scaling.
            if (value > 0f && value != FieldSceneManager.Instance.friendlyMng.pt_doneGrowth && value !=FieldSceneManager.Instance.friendlyMng.pt_returnMovie)
            {
                value *= currentActiveAnimal.presentGetEasy;
            }
            currentActiveAnimal.detailSaveData.friendlyAmount += value;
            if(currentActiveAnimal.detailSaveData.friendlyAmount > 100f) {
                currentActiveAnimal.detailSaveData.friendlyAmount = 100f;
            }
            if (currentActiveAnimal.detailSaveData.friendlyAmount < 0f) {
                currentActiveAnimal.detailSaveData.friendlyAmount = 0f;
            }
        }
    }

    /// <summary>
    /// Takes away a tenth of the current score: 80 gives −8 and leaves 72. AddFriendtyPoint ignores
    /// it while the score is under 50.
    /// </summary>
    public void AddFriendtyPoint_Angry(){
        float point = -(currentActiveAnimal.detailSaveData.friendlyAmount * 0.1f);
        AddFriendtyPoint(point);

    }

    /// <summary>
    /// プレゼント発生確率を抽選する
    /// </summary>
    /// <returns>true:プレゼント発生</returns>
    public bool OddPresentCurrentAnimal() {
        //デバッグ用　必ずプレゼントがもらえる
        if (FieldSceneManager.Instance.animalMng.debug_100Present)
        {
            return true;
        }

        float friendly = currentActiveAnimal.detailSaveData.friendlyAmount;
        float presentEasy = currentActiveAnimal.presentGetEasy;

        // Tiers by friendliness: under 25 never, 25–50 2%, 50–60 4%, 60–70 5%, 70–80 6%, and 98 or
        // more 100%. Only the 80–98 tiers are scaled by presentGetEasy; for example, 92 with
        // presentGetEasy 1.2 gives 50 × 1.2 = 60%.
        if (friendly < 25) { 
            return false;
         }else if( 25 <= friendly && friendly < 50 ){
            return LotOfOdd(2);
        }else if( 50 <= friendly && friendly < 60 ){
            return LotOfOdd(4);
        }else if( 60 <= friendly && friendly < 70 ){
            return LotOfOdd(5);
        }else if( 70 <= friendly && friendly < 80 ){
            return LotOfOdd(6);
        }else if( 80 <= friendly && friendly < 90 ){
            return LotOfOdd(10 * presentEasy);
        }else if( 90 <= friendly && friendly < 95 ){
            return LotOfOdd(50 * presentEasy);
        }else if( 95 <= friendly && friendly < 98 ){
            return LotOfOdd(80 * presentEasy);
        }else if( 98 <= friendly ) {
            return LotOfOdd(100);
        }
        return false;
    }

    /// <summary>
    /// Inputの確率でTrueを返す　1=1％　100=100％　1000=0.1%
    /// </summary>
    /// <param name="odd"></param>
    /// <returns></returns>
    public bool LotOfOdd(float odd) {
        float f = UnityEngine.Random.Range(0, 100f);
        return f < odd;
    }

    /// <summary>
    /// WalkAroundが終わるたびに呼び出される
    /// </summary>
    public void ChangeAnimalAction() {
        // Looks up the scene manager again here, so this works even when called before Start has
        // set the field.
        fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        if (fieldSceneMng.currentSceneState == FieldSceneManager.SceneState.RegularGame) {
            ItemCache itemcache = fieldSceneMng.itemCache;

            // Runs before the rolls so that, at full friendliness or after the present is opened,
            // the empty-spot weights below are already overwritten.
            ChangeSleepOdd_WithFirendly();
            UnityEngine.Debug.Log("ChangeAction itemfull=" + itemcache.DoneAllItemFull());
            if (itemcache.DoneAllItemFull()){
                // The int overload gives 1 to 1000. With sleep, far-away and dance set to 250
                // each, 1–249 sleeps, 250–499 goes far away, 500–749 dances for 12 seconds and
                // 750–1000 walks around.
                float r = UnityEngine.Random.Range(1, 1001);
                if (r < sleepOdd_Full) {
                    currentActiveAnimal.StartSleep(false,SSControllerScript.SS_AnimState.Sleep_Sleep);
                }else if(r < sleepOdd_Full + farAwayOdd_Full){
                    currentActiveAnimal.StartMoveFarAround(true);

                }else if (r < sleepOdd_Full + farAwayOdd_Full+ danceOdd_Full)
                {
					currentActiveAnimal.StartSleep(false, DanceEnumSelector(), 12f);
				}else{
                    currentActiveAnimal.StartMoveAround();
                }
            }else if(!itemcache.DoneAllItemFull( ) && LotOfOdd(emptySubActionOdd) ){
                float r = UnityEngine.Random.Range(1, 1001);
                if (r < sleepOdd_Empty) {
                    currentActiveAnimal.StartSleep(false, SSControllerScript.SS_AnimState.Sleep_Sleep);
                }else if(r < sleepOdd_Empty + farAwayOdd_Empty){
                    currentActiveAnimal.StartMoveFarAround(true);

				}else if (r < sleepOdd_Empty + farAwayOdd_Empty+ danceOdd_Empty)
				{
					currentActiveAnimal.StartSleep(false, DanceEnumSelector(), 12f);
				}
				else
                {
                    currentActiveAnimal.MoveSamallAround();
                }
            }else{
                UnityEngine.Debug.Log("Else to Serch");
                currentActiveAnimal.StartSerchItemOutScreen();
            }

        }else if(fieldSceneMng.currentSceneState == FieldSceneManager.SceneState.AdCallQuestion){
            currentActiveAnimal.StartSerchItemOutScreen();
        }
    }

    /// <summary>
    /// At full friendliness or after the present is opened, replaces the empty-spot weights with
    /// 220/100/180/500 (dance-heavy) and raises the sub-action chance to 42%. Nothing here restores
    /// the inspector values afterward.
    /// </summary>
    void ChangeSleepOdd_WithFirendly(){
        if(((currentActiveAnimal.detailSaveData.friendlyAmount == 100f) ||
        currentActiveAnimal.detailSaveData.isOpenPresent)){
            sleepOdd_Empty = 220;
            smallAround_Empty = 100;
            farAwayOdd_Empty = 180;
            danceOdd_Empty = 500;
            emptySubActionOdd = 42f;
        }
    }

    /// <summary>
    /// 閉じた時間相応のアニマルの状態を設定する
    /// </summary>
    /// <param name="loadobj"></param>
    /// <param name="closeDuration"></param>
    public void RebootAnimal_AndItem(SaveAnimalObj loadobj,float closeDuration = 0) {
        superMng = SuperManager.Instance;

        currentActiveAnimal.ReActionRecovery_Resume();

        FieldSceneManager.CloseDurationEnum closeEnum;

        //離れた時怒りタイマー起動中＝＞離れた時間によって怒りの続行か通常行動か
		if (closeDuration < superMng.longTime && loadobj.animaState == AnimalState.FarAway_Angry)
        {
            // Anger time left = configured duration − (saved progress + time away). For example,
            // 30 − (10 + 5) = 15, which is above 3, so anger resumes with progress 15.
            float remainTime = fieldSceneMng.animalMng.farawayAngry_Duration - ( superMng.saveMng.LoadFarawayAngryDuration() + closeDuration);

            if(remainTime > 3){
			currentActiveAnimal.transform.position = loadobj.currenPos;
			// A saved position below y 265 is replaced by a random far position, so an angry
			// animal comes back in the far zone.
			if (currentActiveAnimal.transform.position.y < 265) { currentActiveAnimal.transform.position = fieldSceneMng.fieldPosCache.GetScreenRandomPos_Far(); }
				fieldSceneMng.animalMng.farawayAngry_Progress = superMng.saveMng.LoadFarawayAngryDuration() + closeDuration;
				currentActiveAnimal.StartMoveFarAround(false, true, false, superMng.saveMng.LoadReturnTapNum() );
                closeEnum = FieldSceneManager.CloseDurationEnum.ShortTime;
            }else{
				// With 3 seconds of anger or less left, anger is cancelled. The animal then
				// returns to the far zone if the absence was within shortTime, or otherwise takes
				// a random state.
				currentActiveAnimal.CancelAngry(true);
                if (closeDuration <= superMng.shortTime ){
                    currentActiveAnimal.transform.position = loadobj.currenPos;
                    if (currentActiveAnimal.transform.position.y < 265) { currentActiveAnimal.transform.position = new Vector2(currentActiveAnimal.transform.position.x, 334); }
                    currentActiveAnimal.StartMoveFarAround(false, false, false,superMng.saveMng.LoadReturnTapNum());
                    closeEnum = FieldSceneManager.CloseDurationEnum.ShortTime;
				}
                else{
					SetRandomAnimalState( loadobj);
					closeEnum = FieldSceneManager.CloseDurationEnum.LongTime;
				}
            }
		}
        //短時間=>帰る前のアニマルの状態に戻す
        else if (closeDuration < superMng.shortTime ){
            ReturnBeforeClose(loadobj);
             closeEnum = FieldSceneManager.CloseDurationEnum.ShortTime;
        }
        //長時間=>ランダムな状態へ
        else if ( closeDuration < superMng.longTime){
			SetRandomAnimalState( loadobj);
			closeEnum = FieldSceneManager.CloseDurationEnum.LongTime;
        //超長時間=>怒りキャンセル スリープ状態で踊っているように
        }else if ( closeDuration < superMng.longlongTime){
            // Anger is cancelled explicitly here because this branch does not go through the angry
            // path above.
            currentActiveAnimal.CancelAngry(false);
            currentAnimalState = AnimalState.Dance_NoItem;
            currentActiveAnimal.transform.position = fieldSceneMng.fieldPosCache.RandomSleepPos();
            // The dance after a long absence grows with the time away, up to MaxDanceDuraiton.
            float leftDuration = DecideDanceDuration(closeDuration);
            UnityEngine.Debug.LogWarning("DanceDuration=" + leftDuration);
            currentActiveAnimal.StartSleep(true, DanceEnumSelector(), leftDuration);

           closeEnum = FieldSceneManager.CloseDurationEnum.LongLongTime;
        }
        //上限時間（以上）=>スリープ状態で踊っている　アイテム最大
        else{
            currentAnimalState = AnimalState.Dance_NoItem;
			currentActiveAnimal.transform.position = fieldSceneMng.fieldPosCache.RandomSleepPos();
			UnityEngine.Debug.LogWarning("DanceDuration=" + MaxDanceDuraiton);
			currentActiveAnimal.StartSleep(true, DanceEnumSelector(), MaxDanceDuraiton);

            closeEnum = FieldSceneManager.CloseDurationEnum.OverLimitTime;
        }

		// The first-dance lecture is shown only for a dancing, non-Amoeba animal that still needs
		// at least 20 points to grow and has not seen it. The animal is moved to sleep spot index
		// 4 before the window opens.
		if (currentAnimalState == AnimalState.Dance_NoItem  && FieldSceneManager.Instance.NeedPoinToNextGrowth() >= 20
			       && (!superMng.saveMng.LoadDoneLecture("Key_Lecture_FirstDance")) && currentActiveAnimal.generation != FieldSceneManager.GrowthGeneEnum.Amoeba)
		{
			currentActiveAnimal.transform.position = fieldSceneMng.fieldPosCache.SleepPosList()[4];
			FieldSceneManager.Instance.qMng.OpenLectureWindow_FirstDance();

		}

		fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
		// One item for each full itemInterval of absence; the cast drops the fraction.
		int putItemNum = (int)(closeDuration / SuperManager.Instance.itemInterval);
		fieldSceneMng.itemCache.ForcePutItem(putItemNum, closeEnum);

        //帰ったボーナス（スペシャル）
        if(currentActiveAnimal != null){
			var animalMng = FieldSceneManager.Instance.animalMng;
            animalMng.AddFriendtyPoint(FieldSceneManager.Instance.friendlyMng.pt_ResumeOpen);
            //リロードボーナス２時間に付き１点
			var closeTime_float = (float)((int)(closeDuration / 7200));
			animalMng.AddFriendtyPoint(FieldSceneManager.Instance.friendlyMng.pt_Close_2Hour * closeTime_float);
        }

    }
    /// <summary>
    /// 短時間の時にバグが起こらないように
    /// </summary>
    /// <param name="loadobj"></param>
    void ReturnBeforeClose(SaveAnimalObj loadobj) {
        if (loadobj.animaState == AnimalState.FarAway) {
            currentActiveAnimal.transform.position = loadobj.currenPos;
            if (currentActiveAnimal.transform.position.y < 265) { currentActiveAnimal.transform.position = new Vector2(currentActiveAnimal.transform.position.x, 334); }
            currentActiveAnimal.StartMoveFarAround(false, false, false,superMng.saveMng.LoadReturnTapNum() );
        }else if(loadobj.animaState == AnimalState.Around_NoItem) {
            currentActiveAnimal.transform.position = loadobj.currenPos;
            if (currentActiveAnimal.transform.position.y > 265) { currentActiveAnimal.transform.position = new Vector2(currentActiveAnimal.transform.position.x, 0); }
            currentActiveAnimal.StartMoveAround();
        }else if (loadobj.animaState == AnimalState.Move_HasItem  || loadobj.animaState == AnimalState.Move_NoItem) {
            currentActiveAnimal.transform.position = loadobj.currenPos;
             // Moving animals, and dancing ones in the next branch, restart as searching from
             // their saved position rather than resuming the old action.
             currentActiveAnimal.StartSerchItemOutScreen(true);
        }else if(loadobj.animaState == AnimalState.Sleep_NoItem) {
            currentActiveAnimal.transform.position = loadobj.currenPos;
            // Sleep resumes with the saved tap count from before the close.
            currentActiveAnimal.StartSleep(true, SSControllerScript.SS_AnimState.Sleep_Sleep,-1,superMng.saveMng.LoadReturnTapNum() );
        }else if(loadobj.animaState == AnimalState.Dance_NoItem) {
            currentActiveAnimal.transform.position = loadobj.currenPos;
            currentActiveAnimal.StartSerchItemOutScreen(true);
        }else{
            // Any other saved state falls back to a default search.
            currentActiveAnimal.StartSerchItemOutScreen();
        }

    }

	/// <summary>
	/// 閉じた時間に応じて、状態が長くなるよう調整
	/// </summary>
	/// <returns>踊る時間</returns>
	float DecideDanceDuration(float closeTime) {
        superMng = SuperManager.Instance;
		float time = MinDanceDuraiton + ((closeTime / (superMng.longTime + 300)) - 1);
		if (time > MaxDanceDuraiton) { time = MaxDanceDuraiton; }
		return time;
	}
    /// <summary>
    /// Rolls 1 to 1000 against the cumulative serchOdd, sleepOdd and farawayOdd weights
    /// (inclusive). The remainder plays a 10 second dance.
    /// </summary>
    void SetRandomAnimalState(SaveAnimalObj loadobj) {
        UnityEngine.Debug.LogWarning("SetRandomAnimalState");
        float f = UnityEngine.Random.Range(1, 1001);
        // Clearing the end-of-animation callback stops a chase deferred by StartChaseFinger from
        // firing after the state changes here. The dance item drops are stopped for the same
        // reason.
        currentActiveAnimal.SS_PartsRoot.FunctionPlayEnd = null;
        currentActiveAnimal.StopDropItemSchesule_Dance();
        if (f <= serchOdd) {
            SetScreenRandomPos(currentActiveAnimal.transform);
            currentActiveAnimal.ReturnDefaultScale();
            currentAnimalState = AnimalState.Move_NoItem;
            currentActiveAnimal.StartSerchItemOutScreen(true, true);
        } else if (f <= serchOdd + sleepOdd) {
            currentActiveAnimal.ReturnDefaultScale();
            currentActiveAnimal.transform.position = fieldSceneMng.fieldPosCache.RandomSleepPos();
            currentActiveAnimal.StartSleep(true, SSControllerScript.SS_AnimState.Sleep_Sleep);
        } else if (f <= serchOdd + sleepOdd + farawayOdd) {
            // An animal that was already far away when saved is not sent far away again; it
            // searches from a random on-screen spot instead.
            if (loadobj.animaState == AnimalState.FarAway) {
                SetScreenRandomPos( currentActiveAnimal.transform);
                currentActiveAnimal.ReturnDefaultScale();
                currentAnimalState = AnimalState.Move_NoItem;
                currentActiveAnimal.StartSerchItemOutScreen(true, true);
            }else {
                currentActiveAnimal.transform.position = fieldSceneMng.fieldPosCache.GetScreenRandomPos_Far();
                currentActiveAnimal.StartMoveFarAround(false, false, false);
            }
        }else {
            currentActiveAnimal.ReturnDefaultScale();
            currentActiveAnimal.transform.position = fieldSceneMng.fieldPosCache.RandomSleepPos();
            currentActiveAnimal.StartSleep(true,DanceEnumSelector(),10f);
        }
    }

    /// <summary>
    /// 動画広告で遊んで入るときにアイテム補充
    /// </summary>
    public void SetFinishAdMovie(){
        currentActiveAnimal.KillThisAnimalTween();
        SetScreenOutRandomPos(currentActiveAnimal.transform);
        currentActiveAnimal.hasItemPrefab.SetInactive();
        currentAnimalState = AnimalState.Move_NoItem;

		fieldSceneMng.itemCache.ForcePutItem(10, FieldSceneManager.CloseDurationEnum.LongTime);

        //アイテムを探しに戻る
        currentActiveAnimal.StartSerchItemOutScreen(false,true);
        AddFriendtyPoint(FieldSceneManager.Instance.friendlyMng.pt_returnMovie);
    }

    void SetScreenRandomPos(Transform tran){
        tran.position =  FieldSceneManager.Instance.fieldPosCache.GetScreenRandomPos();
    }
    void SetScreenOutRandomPos(Transform tran) {
        tran.position = FieldSceneManager.Instance.fieldPosCache.GetScreenOutRandomPos();
    }
    /// <summary>
    /// Does nothing outside RegularGame or when no animal is active.
    /// </summary>
    public void StopChaseFinger() {
        if (currentActiveAnimal != null && fieldSceneMng.currentSceneState == FieldSceneManager.SceneState.RegularGame) {
            currentActiveAnimal.StopChaseFingerTimer(5);
        }
    }

    /// <summary>
    /// Each call makes its own fingerChaseOdd roll. An idle animal starts chasing at once; an
    /// animal in the middle of a reaction gets the chase queued as its end-of-animation callback. A
    /// returning animal that is not reacting does not chase.
    /// </summary>
    public void StartChaseFinger() {
        if (currentActiveAnimal != null && fieldSceneMng.currentSceneState == FieldSceneManager.SceneState.RegularGame) {
            //リアクション中でなけｒば
            if (!currentActiveAnimal.isReActioning && !currentActiveAnimal.isReturning ) {
                if (LotOfOdd(FieldSceneManager.Instance.fingerChaseOdd)) {
                    currentActiveAnimal.StartChaseFinger();
                }
            }else if(currentActiveAnimal.isReActioning ){
                if (LotOfOdd(FieldSceneManager.Instance.fingerChaseOdd)) {
                    UnityEngine.Debug.Log("Reaction to chase!!!++++++");
                    currentActiveAnimal.SS_PartsRoot.FunctionPlayEnd = (obj =>
                    {
                        currentActiveAnimal.StartChaseFinger();
                        return true;
                    });
                }
            }
        }
    }

    /// <summary>
    /// アニメータを使うWalkAround　彷徨いはじめ時に０度にしないことへの保険って感じ？
    /// </summary>
    public void SetBornPos() {
        currentActiveAnimal.KillThisAnimalTween();
        currentActiveAnimal.transform.position = currentActiveAnimal.growingPos;
    }

    /// <summary>
    /// Keeps the entries whose generation matches the save, then takes the first with the saved
    /// character. For Amoeba the pick is replaced by the Inteli entry, so Amoeba always uses that
    /// one. LINQ First throws if nothing matches.
    /// </summary>
    public SSControllerScript GetAnimalSS_With_GeneAndCharaObj(SaveAnimalObj saveData) {
        var match = animalSSList.Where(ani => ani.generation == saveData.growthGene);
        SSControllerScript foundAni = match.First(ani => ani.animalChara == saveData.animalChara);

        if (saveData.growthGene == FieldSceneManager.GrowthGeneEnum.Amoeba) {
            foundAni = match.First(ani => ani.animalChara == Q_Manager.Chara.Inteli);
        }
        return foundAni;
    }

	public void StartHeartOpenEffect() {
		var fieldMng = FieldSceneManager.Instance;
		fieldMng.soundMng.PlaySE(fieldMng.clips.openHeart, 0.6f);

		heartOpenPtcClone = heartOpenPtc.gameObject.Duplicate().GetComponent<ParticleSystem>();
		// The effect is placed at the growingPos of the first list entry, not at the current
		// animal.
		heartOpenPtcClone.transform.position = animalSSList[0].growingPos;
		heartOpenPtcClone.Play();
	}

	/// <summary>
	/// Turns off looping on every particle system in the clone so it winds down on its own.
	/// StartBornEffect_To0th calls it in its final step.
	/// </summary>
	void StopHeartOpenEffect() {
		foreach (ParticleSystem ec in heartOpenPtcClone.GetComponentsInChildren<ParticleSystem>()) {
			ec.loop = false;
		}
	}

	/// <summary>
	/// アメーバの誕生時、光を徐々に大きくし終わると、アニマルと変える。
	/// </summary>
	/// <param name="amoebaSS"></param>
	public void StartBornEffect_To0th(SSControllerScript amoebaSS )
    {
        currentActiveAnimal = amoebaSS;
        UnityEngine.Debug.Log("BornAmoebaName" + amoebaSS.nickName);
        SuperManager.Instance.saveMng.SaveCurrentAnimalData();

		float durationLight = 5f;
        if (isShortTime)
        {
            durationLight = 0.5f;
        }

        var efLight = lightSprite;
        growthPtcClone = growthPtc.gameObject.Duplicate().GetComponent<ParticleSystem>();
        SetBornPos();
        growthPtcClone.transform.position = new Vector3(currentActiveAnimal.growingPos.x, currentActiveAnimal.growingPos.y, -200);
        growthPtcClone.Play();

        efLight.gameObject.SetActive(true);
        efLight.transform.position = new Vector3(currentActiveAnimal.growingPos.x, currentActiveAnimal.growingPos.y, 1);
        currentActiveAnimal.ChangeColor_SS_Growth(0, 1);

        // An endless rotation on the light transform. StartBornEffect_0thTo1th kills tweens on
        // that transform before it starts its own.
        efLight.transform.DORotate(new Vector3(0, 0, 360), 5, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);

        Sequence grawSe = DOTween.Sequence()
    .AppendCallback(() => {
        UnityEngine.Debug.Log("If Dotween Callback Error Here");
        var leads = efLight.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer lead in leads) {
            lead.DOFade(1, 0.5f);
        }
        efLight.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        efLight.transform.DOScale(3, durationLight).SetEase(Ease.OutCubic);
    })//光、現れる
    .AppendInterval(durationLight)
            .AppendCallback(() => {
                UnityEngine.Debug.Log("If Dotween Callback Error Here");
                AppearAnimal(currentActiveAnimal);
            })//
                         .AppendCallback(() => {
                             UnityEngine.Debug.Log("If Dotween Callback Error Here");
                             efLight.transform.DOScale(0.01f, durationLight);
                         }).AppendInterval(durationLight * 1)//光、消えていく
        .AppendCallback(() => 
        {
            UnityEngine.Debug.Log("If Dotween Callback Error Here");
            currentActiveAnimal.ChangeColor_SS_Growth(1, 0, 3);
                             fieldSceneMng.uiMng.BornNameLblAppear(currentActiveAnimal.nickName);
        })
    .AppendInterval(4)//アニマル名ラベルこの後消す
    .AppendCallback(() => 
    {
        UnityEngine.Debug.Log("If Dotween Callback Error Here");
        efLight.gameObject.SetActive(false);
                             StopHeartOpenEffect();
                             fieldSceneMng.qMng.WriteText_AfterAmoeba_1();
                             currentActiveAnimal.ResetDefaultColor();
    });


    }

	/// <summary>
	/// 次の世代のアニマルのプレゼントを取った時
	/// </summary>
    /// <param name="nextAnimalSS"></param>
	public void StartBornEffect_0thTo1th(SSControllerScript nextAnimalSS,bool endlessRay =false) {
		UnityEngine.Debug.Log("BornNextAnimal" + nextAnimalSS.nickName);
		beforeAnimal = currentActiveAnimal;
		currentActiveAnimal = nextAnimalSS;

		SuperManager.Instance.saveMng.SaveCurrentAnimalData();

        nextAnimalSS.ChangeColor_SS_Growth(0, 1);
        float durationLight = 5f;
		if (isShortTime)
		{
			durationLight = 0.5f;
		}

		var efLight = lightSprite;
		var bornPos = nextAnimalSS.growingPos; //生まれてくるアニマルの位置

		// Removes the previous birth's endless rotation and other tweens on the light so they do
		// not stack with the new ones.
		DOTween.Kill(efLight.transform,false);

		nextAnimalSS.transform.position = bornPos;
		efLight.transform.position = new Vector3(bornPos.x, bornPos.y, 1);
		efLight.GetComponent<GrowLight>().initSelf();
		efLight.gameObject.SetActive(true);
		efLight.transform.eulerAngles = new Vector3(0, 0, 0);
		efLight.transform.DORotate(new Vector3(0, 0, 360), 5, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
      if(!endlessRay){
			growthPtcClone = growthPtc.gameObject.Duplicate().GetComponent<ParticleSystem>();
        }else{
            growthPtcClone = growthPtc_ending.gameObject.Duplicate().GetComponent<ParticleSystem>();
            // Sets the second system returned (the root comes first in that array) to loop, so the
            // ending ray keeps playing.
            growthPtcClone.GetComponentsInChildren<ParticleSystem>()[1].loop = true;

        }

		Sequence grawSe = DOTween.Sequence()
	.AppendInterval(1)
	.AppendCallback(() => {
        UnityEngine.Debug.Log("If Dotween Callback Error Here");
        fieldSceneMng.uiMng.fillBarScript.EmptyBar(true);
    })
	.AppendInterval(2)
	.AppendCallback(() => {
        UnityEngine.Debug.Log("If Dotween Callback Error Here");
        growthPtcClone.transform.position = new Vector3(bornPos.x, bornPos.y, -200);
					growthPtcClone.Play();
					beforeAnimal.ChangeColor_SS_Growth(0, 1, 2.5f);
	})
	.AppendInterval(2.5f)
	.AppendCallback(() =>
    {
       var leads = efLight.GetComponentsInChildren<SpriteRenderer>();
       foreach (SpriteRenderer lead in leads) {
            lead.DOFade(1, 0.5f);
            }
        efLight.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
       efLight.transform.DOScale(3, durationLight).SetEase(Ease.OutCubic);
   })

					   //光、現れる
   .AppendInterval(durationLight)
					   .AppendCallback(() => {
						   beforeAnimal.gameObject.SetActive(false);
						   AppearAnimal(nextAnimalSS);
					   })//
						.AppendCallback(() => {
							efLight.transform.DOScale(0.01f, durationLight);
						}).AppendInterval(durationLight * 1)//光、消えていく
					   .AppendCallback(() => {
						   currentActiveAnimal.ChangeColor_SS_Growth(1, 0, 3);
						   fieldSceneMng.uiMng.BornNameLblAppear(currentActiveAnimal.nickName);
					   })
				   .AppendInterval(4)//アニマル名ラベルこの後消す
				   .AppendCallback(() => {
                       // Outside the ending, the background cover fades, the text for the new
                       // animal starts, points reset and the fill bar hides. During the ending
                       // only the light is hidden and the ending text continues.
                       if(fieldSceneMng.currentSceneState!= FieldSceneManager.SceneState.Ending)
                       {
                           fieldSceneMng.backEnvironmentMng.BackCoverFade(false, 2.3f);
                           efLight.gameObject.SetActive(false);

                           fieldSceneMng.qMng.WriteText_AfterSeaBug_1();
                           currentActiveAnimal.ResetDefaultColor();
                           fieldSceneMng.InitializePointData();
                           fieldSceneMng.uiMng.fillBarScript.ActiveFillBar(false);

                       }else if(fieldSceneMng.currentSceneState == FieldSceneManager.SceneState.Ending){
						   efLight.gameObject.SetActive(false);

                           fieldSceneMng.qMng.EndingText_2();
                           currentActiveAnimal.ResetDefaultColor();

                       }

				   });

	}

	/// <summary>
	/// Reads the real scale before shrinking to 0.2, then tweens back to it over 1 second.
	/// Reversing these two steps would tween to the shrunken scale.
	/// </summary>
	void AppearAnimal(SSControllerScript animalSS) {

        animalSS.ChangeColor_SS_Growth(0, 1);
		var scl = animalSS.transform.localScale;
		animalSS.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		animalSS.gameObject.SetActive(true);
		animalSS.transform.DOScale(scl, 1);
	}

	/// <summary>
	/// 成長終了時に新しいモンス立ーが出現しないとき
	/// </summary>
	public void NonBornEffect() {

		var fieldMng = FieldSceneManager.Instance;
        fieldMng.backEnvironmentMng.BackCoverFade(true, 1.5f);

		fieldMng.uiMng.fillBarScript.TweenZeroBar_NonBorn();
        fieldMng.animalMng.heart_present.GetComponent<HeartScript>().AppearHeartPtc();
        currentActiveAnimal.AppearHobeni(15);

		Sequence grawSe = DOTween.Sequence()
	   .AppendInterval(3)//
				   .AppendCallback(() => {
                       UnityEngine.Debug.Log("If Dotween Callback Error Here");
                                        fieldMng.qMng.NoGrowthAfterText_1();
				   });


	}

    /// <summary>
    /// 現在の世代までのアニマルのリストを作る
    /// </summary>
    /// <returns></returns>
    public List<SSControllerScript> AnimalsHistoryList() {
        var fieldMng = FieldSceneManager.Instance;
        List<SSControllerScript> animalsList = new List<SSControllerScript>();

        for (int i = 1; i <= (int)fieldMng.animalMng.currentActiveAnimal.generation; i++) {
            SaveAnimalObj aniSaveObj = SuperManager.Instance.saveMng.LoadAnimalDataWithGrowthGeneEnum((FieldSceneManager.GrowthGeneEnum)i);
            UnityEngine.Debug.Log((FieldSceneManager.GrowthGeneEnum)i + "===" + GetAnimalSS_With_GeneAndCharaObj(aniSaveObj).name);
            animalsList.Add(GetAnimalSS_With_GeneAndCharaObj(aniSaveObj));
        }
        return animalsList;
    }

    public SSControllerScript AnimalWithGeneration(FieldSceneManager.GrowthGeneEnum gene) {
        SaveAnimalObj aniSaveObj = SuperManager.Instance.saveMng.LoadAnimalDataWithGrowthGeneEnum(gene);
        return GetAnimalSS_With_GeneAndCharaObj(aniSaveObj);
    }

    public List<Answer> AnswerHistoryList() {
        var fieldMng = FieldSceneManager.Instance;
		List<Answer> ansList = new List<Answer>();

		// Starts at 0 and includes the current generation, so the list has generation + 1 answers.
		// Each generation number is cast directly to Q_enum.
		for (int i = 0; i <= (int)fieldMng.animalMng.currentActiveAnimal.generation; i++)
        {
			ansList.Add(SuperManager.Instance.saveMng.LoadAnswer((Q_Manager.Q_enum)i));
			UnityEngine.Debug.LogWarning(SuperManager.Instance.saveMng.LoadAnswer((Q_Manager.Q_enum)i).chara);
		}
        return ansList;
    }

	/// <summary>
	/// Returns the character answered most often. On a tie, the character of the final ToAnimal
	/// answer wins if it is among the tied ones; otherwise a 50% roll picks between the first two
	/// tied entries. For example, Trust 2 and Brave 2 with final answer Brave gives Brave.
	/// </summary>
	public Q_Manager.Chara TopManyChara() {
		var charaEnum = Q_Manager.Chara.Nothing;
		var _dic = new Dictionary<Q_Manager.Chara, int>();
		trustNum = brabeNum = inteliNum = 0;

        var finalAns = SuperManager.Instance.saveMng.LoadAnswer(Q_Manager.Q_enum.ToAnimal);
		Q_Manager.Chara finalChara = finalAns.chara;

		foreach (var ans in AnswerHistoryList()) {
			if (ans.chara == Q_Manager.Chara.Trust){
				trustNum += 1;
			}
			if (ans.chara == Q_Manager.Chara.Brave)
			{
				brabeNum += 1;
			}
			if (ans.chara == Q_Manager.Chara.Inteli)
			{
				inteliNum += 1;
			}
		}

		UnityEngine.Debug.LogWarning("TopManyChara\ntrustNum=" + trustNum + "\nbrabeNum=" + brabeNum + "\ninteliNum=" + inteliNum);

		_dic.Add(Q_Manager.Chara.Trust, trustNum);
		_dic.Add(Q_Manager.Chara.Brave, brabeNum);
		_dic.Add(Q_Manager.Chara.Inteli, inteliNum);

		List<int> maxList = new List<int>();
		maxList.Add(trustNum);
		maxList.Add(brabeNum);
        maxList.Add(inteliNum);
        var maxnum = maxList.Max();

        // Always holds at least one entry, because maxnum is taken from the same three counts.
        var matchDic = _dic.Where(dic => dic.Value == maxnum).ToList();

        if (matchDic.Count == 1){
            charaEnum = matchDic[0].Key;
        }else{
            bool hasFinalChara = false;
            foreach(KeyValuePair<Q_Manager.Chara, int> pair in matchDic) {
                if(pair.Key== finalChara){
                    hasFinalChara = true;
                    charaEnum = pair.Key;
                }
            }
            if(!hasFinalChara){
                if (LotOfOdd(50)) {
					charaEnum = matchDic[0].Key;
				}
                else{
					charaEnum = matchDic[1].Key;
                }
            } 

        }
		if (charaEnum == Q_Manager.Chara.Nothing) {
			UnityEngine.Debug.LogError("Not TopManyChara!!");
		}

		return charaEnum;

	}

	public void SettingEndingWalk() {
		float musDuration = 3;

		var animalsList = AnimalsHistoryList();
		// Skips the last entry, which is the current animal, and places the others 700 units right
		// of their endingCenterPos, shown and in their default color.
		for (int i = 0; i < animalsList.Count-1; i++) {
            animalsList[i].gameObject.transform.position = new Vector2(animalsList[i].endingCenterPos.x + 700, animalsList[i].endingCenterPos.y);
			animalsList[i].gameObject.SetActive(true);
            animalsList[i].ResetDefaultColor();
		}

        SoundManager.Instance.ChangeBGMWithClip(SingletonMonoBehaviour<FieldSceneManager>.Instance.clips.endingBGM, musDuration,0.3f);


        // The walk starts at twice the BGM fade time, 6 seconds, beginning with the Amoeba
        // generation.
        Sequence end = DOTween.Sequence()
           .AppendInterval(musDuration*2)
            .AppendCallback(() =>
        {
                            UnityEngine.Debug.Log("If Dotween Callback Error Here");
                            StartEndingWalk(FieldSceneManager.GrowthGeneEnum.Amoeba);

                        });


	}

    /// <summary>
    /// For any generation but You, only the matching earlier animal (the current one is excluded as
    /// above) starts its ending walk; You brings up the credits.
    /// </summary>
    public void StartEndingWalk(FieldSceneManager.GrowthGeneEnum num) {
        if(num != FieldSceneManager.GrowthGeneEnum.You){
			var animalsList = AnimalsHistoryList();
			for (int i = 0; i < animalsList.Count - 1; i++)
			{

                if(animalsList[i].generation == num){
                    
					animalsList[i].Walk_Ending();
                }

			}
        }else{
            FieldSceneManager.Instance.qMng.AppearCredit();
        }
	}

    public SSControllerScript.SS_AnimState DanceEnumSelector(){
        DateTime dateTime = DateTime.Now;
        // Uses the device's local date: from 1 to 25 December the Christmas dance plays, otherwise
        // the normal one.
        if (( dateTime.Month == 12) 　&& dateTime.Day <= 25){                
			return SSControllerScript.SS_AnimState.Sleep_Dance_Xmas;
        }else{
			return SSControllerScript.SS_AnimState.Sleep_Dance;
        }
    }

    void Update() {
        if(currentActiveAnimal != null){
            // Writes the friendliness score to the debug label every frame while an animal is
            // active.
            FieldSceneManager.Instance.uiMng.debug_FriendlyLbl.text = currentActiveAnimal.detailSaveData.friendlyAmount + "%";
        }
    }

}
