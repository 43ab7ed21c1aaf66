/*
 * Runs the field scene. On load it picks day or night from the clock, loads the saved creature,
 * and raises the per-stage item thresholds according to how many times the game has been cleared.
 * It then either starts the opening or rebuilds the scene state that was saved at quit. Item
 * points are one running total, compared with cumulative thresholds indexed by growth stage;
 * reaching a threshold in regular play switches the state to Question, and the question manager
 * takes over once the bar has filled. Closing, reloading, pausing and quitting stop tweens and
 * save progress, and resuming from a pause puts out items for the time spent away.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

/// <summary>
/// Scene-wide singleton: other scripts reach this object through
/// SingletonMonoBehaviour&lt;FieldSceneManager&gt;.Instance, and Awake removes any second copy.
/// </summary>
public class FieldSceneManager : SingletonMonoBehaviour<FieldSceneManager>
{
    public enum CloseDurationEnum { ShortTime, LongTime, LongLongTime, OverLimitTime }
    public enum DayNightEnum { Day, Night}
    /// <summary>
    /// The state is saved on every change and at quit, and RebootSetting uses the saved value to
    /// decide how to rebuild the scene.
    /// </summary>
    public enum SceneState { RegularGame, AdCallQuestion, PresentEvent, Question, Growing, Loved, Opening, Ending };
    /// <summary>
    /// Declaration order matters: a stage's integer value indexes toNextItemPointNumList, and
    /// checks such as "greater than Fish" depend on this order.
    /// </summary>
    public enum GrowthGeneEnum { NoBorn, Amoeba, SeaBug, Fish, Amphibian, Reptile, Bird, Animal, You }


    [SerializeField, Header("デバッグ用変数たち")]
    public bool isSaveDelete = false;
    public bool debug_appearDeleatBtn = false;
    [SerializeField, Header("起動時にすべてのレクチャーをリセット")]
    public bool debug_LectureReset = false;
    [SerializeField, Header("タッチの軌跡を表示しない")]
    public bool debug_NotTouchRender = false;

    [SerializeField]
    public SceneState currentSceneState = SceneState.RegularGame;
    [SerializeField, Header("追跡する確率")]
    public int fingerChaseOdd = 75;
    [SerializeField]
    private SSControllerScript currentActiveAnimal;
    [SerializeField]
    private Q_Manager.Chara lastAnswerCara;
    [SerializeField]
    private string lastAnswerStr;

    public EMTransition toCollecSceneTransition;
    public EMTransition openTransition;
    public EMTransition reLoadTransition;
    public FriendryPointMng friendlyMng;
    public Camera gameCamera;
    public Camera uiCamera2d;
    public FieldPositionCache fieldPosCache;
    public Q_Manager qMng;
    public BackEnvironmentManager backEnvironmentMng;
    public ItemCache itemCache;
    public AnimalManager animalMng;
    public SoundManager soundMng;
    public SoundClips_Field clips;
    public UIManagr uiMng;
    public TouchManager touchMng;
    public SaveAnimalObj saveAnimalObj;
    public ParticleSystem snowPtc_front, snowPtc_back;
    public GameObject uiroot;
    public MirilioIconManager mirilioIconMng;
    private SuperManager superMng;
    public int totaltemPoints;
    public int currentGeneItemPoints;
    public int needPoinToNextGrowth;
    /// <summary>
    /// Cumulative item totals: entry n is the total needed to finish stage n, so stage n runs from
    /// entry n-1 (zero for NoBorn) up to entry n. Example: with 10, 30, 60, Amoeba covers totals 10
    /// to 30.
    /// </summary>
    public List<int> toNextItemPointNumList = new List<int>();
    [SerializeField, HeaderAttribute("各成長に必要なアイテム数リスト")]
    private bool isdebug_littlePoint;
    [SerializeField]
    private int debug_LittleItemNum;
    [SerializeField, Header("通常時の半分のアイテム数で進化")]
    private bool isdebug_herfPoint;
    public bool mustAppearInterAd = false;//デバッグ用。出現を固定したい。
    public DayNightEnum dayNight = DayNightEnum.Day;
    /// <summary>
    /// Amount by which the total passed the current threshold; written by NeedPoinToNextGrowth.
    /// </summary>
    private int stockPoint = 0;
    /// <summary>
    /// Set by GetItemPoint when the threshold is reached during regular play, and used up once by
    /// BarFill.
    /// </summary>
    private bool isStartQuestion = false;
    private bool fillWakeuped;
    /// <summary>
    /// Set by CloseScene and ReloadFieldScene so that a second call does nothing.
    /// </summary>
    private bool closeing;
    private bool doneSave;
    /// <summary>
    /// Set on pause and cleared after the resume work, so the item catch-up in OnApplicationPause
    /// runs once per real pause.
    /// </summary>
    private bool isResume = false;
    public bool isEndingDebug = false;

    void Awake()
    {
        // Only the registered instance survives; a duplicate removes itself before touching any
        // save data.
        if (this != SingletonMonoBehaviour<FieldSceneManager>.Instance)
        {
            Destroy(this);
            return;
        }

        //シーンロード前に大事な処理を。
        //夜間なら背景を変える。
        System.DateTime dt = System.DateTime.Now;
        // Hours 20–23 and 0–3 count as night. For example, 19:59 is Day and 20:00 is Night.
        // ChangeFieldWithTime uses the same rule.
        if (dt.Hour > 19 || dt.Hour < 4)
        {
            dayNight = DayNightEnum.Night;
        }
        else
        {
            dayNight = DayNightEnum.Day;
        }

        var saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;
        saveAnimalObj = saveMng.LoadCurrentAnimalData();
        Debug.LogWarning("saveAnimalObj=" + saveAnimalObj.growthGene);


        //UIRootからデータを取ってこれないバグ対策
        if (!uiroot.activeSelf)
        {
            Debug.LogError("UIRoot Not Actice!");
        }

        // Thresholds grow with replays: one clear multiplies every entry by 1.15 and two or more
        // clears by 1.3, truncated to int. For example, 100 becomes 115 or 130. This runs before
        // the debug changes in Start and changes only the in-memory list.
        var playNum = saveMng.LoadClearTimes();
        if (playNum == 1)
        {
            for (int i = 0; i < toNextItemPointNumList.Count; i++)
            {
                toNextItemPointNumList[i] = (int)(toNextItemPointNumList[i] * 1.15f);
            }
        }
        else if (playNum >= 2)
        {
            for (int i = 0; i < toNextItemPointNumList.Count; i++)
            {
                toNextItemPointNumList[i] = (int)(toNextItemPointNumList[i] * 1.3f);
            }
        }
    }

    void Start()
    {
        // Keeps the screen awake while the field is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        uiMng.ActiveZukanBtn(false);
        uiMng.call_MovieAdBtn.Hide();

        //デバッグ　少数　入力で成長ゲージを少なくする
        if (isdebug_littlePoint && !isdebug_herfPoint)
        {
            // Debug: entry i becomes debug_LittleItemNum times i, so entry 0 is zero (a value of 3
            // gives 0, 3, 6, …). This is skipped when halving is on.
            for (int i = 0; i < toNextItemPointNumList.Count; i++)
            {
                toNextItemPointNumList[i] = debug_LittleItemNum * i;
            }

        }
        if (isdebug_herfPoint)
        {
            for (int i = 0; i < toNextItemPointNumList.Count; i++)
            {
                // Integer halving of the already scaled values, for example 115 becomes 57.
                toNextItemPointNumList[i] = toNextItemPointNumList[i] / 2;
            }
        }

        //Debug
        if (debug_LectureReset)
        {
            ES2.Save<bool>(false, "Key_Lecture_FirstDance");
            ES2.Save<bool>(false, "Key_Lecture_SleepDrop");
        }

        WaitStart();
    }

    /// <summary>
    /// superMng must be set here before InitializePointData and RebootSetting read it. Points are
    /// loaded before the opening or rebuild, so the bar and question flow start from the saved
    /// total.
    /// </summary>
    void WaitStart()
    {
        superMng = SingletonMonoBehaviour<SuperManager>.Instance;
        superMng.currentScene = SuperManager.SceneNum.FieldScene;
        ChangeFieldWithTime();

        totaltemPoints = superMng.saveMng.LoadGetItemsPoint();
        uiMng.getItemNumLbl.text = totaltemPoints.ToString();

        superMng.saveMng.LoadChangeBGM();
        superMng.saveMng.LoadChangeSE();

        InitializePointData();

        // On the first launch, leftover items are cleared and the opening plays under a covered
        // background. Otherwise the saved state is rebuilt.
        if (!superMng.saveMng.LoadDoneOpening())
        {
            itemCache.RemoveAllItems();
            //opening演出
            backEnvironmentMng.BackCoverFade(true, 0f);
            qMng.StartOpening();
        }
        else
        {
            RebootSetting();
            //停止してた時間を調べて、アイテムを出していい感じの回数フラッシュする。
            backEnvironmentMng.ActiveBg();
        }

        //広告再読み込み
        superMng.RequestInterstitial();
        // The ad and analytics calls below run on both paths.
        superMng.UnityAdsInitialize();


        //Analysis トラッキング
        superMng.googlAnalysObj.analytics.TrackSession(true);
        superMng.googlAnalysObj.analytics.TrackAppview("Field");
    }



    /// <summary>
    /// A normal call applies the current dayNight by starting the day or night BGM and swapping the
    /// background objects.
    /// </summary>
    public void ChangeFieldWithTime(bool isResume = false)
    {
        // The parameter shadows the isResume field. When it is true, the clock is read again and
        // the method returns early if day/night has not changed, so the BGM is not restarted on
        // every resume.
        if (isResume)
        {
            DayNightEnum stockEnum;
            //夜間なら背景を変える。
            System.DateTime dt = System.DateTime.Now;
            if (dt.Hour > 19 || dt.Hour < 4)
            {
                stockEnum = DayNightEnum.Night;
            }
            else
            {
                stockEnum = DayNightEnum.Day;
            }
            if (stockEnum == dayNight)
            {
                return;//同じなので、背景変える必要ない。
            }
            else
            {
                dayNight = stockEnum;
            }
        }

        soundMng = SoundManager.Instance;
        //背景を変える。
        if (dayNight == DayNightEnum.Day)
        {
            soundMng.PlayBGM_Clip(clips.normalBGM);
        }
        else
        {
            soundMng.PlayBGM_Clip(clips.nightBGM);
        }
        backEnvironmentMng.ChangeBackAllObjWithTime();
    }



    /// <summary>
    /// Reloads the saved total and recomputes stage progress and remaining need. Call it after the
    /// saved total changes, as ResetCurrentGenePoint and ForceFullFillCurrentGenePoint do.
    /// </summary>
    public void InitializePointData()
    {
        totaltemPoints = superMng.saveMng.LoadGetItemsPoint();
        currentGeneItemPoints = CurrentItemPoint();//次の成長に必要な数。クリアしたらと置き換わる。
        needPoinToNextGrowth = NeedPoinToNextGrowth();

        uiMng.getItemNumLbl.text = totaltemPoints.ToString();
    }

    /// <summary>
    /// あと何パーあるか。ジャスト100のときは　1　を返す。
    /// </summary>
    /// <returns>The fill amount.</returns>
    public float CurrentRealFillAmount()
    {
        // Progress through the current stage as a ratio. With list 10, 30, 60 in the Amoeba stage
        // and a total of 25, this is 15/20 = 0.75; a total of 30 gives 1.
        return (float)currentGeneItemPoints / (float)CurrentGeneNeedPointAll();
    }

    /// <summary>
    /// Adds to the total, refreshes the derived values and label, and may switch to Question. The
    /// bar update is delayed by duraion through a sequence, and the total is saved last.
    /// </summary>
    public void GetItemPoint(int point, float duraion = 0f)
    {
        totaltemPoints = totaltemPoints + point;//足す処理
        currentGeneItemPoints = CurrentItemPoint();//残量計算　［毎フレーム行いたいが］
        needPoinToNextGrowth = NeedPoinToNextGrowth();//いる

        uiMng.getItemNumLbl.text = totaltemPoints.ToString();

        //質問シーンへの入り口
        if (NeedPoinToNextGrowth() == 0)
        {
            // The switch happens only from RegularGame, so items gained during Question, Growing
            // or other states do not start the flow again.
            if (currentSceneState == SceneState.RegularGame)
            {
                ChangeSceneState(SceneState.Question);
                isStartQuestion = true;
            }
        }
        // Stops the running bar tween by the "fillvalue" id that FilbarScript also uses, before
        // the next step is scheduled.
        DOTween.Kill("fillvalue", false);
        var seq = DOTween.Sequence();
        seq.AppendInterval(duraion);
        seq.AppendCallback(() => BarFill());

        superMng.saveMng.SaveGetItemsPoint(totaltemPoints);
    }

    /// <summary>
    /// Moves the bar one dummy step. If the threshold is reached and GetItemPoint flagged the
    /// question start, it forces the bar full, starts the growth or present flow and clears the
    /// flag, so this happens once per crossing.
    /// </summary>
    void BarFill()
    {
        if (NeedPoinToNextGrowth() >= 0)
        {
            uiMng.fillBarScript.Fill_Dummy();
            if (NeedPoinToNextGrowth() == 0 && isStartQuestion)
            {
                uiMng.fillBarScript.ForceFill();
                qMng.StartGrowthOrPresent();
                uiMng.call_MovieAdBtn.Hide(true);
                isStartQuestion = false;
            }
        }
    }
    /// <summary>
    /// Items still needed for the current stage, never negative; any excess goes into stockPoint.
    /// For example, a threshold of 30 and a total of 34 return 0 and set stockPoint to 4.
    /// </summary>
    public int NeedPoinToNextGrowth()
    {
        int _val = toNextItemPointNumList[(int)saveAnimalObj.growthGene] - totaltemPoints;
        if (_val >= 0) return _val;
        else
        {
            stockPoint = Mathf.Abs(_val);
            Debug.Log("StockPoint=" + stockPoint);
            return 0;
        }
    }

    /// <summary>
    /// 現在のされている成長ゲノムに対して、アイテムをいくつ持っていて、成長に必要なアイテムの何個目か。
    /// </summary>
    /// <returns>The item point.</returns>
    int CurrentItemPoint()
    {
        // The animal is reloaded from the save on every call, so this value and the later point
        // methods follow the latest saved stage.
        saveAnimalObj = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadCurrentAnimalData();
        Debug.Log("++++CurrentItemPoint====" + saveAnimalObj.growthGene);
        if (saveAnimalObj.growthGene > GrowthGeneEnum.NoBorn)
        {
            // Points earned inside the current stage. For example, in SeaBug with list 10, 30, 60
            // and a total of 42, the result is 42 − 30 = 12.
            return totaltemPoints - toNextItemPointNumList[(int)saveAnimalObj.growthGene - 1];
        }
        else
        {
            return totaltemPoints;
        }
    }

    /// <summary>
    /// Puts the total back to the start of the current stage (0 for Amoeba, otherwise the previous
    /// threshold), saves it and reinitializes, so stage progress reads zero.
    /// </summary>
    public void ResetCurrentGenePoint()
    {
        if (saveAnimalObj.growthGene == GrowthGeneEnum.Amoeba)
        {
            totaltemPoints = 0;
        }
        else
        {
            totaltemPoints = toNextItemPointNumList[(int)saveAnimalObj.growthGene - 1];
        }

        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveGetItemsPoint(totaltemPoints);
        InitializePointData();
    }

    public void ForceFullFillCurrentGenePoint()
    {
        // Setting the total to the exact threshold makes the remaining need 0 and the fill ratio
        // 1.
        totaltemPoints = toNextItemPointNumList[(int)saveAnimalObj.growthGene];

        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveGetItemsPoint(totaltemPoints);
        InitializePointData();
    }


    /// <summary>
    /// Width of the current stage: the threshold minus the previous one, or the first entry for
    /// NoBorn. Amoeba with 10, 30 gives 20. This is the divisor for every fill ratio, including
    /// FilbarScript's.
    /// </summary>
    public int CurrentGeneNeedPointAll()
    {
        int currentgeneInt = (int)saveAnimalObj.growthGene;
        if (currentgeneInt > 0)
        {
            return toNextItemPointNumList[currentgeneInt] - toNextItemPointNumList[currentgeneInt - 1];
        }
        else
        {
            return toNextItemPointNumList[0];
        }
    }




    /// <summary>
    /// 通常シーンを閉じるスクリプト
    /// </summary>
    public void CloseScene()
    {
        // The guard stops repeated taps. Tweens are killed before the transition plays, then
        // QuietSetting saves progress, background time is saved and unused assets are unloaded.
        // The scene itself is loaded by LoadCollecScene.
        if (!closeing)
        {
            closeing = true;

            uiMng.menuBtnScript.ActiveBtn(false);
            uiMng.call_MovieAdBtn.Inactive();

            //全てのTweeningを止める。
            DOTween.KillAll();

            //Transitionが入る
            toCollecSceneTransition.Play();

            //やり残していることはないか？
            QuietSetting();

            //Activeオブジェクトの数　処理
            SingletonMonoBehaviour<SuperManager>.Instance.SaveTimeInBackGround();

            //使用されていないアセットをアンロードをする
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// 通常シーンを閉じた後の処理。
    /// </summary>
    public void LoadCollecScene()
    {
        // Clears the icons, then loads the collection scene after a 0.05 s sequence delay.
        mirilioIconMng.MirilioIconClear();

        var seq = DOTween.Sequence();
        seq.AppendInterval(0.05f);
        seq.AppendCallback(() => { Application.LoadLevel("CollecScene"); });

    }



    public void ReloadFieldScene()
    {
        // Same guarded pattern as CloseScene, but with the reload transition. It does not unload
        // unused assets.
        if (!closeing)
        {
            uiMng.menuBtnScript.GetComponent<UIButton>().enabled = false;
            uiMng.call_MovieAdBtn.Inactive();

            closeing = true;

            //全てのTweeningを止める。
            DOTween.KillAll();

            //Transitionが入る
            reLoadTransition.Play();
            //やり残していることはないか？
            QuietSetting();
        }
    }


    public void LoadFieldScene()
    {
        // Loads the field scene again after a 0.05 s delay.
        var seq = DOTween.Sequence();
        seq.AppendInterval(0.05f);
        seq.AppendCallback(() => { Application.LoadLevel("FieldScene"); });
    }

    public void ShowAdMobInterAD()
    {
        superMng.ShowAdMobInterAd();
    }

    void OnApplicationQuit()
    {
        // Saves the same data on quit as on a scene close.
        QuietSetting();
    }

    /// <summary>
    /// 静かに閉じる前の処理。サウンドなしにしたり。
    /// </summary>
    void QuietSetting()
    {
        // Stops the animal and all tweens, then writes the animal, scene state, item counts and
        // timers through the save manager.
        Debug.Log("Quiet App");

        // The active animal is touched only once the opening is done.
        if (superMng.saveMng.LoadDoneOpening())
        {
            animalMng.currentActiveAnimal.StopChaseFinger_Quiet();
            animalMng.currentActiveAnimal.CancelWakeUp();
        }
        //全てのTweeningを止める。
        DOTween.KillAll();

        //set Scene State。これがセーブで読み込まれる
        superMng.saveMng.SaveCurrentAnimalData(null);
        superMng.saveMng.SaveAnimalDetailData();


        superMng.saveMng.SaveQuitSceneState(currentSceneState);
        superMng.saveMng.SaveFullItemNumList();
        superMng.saveMng.SaveAnimalPutItemNum(itemCache.animalPutItemNum);
        superMng.saveMng.SaveFarawayAngryDuration();//closeingはいらない。戻れないため。
        superMng.SaveTimeInBackGround();

        // A requested full wipe runs after all the saves, so it also removes what was just
        // written. The flag is then cleared.
        if (superMng.saveMng.isAllDeleteAtQuiet)
        {
            superMng.saveMng.AllDelete();
            superMng.saveMng.isAllDeleteAtQuiet = false;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // On pause, this saves the timer, items, state and animal, stops chasing and wake-up,
        // hides the ad button and pauses item stocks. On resume, it rerolls the reaction limit
        // and, in regular play, restores the field.
        superMng = SingletonMonoBehaviour<SuperManager>.Instance;

        {
            if (pauseStatus)
            {
                superMng.SaveTimeInBackGround();

                doneSave = true;
                // Marks a real pause so the resume branch knows to restore items.
                isResume = true;

                Debug.Log("OnApplicationPause" + SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState);
                //毎回アイテム数をセーブするのは無駄なので、アイテム回収したとき、または一時停止ボタンを押したときに各種セーブをしてあげる。
                superMng.saveMng.SaveFullItemNumList();
                superMng.saveMng.SaveFarawayAngryDuration();
                superMng.saveMng.SaveQuitSceneState(SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState);
                superMng.saveMng.SaveCurrentAnimalData(null);
                superMng.saveMng.SaveAnimalDetailData();


                //analysis 場を閉じる
                superMng.googlAnalysObj.analytics.TrackSession(false);

                //自由シーン
                if (currentSceneState == FieldSceneManager.SceneState.RegularGame && animalMng.currentActiveAnimal != null)
                {
                    animalMng.currentActiveAnimal.StopChaseFingerTimer(0f);
                }

                if (animalMng.currentActiveAnimal != null)
                {
                    animalMng.currentActiveAnimal.CancelWakeUp();
                }

                //動画広告ボタンを隠す
                if (uiMng.call_MovieAdBtn.GetComponent<UIButton>().isEnabled)
                {
                    uiMng.call_MovieAdBtn.Hide();
                }

                //色付きアイテムストック達を停止させる。
                itemCache.GettingItemsInactive();


            }
            else //「非アクティブじゃないよ」
            {

                // The reaction limit is rerolled on every resume, whatever the state.
                SetRandomlimitChaneReActionTimes();

                //isResumeがあると、FADE画面から復帰したときの処理も行ってしまう。

                //Resume
                if (currentSceneState == SceneState.RegularGame)
                {
                    // Items are restored only in RegularGame after a real pause. isResume is then
                    // cleared, so a later resume without a pause skips this.
                    if (isResume)
                    {
                        doneSave = false;
                        Debug.Log("Resumed!");
                        float _keepTime = superMng.LoadSecondInBackGround();
                        ChangeFieldWithTime(true);

                        //点滅アイテム数を計算し、出す。
                        int putItemNum = (int)(_keepTime / SingletonMonoBehaviour<SuperManager>.Instance.itemInterval);
                        itemCache.ForcePutItem(putItemNum, FieldSceneManager.CloseDurationEnum.ShortTime);
                        Debug.Log("ForcePutItemNum=" + putItemNum);

                        var saveAnimalObj_ = superMng.saveMng.LoadCurrentAnimalData();
                        animalMng.RebootAnimal_AndItem(saveAnimalObj_, _keepTime);
                        Debug.LogWarning("Resume random Animal");

                        isResume = false;
                    }
                    if (superMng.playMovieAdFlag)
                    {
                        superMng.ShowUnityMovieAD();
                    }
                }
                else if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState == FieldSceneManager.SceneState.AdCallQuestion)
                {
                    if (superMng.playMovieAdFlag)
                    {
                        superMng.ShowUnityMovieAD();
                    }
                }
            }
        }
    }


    public void SetRandomlimitChaneReActionTimes()
    {
        // About 78% of the time the limit is 5 to 10 (the int Random.Range excludes 11); otherwise
        // it is 4.
        if (LotOfOdd(78f))
        {
            animalMng.limitChaneReActionTimes = UnityEngine.Random.Range(5, 11);
        }
        else
        {
            animalMng.limitChaneReActionTimes = 4;
        }
    }



    /// <summary>
    /// 起動時にシーンリブートさせる時の演出とかいろんな設定。
    /// </summary>
    public void RebootSetting()
    {
        // Rebuilds the scene from the saved quit state. Each state reactivates the saved animal
        // and the item and bar colors, then resumes the matching flow in qMng. An unfinished
        // opening forces Opening, which matches no branch below.
        SceneState sceneState = superMng.saveMng.LoadQuitSceneState();

        SetRandomlimitChaneReActionTimes();

        if (!superMng.saveMng.LoadDoneOpening())
        {
            sceneState = SceneState.Opening;
        }


        if (isEndingDebug)
        {
            // The ending debug flag overrides the saved state and starts the ending with the
            // Animal stage.
            animalMng.ActiveAnimal(superMng.saveMng.LoadAnimalDataWithGrowthGeneEnum(GrowthGeneEnum.Animal));
            animalMng.SetBornPos();
            itemCache.DicideItemAndBarColor();
            var seq = DOTween.Sequence();
            seq.AppendInterval(0.1f);
            seq.AppendCallback(() => {
            });
            qMng.EndingStart(true);
        }
        else
        {
            //リプレイまたは通常画面から
            if (sceneState == SceneState.RegularGame || sceneState == SceneState.AdCallQuestion)
            {
                // The animal is activated now, its reboot runs 0.05 s later and the zukan button
                // appears about 0.65 s later, so that animations apply first. The bar is set
                // without a tween.
                doneSave = false;
                Debug.Log("Resumed!");
                //アニメーション。演出は豪華に纏められそう。
                float _keepTime = superMng.LoadSecondInBackGround();
                ChangeFieldWithTime();
                var saveAnimalObj = superMng.saveMng.LoadCurrentAnimalData();
                animalMng.ActiveAnimal(saveAnimalObj);
                var seq = DOTween.Sequence();
                seq.AppendInterval(0.05f);
                seq.AppendCallback(() =>
                {
                    Debug.Log("If Dotween Callback Error Here");
                    SetRandomlimitChaneReActionTimes();
                    animalMng.RebootAnimal_AndItem(saveAnimalObj, _keepTime);//アニメーションの反映のため、遅延をかける。
                }).AppendInterval(0.6f).AppendCallback(() =>
                {
                    Debug.Log("If Dotween Callback Error Here");
                    uiMng.ActiveZukanBtn(true);//アニメーション後にボタンを活性化させる。
                });
                itemCache.DicideItemAndBarColor();
                uiMng.fillBarScript.ActiveFillBar(false);

                if (superMng.playMovieAdFlag)
                {
                    superMng.ShowUnityMovieAD();
                }

                //雪エフェクト発生
                if (saveAnimalObj.growthGene > GrowthGeneEnum.Fish && dayNight == DayNightEnum.Night)
                {
                    // Snow starts only for stages after Fish at night, and StartSnowParticle
                    // limits it further by date.
                    StartSnowParticle();
                }

            }
            else if (sceneState == SceneState.Growing)
            {

                // Growing is replayed from its start, with the animal placed at its birth position
                // behind a covered background.
                animalMng.ActiveAnimal(superMng.saveMng.LoadCurrentAnimalData());
                animalMng.SetBornPos();
                itemCache.DicideItemAndBarColor();
                backEnvironmentMng.BackCoverFade(true, 0.1f);
                //Growing最初からやり直し。
                if (saveAnimalObj.growthGene == GrowthGeneEnum.Amoeba)
                {
                    // The stage check uses the field saveAnimalObj, which was last loaded by Awake
                    // or CurrentItemPoint. NoBorn gets no text.
                    qMng.WriteText_AfterAmoeba_1();
                }
                else if (saveAnimalObj.growthGene >= GrowthGeneEnum.SeaBug)
                {
                    qMng.WriteText_AfterSeaBug_1();
                }
            }
            else if (sceneState == SceneState.Question)
            {
                //敵出現
                animalMng.ActiveAnimal(superMng.saveMng.LoadCurrentAnimalData());
                animalMng.SetBornPos();
                itemCache.DicideItemAndBarColor();
                //Start_Q1th
                Debug.Log("que1");
                qMng.Start_Q1th(Q_Manager.OpenWindowTextSelect.Growing);
            }
            else if (sceneState == SceneState.Loved)
            {
                //敵出現
                animalMng.ActiveAnimal(superMng.saveMng.LoadCurrentAnimalData());
                animalMng.SetBornPos();
                itemCache.DicideItemAndBarColor();

                //暗転に。
                backEnvironmentMng.BackCoverFade(true, 0.1f);
                qMng.Reboot_SceneState_Loved();


            }
            else if (sceneState == SceneState.PresentEvent)
            {
                //敵出現
                animalMng.ActiveAnimal(superMng.saveMng.LoadCurrentAnimalData());
                animalMng.SetBornPos();
                itemCache.DicideItemAndBarColor();
                //Start_Q1th
                Debug.Log("que1");
                qMng.Start_Q1th(Q_Manager.OpenWindowTextSelect.Present);
            }
            else if (sceneState == SceneState.Ending)
            {
                // The ending always uses the Animal stage, saved as the current animal, and points
                // are reinitialized before the ending starts.
                Debug.Log("From EndingStart!");
                animalMng.ActiveAnimal(superMng.saveMng.LoadAnimalDataWithGrowthGeneEnum(GrowthGeneEnum.Animal));
                SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveCurrentAnimalData(animalMng.AnimalWithGeneration(GrowthGeneEnum.Animal));
                animalMng.SetBornPos();
                itemCache.DicideItemAndBarColor();
                var seq = DOTween.Sequence();
                InitializePointData();
                uiMng.fillBarScript.ActiveFillBar(false);
                qMng.EndingStart(true);
            }
        }

    }

    public void ChangeSceneState(SceneState state, bool doneFinishOpening = false)
    {
        // The state is set on the singleton and saved at once, so a quit at any point restores it.
        SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState = state;
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveQuitSceneState(state);
        // Non-regular states disable the zukan and ad buttons. Regular play enables them and,
        // right after the opening, pops up the menu.
        if (state != SceneState.RegularGame)
        {
            uiMng.ActiveZukanBtn(false);
            uiMng.call_MovieAdBtn.Inactive();
        }
        else
        {
            uiMng.ActiveZukanBtn(true);

            //一番最初と会話時からの呼び出しは
            uiMng.call_MovieAdBtn.Active();
            //開幕イベントを終えた後のメニューボタン活性
            if (doneFinishOpening)
            {
                uiMng.menuBtnScript.PopUpAppear_FinishOpening();
            }
        }

        if (state == SceneState.Question)
        {
            // Question is the one non-regular state that keeps the zukan button, turned back on
            // after the branch above disabled it.
            uiMng.ActiveZukanBtn(true);

        }
    }


    public bool LotOfOdd(float odd)
    {
        // odd is a percentage: a draw from 0 to 100 that falls below it succeeds. 78 gives about
        // 78%, and 0 never succeeds.
        var luck = UnityEngine.Random.Range(0.0f, 100.0f);
        return luck < odd;
    }


    void Update()
    {
    }

    public void StartSnowParticle()
    {
        //12・1・2月だけ。
        System.DateTime d = System.DateTime.Now;
        // Snow plays only on Tuesdays and Saturdays in December, January and February. The front
        // system is moved to the "Ptc" sorting layer first.
        if (d.Month == 12 || d.Month == 1 || d.Month == 2)
        {
            if (d.DayOfWeek == DayOfWeek.Tuesday || d.DayOfWeek == DayOfWeek.Saturday)
            {
                snowPtc_front.GetComponent<Renderer>().sortingLayerName = "Ptc";
                snowPtc_front.Play();
                snowPtc_back.Play();
            }
        }
    }
}
