/*
 * Runs the game's scripted dialogue window: the opening and naming, the question asked before each
 * evolution, the present event, the ending, and the ad and lecture prompts. Most steps follow one
 * chain. SetSystemText loads the typewriter label and clears its onFinished list, a finish handler
 * shows an OK, yes/no or choice button group, and that button's onClick is set to the next step
 * method. Choice clicks store the picked Answer in currentAnswer, and close methods persist it
 * through the SuperManager save manager. Growth stage and scene state are read from and written to
 * the FieldSceneManager singleton, and ReplaceKeyWord fills placeholders from saved names, answers
 * and the current animal.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// A MonoBehaviour that owns the dialogue flow but not the widgets, which are reached through
/// uiMng. EventDelegate.Set replaces whatever handlers a list held, so reusing one OK or yes/no
/// button for every step never fires an earlier step's handler.
/// </summary>
public class Q_Manager : MonoBehaviour
{
    public UIManagr uiMng;
    /// <summary>
    /// Indexed by the integer value of Q_enum, so entry 0 holds the ToAmoeba choices and entry 7
    /// holds the ToYou choices. The inspector list must reach every index that WriteSelectQuestions
    /// is asked for.
    /// </summary>
    public List<Answers> AnswersList;
    /// <summary>
    /// Seconds used for frame resize tweens and for the wait before the confirm text in
    /// ConfirmAnswer_Qenum_Preciouse.
    /// </summary>
    public float frameTweenDuration;

    /// <summary>
    /// Seconds for the window to scale to full size before any text is written. Each opening
    /// sequence appends its first text callback after this tween.
    /// </summary>
    private float openWindowDuration = 0.7f;

    /// <summary>
    /// Cached by InitObjs from the first child of the OK group and the first and second children of
    /// the yes/no group, in that order.
    /// </summary>
    private UIButton okbtn, yesbtn, nobtn;

    public ItemTextObj itemTextObj;
    public BasicTextObj basicTextObj;
    /// <summary>
    /// Rows selected in Start by language: row 0 for Japanese and row 1 for every other language.
    /// The T-numbered fields of these rows are the dialogue pages used throughout.
    /// </summary>
    private BasicTextObj.Param basicTextList, questionTextList;

    /// <summary>
    /// Set by DecideCurrentQEnum from the saved growth stage. Many branches compare it, so it must
    /// be refreshed (Start_Q1th does this) before those checks run.
    /// </summary>
    public Q_enum currentQEnum;

    public enum OpenWindowTextSelect
    {
        FillEnergy, Present, Growing
    };

    public enum Q_enum
    {
        ToAmoeba, ToSeaBug, ToFish, ToAmphibian, ToReptile, ToBird, ToAnimal, ToYou, ToEnding
    };

    /// <summary>
    /// The values double as the three options of the after-ending menu in CloseWindow_Q1th_ending,
    /// where Inteli, Brave and Trust each pick a different action.
    /// </summary>
    public enum Chara //Answer.charaにも使う
    {
        Inteli, Brave, Trust, Nothing
    }

    /// <summary>
    /// Stays false unless Start sees the Japanese language setting. It selects between answer and
    /// answer_en, the born-text row and the credit label.
    /// </summary>
    private bool isJapanese;

    private int count;

    /// <summary>
    /// Set by SetKeyWordWithChara from the final character. The "nothing" defaults remain until
    /// that method runs.
    /// </summary>
    private string keyWord = "nothing";
    private string lastAnimalNmae = "nothing", itemName = "nothing";
    /// <summary>
    /// The underscore-suffixed copies differ only by having no space after the opening bold tag,
    /// matching StringBold_ against StringBold.
    /// </summary>
    private string lastAnimalNmae_Bold = "nothing", lastAnimalNmae_Bold_ = "nothing";
    private string itemName_Bold = "nothing", itemName_Bold_ = "nothing";
    private string animalName;
    private float textBtmStartYpos;
    /// <summary>
    /// Filled only by a choice-button click in WriteSelectQuestions or its ending variant. Confirm
    /// and close methods read it afterwards, so it holds the most recent pick until the next
    /// question.
    /// </summary>
    private Answer currentAnswer;

    /// <summary>
    /// Chooses the text rows by language. It also speeds the typewriter to 50 characters per second
    /// and removes label letter spacing for non-Japanese text.
    /// </summary>
    private void Start()
    {
        InitObjs();

        if (SingletonMonoBehaviour<SuperManager>.Instance.languageEnum == SuperManager.Language.Japanese)
        {
            basicTextList = basicTextObj.sheets[0].list[0];
            questionTextList = basicTextObj.sheets[1].list[0];

            isJapanese = true;

        }
        else
        {
            basicTextList = basicTextObj.sheets[0].list[1];
            questionTextList = basicTextObj.sheets[1].list[1];

            uiMng.systemTypeWriter.charsPerSecond = 50;
            uiMng.systemTextLbl.spacingX = 0;
        }
    }

    private void Update()
    {
       
    }

    /// <summary>
    /// Re-caches the three buttons and hides the apps frame and stamp ad button. Public entry
    /// points call it again before opening a conversation, so these two start hidden each time. The
    /// saved animal name is loaded here only after the opening has been marked done, because before
    /// that no name has been saved.
    /// </summary>
    private void InitObjs()
    {
        okbtn = uiMng.inputParent_OkBtn.Objects[0].GetComponent<UIButton>();
        yesbtn = uiMng.inputParent_YesNoBtn.Objects[0].GetComponent<UIButton>();
        nobtn = uiMng.inputParent_YesNoBtn.Objects[1].GetComponent<UIButton>();

        if (SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadDoneOpening())
        {
            animalName = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnimalName();
        }
        // Records the bottom text frame's starting vertical position when the window is
        // initialised.
        textBtmStartYpos = uiMng.systemTextBack_btm.transform.localPosition.y;

        uiMng.myAppsFrame.gameObject.SetActive(false);
        uiMng.lineStampAdBtn.gameObject.SetActive(false);
    }

    #region オープニング

    /// <summary>
    /// Entry point for a new game: switches the field scene to Opening, activates the window,
    /// scales it up over openWindowDuration, and only then writes the first page.
    /// </summary>
    public void StartOpening()
    {
        InitObjs();
        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.Opening);

        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            uiMng.systemTextBack.Active();
        })

        .Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
        .AppendCallback(() =>
        {
            OpeningText_1();
        });
    }

    /// <summary>
    /// First two opening pages, each waiting for OK, chained to the name prompt.
    /// </summary>
    private void OpeningText_1()
    {
        WriteTextWithOkBtn(basicTextList.T0, OpeningText_1_2);
    }

    private void OpeningText_1_2()
    {
        WriteTextWithOkBtn(basicTextList.T1, InputAnimalName);
    }

    /// <summary>
    /// Clears every input group and old finish handler before prompting. The name field appears
    /// only once the prompt has finished typing, so the player cannot submit before reading it.
    /// </summary>
    private void InputAnimalName()
    {
        InpuObjAllDisappear();
        SetSystemText(basicTextList.T2);
        SetWriteFinishDelegate(() =>
        {
            uiMng.inputParent_NameArea.AppearObjs();
        });
    }

    /// <summary>
    /// Submit handler of the name input. When InputStringCheckClass rejects the text, T3 is retyped
    /// and the name area stays visible so the player can edit and resubmit. Otherwise the name is
    /// echoed in T4 and a yes/no pair follows. Yes saves the name and continues the story, while No
    /// hides the buttons and returns to InputAnimalName after 0.2 seconds.
    /// </summary>
    public void SubmitName()
    {
        // get the input field's text

        uiMng.nameInputLbl.text = UIInput.current.value;

        //テキストが空かチェック
        string animalNameStr = UIInput.current.value;

        Debug.Log(UIInput.current.value);

        // This branch leaves onFinished untouched, so the finish handler set by InputAnimalName is
        // still the active one.
        if (!GetComponent<InputStringCheckClass>().CheckInputStr(animalNameStr))
        {
            uiMng.systemTextLbl.text = basicTextList.T3;
            uiMng.systemTypeWriter.ResetToBeginning();
        }
        else
        {
            uiMng.inputParent_NameArea.DisappearObj();
            uiMng.systemTextLbl.text = ReplaceUIInputValue(basicTextList.T4);
            animalName = UIInput.current.value;

            uiMng.systemTypeWriter.ResetToBeginning();

            uiMng.inputParent_YesNoBtn.SetTitle(basicTextList.T42, basicTextList.T43);
            // Set directly rather than through SetSystemText, which would have cleared onFinished;
            // this replaces the name-area handler with the confirmation buttons.
            EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
            {
                //次の会話開始
                uiMng.inputParent_YesNoBtn.AppearObjs();
                EventDelegate.Set(yesbtn.onClick, () =>
                {
                    InpuObjAllDisappear();
                    // The name is persisted only on Yes. On No nothing is written, although
                    // animalName already holds the rejected value until the next submit overwrites
                    // it.
                    SingletonMonoBehaviour<SuperManager>.Instance.GetComponent<SaveManager>().SaveAnimalName(animalName);
                    Debug.Log("Saved name=" + animalName);
                    WriteText_Opening_0th();
                });

                EventDelegate.Set(nobtn.onClick, () =>
                {
                    Sequence seq = DOTween.Sequence();

                    seq.AppendCallback(() =>
                    {
                        InpuObjAllDisappear();
                    })

                    .AppendInterval(0.2f)
                    .AppendCallback(() =>
                    {
                        InputAnimalName();
                    });
                });
            });
        }
    }

    /// <summary>
    /// Reads UIInput.current, which holds the input that raised the current submit event, so it
    /// only works while called from SubmitName. For example, input "abc" turns "[CurrentValue]"
    /// into "[b]abc [/b]".
    /// </summary>
    string ReplaceUIInputValue(string text)
    {
        return text.Replace("[CurrentValue]", StringBold_(UIInput.current.value));
    }

    #region Q1

    /// <summary>
    /// After the name is saved, shows T5 and then asks the first question, whose choices come from
    /// AnswersList[0] (ToAmoeba).
    /// </summary>
    private void WriteText_Opening_0th()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T5), WriteText_Opening_3th);
    }

    private void WriteText_Opening_3th()
    {
        WriteSelectQuestions(questionTextList.T0, Q_enum.ToAmoeba, ConfirmAnswer_Qenum_Preciouse);
    }

    /// <summary>
    /// Wraps a name in spaced double quotes: "abc" becomes "\" abc \"".
    /// </summary>
    string StringKaKoMi(string name)
    {
        return "\" " + name + " \"";
    }

    string StringKakkoKakomu(string str)
    {
        return "「" + str + "」";
    }

    /// <summary>
    /// Bold markup with a space on both sides inside the tags: "abc" becomes "[b] abc [/b]".
    /// StringBold_ below omits the leading space, giving "[b]abc [/b]".
    /// </summary>
    string StringBold(string str)
    {
        return "[b] " + str + " [/b]";
    }

    string StringBold_(string str)
    {
        return "[b]" + str + " [/b]";
    }

    /// <summary>
    /// Confirms the first answer. The frame is sent back to its default size, and the confirm text
    /// waits frameTweenDuration before typing. Yes saves the answer under ToAmoeba before the birth
    /// steps that read it back through LoadAnswer. No re-asks the same question.
    /// </summary>
    private void ConfirmAnswer_Qenum_Preciouse()
    {
        InpuObjAllDisappear();

        Sequence seq = DOTween.Sequence();

        SystemFrameDefaultSize();

        uiMng.inputParent_YesNoBtn.SetTitle(basicTextList.T42, basicTextList.T43);
        seq.AppendInterval(frameTweenDuration).AppendCallback(() =>
        {
            SetSystemText(ReplaceKeyWord(basicTextList.T6));
            EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
            {
                uiMng.inputParent_YesNoBtn.AppearObjs();
                EventDelegate.Set(yesbtn.onClick, () =>
                {
                    Debug.LogWarning("Saved answer=" + currentAnswer.answer);
                    // The two log lines around this save read the answer back, so this save must
                    // come before any ReplaceKeyWord call that needs the [ItemName] value.
                    SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveAnswer(Q_enum.ToAmoeba, currentAnswer);
                    Debug.LogWarning("Saved answer=" + SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnswer(Q_enum.ToAmoeba).answer_en);
                    SingletonMonoBehaviour<FieldSceneManager>.Instance.itemCache
                    .SetDefaultSprite();

                    //誕生メソッドに入る
                    WriteTex_duration1();

                });

                EventDelegate.Set(nobtn.onClick, () =>
                {
                    uiMng.InpuObjAllDisappear();
                    //やり直し
                    WriteText_Opening_3th();
                });
            });
        });
    }


    /// <summary>
    /// Starts the heart effect and shows T7 with the chosen answer substituted.
    /// </summary>
    private void WriteTex_duration1()
    {
        SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.StartHeartOpenEffect();
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T7), WriteText_BeforeAmoeba_1);
    }



    /// <summary>
    /// Decides the item and bar colour before the OK button appears, so they are settled before the
    /// amoeba is created in CloseWindow_BeforeAmoeba.
    /// </summary>
    private void WriteText_BeforeAmoeba_1()
    {
        Debug.Log("currentans=" + currentAnswer.chara);

        InpuObjAllDisappear();

        //アイテムを決める
        SingletonMonoBehaviour<FieldSceneManager>.Instance.itemCache
            .DicideItemAndBarColor();

        SetSystemText(basicTextList.T29);

        EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
        {
            uiMng.inputParent_OkBtn.AppearObjs();
            EventDelegate.Set(okbtn.onClick, CloseWindow_BeforeAmoeba);
        });
    }

    /// <summary>
    /// Closes the window and creates the first animal. The stage is Amoeba and the character is
    /// taken from the saved ToAmoeba answer rather than from currentAnswer, so the stored value is
    /// what counts. The new animal becomes current, is saved, and its silhouette is unlocked by its
    /// number. The scene then switches to Growing and the background follows the animal's
    /// environment.
    /// </summary>
    private void CloseWindow_BeforeAmoeba()
    {
        uiMng.systemTextLbl.text = string.Empty;
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f);

        //アメーバ保存開始（フィールド画面遷移するので、以前の処理は必ずここまでに終わらせる）
        SaveAnimalObj saveData = new SaveAnimalObj();
        // Replacing fieldMng.saveAnimalObj here is what later makes DecideCurrentQEnum return
        // ToSeaBug for this animal.
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        saveData.growthGene = FieldSceneManager.GrowthGeneEnum.Amoeba;
        saveData.animalChara = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnswer(Q_enum.ToAmoeba).chara;
        fieldMng.saveAnimalObj = saveData;

        //アメーバ現れる
        var animal = fieldMng.animalMng.GetAnimalSS_With_GeneAndCharaObj(saveData);
        fieldMng.animalMng.currentActiveAnimal = animal;

        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveCurrentAnimalData(); //現在のアニマルデータをセーブ
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveOpenSilhouette(true, animal.number);

        FieldSceneManager.Instance.animalMng.StartBornEffect_To0th(animal);

        fieldMng.ChangeSceneState(FieldSceneManager.SceneState.Growing);

        fieldMng.backEnvironmentMng.ActiveBg(animal.environment);
    }


    #endregion

    #region Q2 アメーバからの進化

    /// <summary>
    /// Public entry for the scene after the amoeba is born. It reloads the name from the save,
    /// since this can run in a fresh scene where the field was never set. The window scales up
    /// first, then T8 is typed and OK leads into the follow-up pages.
    /// </summary>
    public void WriteText_AfterAmoeba_1()
    {
        InitObjs();
        uiMng.uiInputScript.value = null;

        string animalNickName = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.nickName;

        animalName = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnimalName();

        Sequence seq = DOTween.Sequence();

        uiMng.systemTextBack.Active();
        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
            .AppendCallback(() =>
            {
                SetSystemText(ReplaceKeyWord(basicTextList.T8));
                EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
                {
                    uiMng.inputParent_OkBtn.AppearObjs();
                    EventDelegate.Set(okbtn.onClick, WriteText_AfterAmoeba_2);
                });
            });
    }

    private void WriteText_AfterAmoeba_2()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T9), WriteText_AfterAmoeba_2_1);
    }

    /// <summary>
    /// Shows the fill bar in its non-active mode and makes it bounce while T10 explains it.
    /// WriteText_AfterAmoeba_3 stops the bounce.
    /// </summary>
    private void WriteText_AfterAmoeba_2_1()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        fieldMng.uiMng.fillBarScript.ActiveFillBar(false);
        fieldMng.uiMng.fillBarScript.Bounce(true);


        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T10), WriteText_AfterAmoeba_2_2);
    }

    /// <summary>
    /// Marks the opening as done while the page is shown, so on later launches InitObjs loads the
    /// saved name and the opening is not repeated.
    /// </summary>
    private void WriteText_AfterAmoeba_2_2()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T11), WriteText_AfterAmoeba_3);
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveDoneOpening(true); //やらせを解除すると同時に、開始シーンは二度と出さない
    }

    /// <summary>
    /// The 0.1 second interval lets the previous OK click finish before T12 is typed.
    /// </summary>
    private void WriteText_AfterAmoeba_3()
    {
        uiMng.uiInputScript.value = null;
        InpuObjAllDisappear();

        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        fieldMng.uiMng.fillBarScript.Bounce(false);

        animalName = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnimalName();

        Sequence seq = DOTween.Sequence();

        seq
        .AppendInterval(0.1f)
        .AppendCallback(() =>
        {
            SetSystemText(ReplaceKeyWord(basicTextList.T12));
            EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
            {
                uiMng.inputParent_OkBtn.AppearObjs();
                EventDelegate.Set(okbtn.onClick, CloseWindow_AfterAmoeba);
                // The handler clears onFinished from inside itself, so it runs once and a later
                // reset of the typewriter cannot show the OK button again.
                uiMng.systemTypeWriter.onFinished.Clear();
            });
        });
    }

    /// <summary>
    /// Ends the opening: closes the window and the name label, fades the back cover out over 2
    /// seconds, enters RegularGame and starts the animal's item search.
    /// </summary>
    private void CloseWindow_AfterAmoeba()
    {
        uiMng.systemTextLbl.text = string.Empty;
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f);
        uiMng.BornNameLblDisappear();

        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        fieldMng.backEnvironmentMng.BackCoverFade(false, 2f);
        fieldMng.ChangeSceneState(FieldSceneManager.SceneState.RegularGame, true);
        fieldMng.animalMng.currentActiveAnimal.StartSerchItemOutScreen(false,false);
    }

    #endregion


    #region Q4～

    /// <summary>
    /// Picks PresentEvent or Question first and then always opens with FillEnergy text.
    /// WriteText1_Q1th relies on that scene state to choose the branch.
    /// </summary>
    public void StartGrowthOrPresent()
    {
        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(DecidePresentOrGrowth());
        Start_Q1th(OpenWindowTextSelect.FillEnergy);


    }

    /// <summary>
    /// Opens the question window for one of three situations. currentQEnum is refreshed first from
    /// the saved stage. FillEnergy writes T13 and branches later on scene state. Present goes
    /// straight to the present text. Growing sets Question state and either offers the
    /// evolve-or-not choice or, if this animal's present is already open, goes straight to
    /// evolving.
    /// </summary>
    public void Start_Q1th(OpenWindowTextSelect select)
    {
        InitObjs();
        // Clears finish handlers left over from any earlier conversation before the window opens.
        uiMng.systemTypeWriter.onFinished.Clear();

        DecideCurrentQEnum();

        uiMng.fillBarScript.ActiveFillBar(false);

        Sequence seq = DOTween.Sequence();
        uiMng.systemTextBack.Active();

        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
           .AppendCallback(() =>
           {

               if (select == OpenWindowTextSelect.FillEnergy)
               {
                   WriteText1_Q1th();

               }
               else if (select == OpenWindowTextSelect.Present)
               {
                   SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.PresentEvent);
                   PresentText_1(0f);
               }
               else if (select == OpenWindowTextSelect.Growing)
               {
                   SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.Question);
                   bool isOpenPresent = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.detailSaveData.isOpenPresent;
                   if (!isOpenPresent) //プレゼント取得済みかで分岐
                   {
                       AppearYesNoBtns_Q1th_Select(0f);
                   }
                   else //取得済みの場合は、進化するかだけ聞く
                   {
                       AppearYesNoBtns_Q1th_NonSelect(0f);
                   }
               }

           });


    }

    /// <summary>
    /// After T13, the animal walks to the centre and the callback depends on scene state.
    /// PresentEvent with an unopened present leads to the present text. PresentEvent with an opened
    /// present leads to evolving without a choice. Question leads to NotPresentText. Any other
    /// state does nothing further.
    /// </summary>
    public void WriteText1_Q1th()
    {
        uiMng.uiInputScript.value = null;
        Sequence seq = DOTween.Sequence();
        uiMng.systemTypeWriter.onFinished.Clear();
        SetSystemText(basicTextList.T13);
        animalName = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnimalName();

        SetWriteFinishDelegate(delegate
        {
            if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState == FieldSceneManager.SceneState.PresentEvent)
            {
                bool isOpenPresent = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.detailSaveData.isOpenPresent;
                if (!isOpenPresent)
                {
                    SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.MoveToCenter(PresentText_1);
                }
                else
                {
                    SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.MoveToCenter(AppearYesNoBtns_Q1th_NonSelect);
                }
            }
            else if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState == FieldSceneManager.SceneState.Question)
            {
                SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.MoveToCenter(NotPresentText);
            }
        });
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this reads (lottery won and present unopened) or
    /// stage is Animal. An animal at the Animal stage therefore always goes to PresentEvent,
    /// whether or not its present was opened.
    /// </summary>
    private FieldSceneManager.SceneState DecidePresentOrGrowth() //進化するか、プレゼント発表するかを決める
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        if (fieldMng.animalMng.OddPresentCurrentAnimal() && !fieldMng.animalMng.currentActiveAnimal.detailSaveData.isOpenPresent || SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.generation == FieldSceneManager.GrowthGeneEnum.Animal) //抽選に当たりプレゼント未開封、または成長Maxになったならプレゼントイベントへ
        {
            Debug.LogWarning("Decide=PresentEvent");
            return FieldSceneManager.SceneState.PresentEvent;
        }
        else
        {
            Debug.LogWarning("Decide=Question");
            return FieldSceneManager.SceneState.Question;
        }
    }

    /// <summary>
    /// Percent chance test: draws a float from 0 to 100 and compares. With odd 25 about a quarter
    /// of calls return true, and with odd 0 no call returns true because the draw is never below 0.
    /// </summary>
    public bool LotOfOdd(float odd)
    {
        float lotNum = Random.Range(0f, 100f);
        return lotNum < odd;
    }

    //プレゼント出ないときの処理
    private void NotPresentText(float duration)
    {
        //プレゼント箱開封出ないときの処理
        SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState = FieldSceneManager.SceneState.Question;
        uiMng.uiInputScript.value = null;

        Sequence seq = DOTween.Sequence();

        // Sets the field's state directly instead of calling ChangeSceneState. With the present
        // still unopened it shows an ellipsis page after the given delay, then the evolve-or-not
        // choice. If the present is open it goes straight to evolving after the same delay.
        if (!(SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.detailSaveData.isOpenPresent))
        {
            seq.AppendInterval(duration)
                .AppendCallback(() =>
                {
                    Debug.Log("If Dotween Callback Error Here");

                    SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.ChangeAnimalSSAnim(SSControllerScript.SS_AnimState.Idle, true);
                    WriteTextWithOkBtn("………………", () =>
                    {
                        // The choice is scheduled on a DOTween sequence and runs on a later tween
                        // update, so the hide call below takes effect before the new buttons
                        // appear.
                        AppearYesNoBtns_Q1th_Select(0f);


                        uiMng.InpuObjAllDisappear();
                    });

                });
        }
        else
        {
            AppearYesNoBtns_Q1th_NonSelect(duration);
        }
    }

    //進化/プレゼント取得済み かまだかを選択させる
    public void AppearYesNoBtns_Q1th_Select(float duration)
    {
        // Two-level yes/no. The top pair is titled T44/T45 and shown without waiting for T14 to
        // finish typing, since the finish handler is left empty. Top-Yes asks for confirmation
        // (T15). Confirming leads to the stage question, with two extra pages when the next step
        // is ToSeaBug, and logs an analytics event. Top-No confirms with T16, then records a
        // growth without evolving. Declining either confirmation restarts this prompt after 0.3
        // seconds.
        Sequence seq = DOTween.Sequence();
        seq
        .AppendInterval(duration)
        .AppendCallback(() =>
        {
            SetSystemText(ReplaceKeyWord(basicTextList.T14));
            SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.ChangeAnimalSSAnim(SSControllerScript.SS_AnimState.Idle, true);

            // Captured before any click, so both analytics events use the nickname the animal had
            // when the prompt opened.
            string nkname = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.nickName;

            // Replaces the previous finish handler with an empty one so that no earlier handler
            // shows its buttons after T14 finishes typing.
            SetWriteFinishDelegate(() =>
            {
            });

            EventDelegate.Set(yesbtn.onClick, () =>
            {
                uiMng.InpuObjAllDisappear();
                SetSystemText(basicTextList.T15);
                SetWriteFinishDelegate(() =>
                {
                    uiMng.inputParent_YesNoBtn.SetTitle(basicTextList.T42, basicTextList.T43);
                    // Set inside the first Yes handler, this replaces the top-level handler on the
                    // same button, so the next Yes press confirms instead of asking again.
                    EventDelegate.Set(yesbtn.onClick, () =>
                    {
                        uiMng.InpuObjAllDisappear();

                        if (currentQEnum == Q_enum.ToSeaBug)
                        {
                            ToSeaBugText_1();
                        }
                        else
                        {
                            WriteText2_Q1th();
                        }

                        SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("Animal",
                        nkname, "進化させた", 1);

                    });


                    EventDelegate.Set(nobtn.onClick, () =>
                    {
                        uiMng.InpuObjAllDisappear();
                        AppearYesNoBtns_Q1th_Select(0.3f);
                    });

                    uiMng.inputParent_YesNoBtn.AppearObjs();
                });

            });

            EventDelegate.Set(nobtn.onClick, () =>
            {
                uiMng.InpuObjAllDisappear();
                SetSystemText(ReplaceKeyWord(basicTextList.T16));
                SetWriteFinishDelegate(() =>
                {
                    uiMng.inputParent_YesNoBtn.SetTitle(basicTextList.T42, basicTextList.T43);
                    EventDelegate.Set(yesbtn.onClick, () =>
                    {
                        InpuObjAllDisappear();
                        // Counts a growth without evolving. The order here is state change to
                        // Loved, hiding the collection button, then the non-born effect.
                        NoGrowthChoiceSetting();
                        uiMng.ActiveZukanBtn(false);
                        SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.NonBornEffect();

                        SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("Animal",
                       nkname, "進化させなかった", 1);
                    });

                    EventDelegate.Set(nobtn.onClick, () =>
                    {
                        uiMng.InpuObjAllDisappear();
                        AppearYesNoBtns_Q1th_Select(0.3f);
                    });

                    uiMng.inputParent_YesNoBtn.AppearObjs();
                });
            });

            // Titles and buttons for the top level are set after both handlers are assigned, so
            // the first press already sees the right handlers.
            uiMng.inputParent_YesNoBtn.SetTitle(basicTextList.T44, basicTextList.T45);
            uiMng.inputParent_YesNoBtn.AppearObjs();
        });
    }


    //進化済み表示
    public void AppearYesNoBtns_Q1th_NonSelect(float duration)
    {
        // Goes to the stage question without asking whether to evolve. Used once the present has
        // been taken or opened. A Sleep_Dance animation is left playing, and any other animation
        // is switched to Idle.
        Sequence seq = DOTween.Sequence();
        seq
           .AppendInterval(duration)
           .AppendCallback(() =>
           {
               Debug.Log("If Dotween Callback Error Here");

               if (SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.SS_PartsRoot.AnimationNo != (int)SSControllerScript.SS_AnimState.Sleep_Dance)
               {
                   SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.ChangeAnimalSSAnim(SSControllerScript.SS_AnimState.Idle, true);
               }

               if (currentQEnum == Q_enum.ToSeaBug)
               {
                   ToSeaBugText_1();
               }
               else
               {
                   WriteText2_Q1th();
               }
           });
    }

    /// <summary>
    /// Adds one to growthNum and the growth friendliness points, and saves them, even though the
    /// animal does not change. The Loved state then takes over.
    /// </summary>
    private void NoGrowthChoiceSetting()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        fieldMng.animalMng.currentActiveAnimal.detailSaveData.growthNum++;//成長回数追加
        fieldMng.animalMng.AddFriendtyPoint(fieldMng.friendlyMng.pt_doneGrowth); //好感度追加
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveAnimalDetailData();
        fieldMng.ChangeSceneState(FieldSceneManager.SceneState.Loved);
    }

    /// <summary>
    /// Two pages after a growth without evolving, ending in NoGrowthChoice.
    /// </summary>
    public void NoGrowthAfterText_1()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T17), NoGrowthAfterText_2);
    }

    public void NoGrowthAfterText_2()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T18), NoGrowthChoice);
    }

    /// <summary>
    /// Reopens the window to replay the no-evolve follow-up, entering the Opening scene state while
    /// the window scales up.
    /// </summary>
    public void Reboot_SceneState_Loved()
    {
        InitObjs();

        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.Opening);
        Sequence seq = DOTween.Sequence();

        seq.AppendCallback(() =>
        {
            uiMng.systemTextBack.Active();
        })
        .Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
        .AppendCallback(NoGrowthAfterText_1);
    }


    /// <summary>
    /// Returns to normal play. The window closes and the back cover fades over 2 seconds.
    /// RegularGame and the item search start only after a 2 second wait, once that fade has run.
    /// </summary>
    private void NoGrowthChoice()
    {
        uiMng.systemTextLbl.text = string.Empty;
        InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f);

        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        uiMng.systemTextLbl.text = string.Empty;
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f);
        fieldMng.backEnvironmentMng.BackCoverFade(false, 2f);

        Sequence seq = DOTween.Sequence();

        seq
            .AppendInterval(2f)
            .AppendCallback(() =>
            {
                Debug.Log("If Dotween Callback Error Here");

                fieldMng.ChangeSceneState(FieldSceneManager.SceneState.RegularGame);
                fieldMng.animalMng.currentActiveAnimal.StartSerchItemOutScreen(false,false);

            });
    }

    /// <summary>
    /// Extra pages shown only before the ToSeaBug question, then the usual question intro.
    /// </summary>
    private void ToSeaBugText_1()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T19), ToSeaBugText_2);
    }

    private void ToSeaBugText_2()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T20), WriteText2_Q1th);
    }

    /// <summary>
    /// Intro before the stage question. ToSeaBug uses T21, ToAnimal uses T23 (overriding the
    /// default), and every other stage uses T22. OK then asks the question. When the next step is
    /// ToEnding, T24 is shown instead and OK starts the ending.
    /// </summary>
    private void WriteText2_Q1th()
    {
        if (currentQEnum != Q_enum.ToEnding)
        {
            uiMng.uiInputScript.value = null;
            SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.Question);

            string print;

            if (currentQEnum == Q_enum.ToSeaBug)
            {
                print = basicTextList.T21;
            }
            else
            {
                print = basicTextList.T22;
            }

            if (currentQEnum == Q_enum.ToAnimal)
            {
                print = basicTextList.T23;
            }

            SetSystemText(print);
            SetWriteFinishDelegate(() =>
            {
                uiMng.inputParent_OkBtn.AppearObjs();
                EventDelegate.Set(okbtn.onClick, () =>
                {
                    uiMng.InpuObjAllDisappear();
                    SetQuestion();
                });
            });
        }
        else if(currentQEnum == Q_enum.ToEnding)
        {
            Debug.Log("Started Ending");

            uiMng.uiInputScript.value = null;
            SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.Question);

            SetSystemText(ReplaceKeyWord(basicTextList.T24));
            SetWriteFinishDelegate(() =>
            {
                uiMng.inputParent_OkBtn.AppearObjs();
                EventDelegate.Set(okbtn.onClick, () =>
                {
                    // false tells EndingStart the window is already open, so it writes the first
                    // ending page directly.
                    EndingStart(false);
                });
            });
        }
    }

    /// <summary>
    /// Maps the current animal's stage to the question page and the AnswersList row of the next
    /// step. For example, a Fish animal gets questionTextList.T3 with the ToAmphibian choices
    /// (index 3). The You stage uses the ending variant and its own confirm method. An Amoeba stage
    /// with the ToSeaBug choices is the first question after the opening.
    /// </summary>
    private void SetQuestion()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        FieldSceneManager.GrowthGeneEnum currentGene = fieldMng.animalMng.currentActiveAnimal.generation;
        if (currentGene == FieldSceneManager.GrowthGeneEnum.Amoeba)
            WriteSelectQuestions(questionTextList.T1, Q_enum.ToSeaBug, ConfirmAnswer_Q1th);
        else if (currentGene == FieldSceneManager.GrowthGeneEnum.SeaBug)
            WriteSelectQuestions(questionTextList.T2, Q_enum.ToFish, ConfirmAnswer_Q1th);
        else if (currentGene == FieldSceneManager.GrowthGeneEnum.Fish)
            WriteSelectQuestions(questionTextList.T3, Q_enum.ToAmphibian, ConfirmAnswer_Q1th);
        else if (currentGene == FieldSceneManager.GrowthGeneEnum.Amphibian)
            WriteSelectQuestions(questionTextList.T4, Q_enum.ToReptile, ConfirmAnswer_Q1th);
        else if(currentGene == FieldSceneManager.GrowthGeneEnum.Reptile)
            WriteSelectQuestions(questionTextList.T5, Q_enum.ToBird, ConfirmAnswer_Q1th);
        else if (currentGene == FieldSceneManager.GrowthGeneEnum.Bird)
            WriteSelectQuestions(questionTextList.T6, Q_enum.ToAnimal, ConfirmAnswer_Q1th);
        else if (currentGene == FieldSceneManager.GrowthGeneEnum.Animal)
            WriteSelectQuestions("エンディングです", Q_enum.ToAnimal, ConfirmAnswer_Q1th);
        else if (currentGene == FieldSceneManager.GrowthGeneEnum.You)
            WriteSelectQuestions_Ending(questionTextList.T7, Q_enum.ToYou, ConfirmAnswer_Q1th_ending);
    }

   //↓共通

    private void ConfirmAnswer_Q1th()
    {
        // Confirms a stage answer. The animal is pinned to its growing position before the bottom
        // frame scales, and T46 restates the choice. Yes hides the collection button, then either
        // closes straight away or, for the ToAnimal step, shows the T25 warning first. No asks the
        // same stage's question again.
        InpuObjAllDisappear();

        Sequence seq = DOTween.Sequence();

        SystemFrameDefaultSize();

        uiMng.inputParent_YesNoBtn.SetTitle(basicTextList.T42, basicTextList.T43);

        SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.ForceSetGrowingPos(); //会話で画面が隠れるので調整

        seq.Append(uiMng.systemTextBack_btm.transform.DOScale(new Vector3(1, 1, 1), frameTweenDuration))
            .AppendCallback(() =>
            {
                SetSystemText(ReplaceKeyWord(basicTextList.T46));
                EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
                {
                    uiMng.inputParent_YesNoBtn.AppearObjs();
                    EventDelegate.Set(yesbtn.onClick, () =>
                    {
                        InpuObjAllDisappear();
                        uiMng.ActiveZukanBtn(false);
                        if (currentQEnum == Q_enum.ToAnimal)
                        {
                            LastQuestionWarning();
                        }
                        else
                        {
                            CloseWindow_Q1th();
                        }
                    });

                    EventDelegate.Set(nobtn.onClick, () =>
                    {
                        InpuObjAllDisappear();
                        SetQuestion();
                    });
                });
            });
    }

    private void LastQuestionWarning()
    {
        WriteTextWithOkBtn(basicTextList.T25, CloseWindow_Q1th);
    }

    /// <summary>
    /// Applies an evolution. The window closes and the back cover fades in over 2.5 seconds.
    /// growthNum goes up by one and is saved, and the answer is saved under the step being
    /// completed. The next stage's animal is then chosen from the new stage and character, its born
    /// effect starts, and its silhouette is unlocked.
    /// </summary>
    private void CloseWindow_Q1th()
    {
        uiMng.systemTextLbl.text = string.Empty;
        InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f);

        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        fieldMng.backEnvironmentMng.BackCoverFade(true, 2.5f);

        fieldMng.animalMng.currentActiveAnimal.detailSaveData.growthNum++;//成長回数追加
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveAnimalDetailData();
        // DecideCurrentQEnum reads saveAnimalObj, so this call must come before saveAnimalObj is
        // replaced below. Otherwise the answer would be stored under the following step.
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveAnswer(DecideCurrentQEnum(), currentAnswer);

        // The next stage is taken as the next integer value of GrowthGeneEnum after the saved
        // stage, so the enum's declaration order defines the growth sequence.
        int nextGeneNum = (int)(SingletonMonoBehaviour<FieldSceneManager>
            .Instance.saveAnimalObj.growthGene) + 1;
        FieldSceneManager.GrowthGeneEnum nextGene
            = (FieldSceneManager.GrowthGeneEnum)nextGeneNum;

        //次の成長段階を保存
        SaveAnimalObj saveData = new SaveAnimalObj();

        saveData.growthGene = nextGene;
        saveData.animalChara = currentAnswer.chara;

        // For the ToAnimal step the picked answer's character is replaced by the animal manager's
        // TopManyChara result. The answer is saved again so the stored copy carries the replaced
        // character.
        if (currentQEnum == Q_enum.ToAnimal)
        {
            saveData.animalChara = fieldMng.animalMng.TopManyChara();
            currentAnswer.chara = saveData.animalChara;
            SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveAnswer(currentQEnum, currentAnswer);
        }

        SingletonMonoBehaviour<FieldSceneManager>.Instance.saveAnimalObj = saveData;

        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.Growing);


        //誕生アニメーション
        var animal = fieldMng.animalMng.GetAnimalSS_With_GeneAndCharaObj(saveData);
        // false is the flag that differs from the ending's call to the same born effect, which
        // passes true.
        SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng
            .StartBornEffect_0thTo1th(animal, false);
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveOpenSilhouette(true, animal.number);
    }


    #region Q4 アメ次から

    /// <summary>
    /// Public entry after a born effect. It restores the new animal's background, disables the menu
    /// button, fades the back cover out over 2 seconds and reloads the saved name. The window
    /// scales up, then T47 is typed, and OK leads to the stage-specific born text.
    /// </summary>
    public void WriteText_AfterSeaBug_1()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        uiMng.uiInputScript.value = null;
        InpuObjAllDisappear();

        string animalNickName = fieldMng.animalMng.currentActiveAnimal.nickName;
        fieldMng.backEnvironmentMng.ActiveBg(fieldMng.animalMng.currentActiveAnimal.environment);
        fieldMng.uiMng.menuBtnScript.ActiveBtn(false);

        fieldMng.backEnvironmentMng.BackCoverFade(false, 2f);
        animalName = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnimalName();

        Sequence seq = DOTween.Sequence();

        uiMng.systemTextBack.gameObject.SetActive(true);
        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
            .AppendCallback(() =>
            {
                Debug.Log("If Dotween Callback Error Here");

                // Removes buttons left in the yes/no group before the new page types.
                uiMng.inputParent_YesNoBtn.RemoveBtns();

                SetSystemText(ReplaceKeyWord(basicTextList.T47));
                EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
                {
                    uiMng.inputParent_OkBtn.AppearObjs();
                    EventDelegate.Set(okbtn.onClick, WriteText_BornAfter);
                });
            });
    }

    //それぞれの成長系統によりプレゼントを変えるフラグに基づいて判断して文章決める
    private void WriteText_BornAfter()
    {
        // Picks one born-text line by stage and character from row 5 (Japanese) or row 6 of the
        // second item sheet. SeaBug to Reptile read the answer saved for that step. Bird and
        // Animal read the current animal's character, which for Animal was set by TopManyChara.
        // The column order differs per stage: for Fish, Trust gives a2_0, while for SeaBug, Inteli
        // gives a1_0. The Nothing character leaves dialog null. For stages outside this chain
        // nothing is written.
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        bornTextParams = isJapanese ? itemTextObj.sheets[1].list[5] : itemTextObj.sheets[1].list[6];

        FieldSceneManager.GrowthGeneEnum nowGene = fieldMng.animalMng.currentActiveAnimal.generation;

        if (nowGene == FieldSceneManager.GrowthGeneEnum.SeaBug)
        {
            string dialog = null;
            Answer ans = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnswer(Q_enum.ToSeaBug);
            switch (ans.chara)
            {
                case Chara.Inteli: dialog = bornTextParams.a1_0; break;
                case Chara.Brave: dialog = bornTextParams.a1_2; break;
                case Chara.Trust: dialog = bornTextParams.a1_1; break;
                default: break;
            }
            WriteTextWithOkBtn(dialog, CloseWindow_AfterSeaBug);
        }
        else if (nowGene == FieldSceneManager.GrowthGeneEnum.Fish)
        {
            string dialog = null;
            Answer ans = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnswer(Q_enum.ToFish);
            switch (ans.chara)
            {
                case Chara.Inteli: dialog = bornTextParams.a2_1; break;
                case Chara.Brave: dialog = bornTextParams.a2_2; break;
                case Chara.Trust: dialog = bornTextParams.a2_0; break;
                default: break;
            }
            WriteTextWithOkBtn(dialog, CloseWindow_AfterSeaBug);
        }
        else if (nowGene == FieldSceneManager.GrowthGeneEnum.Amphibian)
        {
            string dialog = null;
            Answer ans = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnswer(Q_enum.ToAmphibian);
            switch (ans.chara)
            {
                case Chara.Inteli: dialog = bornTextParams.a3_2; break;
                case Chara.Brave: dialog = bornTextParams.a3_0; break;
                case Chara.Trust: dialog = bornTextParams.a3_1; break;
                default: break;
            }
            WriteTextWithOkBtn(dialog, CloseWindow_AfterSeaBug);
        }
        else if (nowGene == FieldSceneManager.GrowthGeneEnum.Reptile)
        {
            string dialog = null;
            Answer ans = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnswer(Q_enum.ToReptile);
            switch (ans.chara)
            {
                case Chara.Inteli: dialog = bornTextParams.a4_0; break;
                case Chara.Brave: dialog = bornTextParams.a4_2; break;
                case Chara.Trust: dialog = bornTextParams.a4_1; break;
                default: break;
            }
            WriteTextWithOkBtn(dialog, CloseWindow_AfterSeaBug);
        }
        else if (nowGene == FieldSceneManager.GrowthGeneEnum.Bird)
        {
            string dialog = null;
            Chara chara = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.animalChara;
            switch (chara)
            {
                case Chara.Inteli: dialog = bornTextParams.a5_0; break;
                case Chara.Brave: dialog = bornTextParams.a5_2; break;
                case Chara.Trust: dialog = bornTextParams.a5_1; break;
                default: break;
            }
            WriteTextWithOkBtn(dialog, CloseWindow_AfterSeaBug);
        }
        else if (nowGene == FieldSceneManager.GrowthGeneEnum.Animal)
        {
            string dialog = null;
            Chara chara = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.animalChara;
            switch (chara)
            {
                case Chara.Inteli: dialog = bornTextParams.a6_0; break;
                case Chara.Brave: dialog = bornTextParams.a6_1; break;
                case Chara.Trust: dialog = bornTextParams.a6_2; break;
                default: break;
            }

            WriteTextWithOkBtn(dialog, CloseWindow_AfterSeaBug);
        }
    }

    /// <summary>
    /// Shared close after every born text: hides the window and name label, returns to RegularGame,
    /// starts the menu button's yoyo animation and restarts the item search.
    /// </summary>
    private void CloseWindow_AfterSeaBug()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        uiMng.systemTextLbl.text = string.Empty;
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f);
        uiMng.BornNameLblDisappear();

        fieldMng.ChangeSceneState(FieldSceneManager.SceneState.RegularGame);

        fieldMng.uiMng.menuBtnScript.StartMenuBtnYoYo();
        fieldMng.animalMng.currentActiveAnimal.StartSerchItemOutScreen(false,false);

    }

    #endregion
    #endregion

    #region プレゼント開封できたとき

    /// <summary>
    /// Public entry for opening a present. It clears stale handlers and input, scales the window
    /// up, then runs PresentText_1 with no delay.
    /// </summary>
    public void OpenPresentEvent()
    {
        InitObjs();
        uiMng.systemTypeWriter.onFinished.Clear();
        uiMng.uiInputScript.value = null;

        Sequence seq = DOTween.Sequence();

        uiMng.systemTextBack.Active();
        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
            .AppendCallback(() =>
            {
                PresentText_1(0f);
            });


    }

    /// <summary>
    /// Sets PresentEvent, types T26 after the given delay, and hands control to the animal's
    /// TakePresent_OutScreen when the text finishes.
    /// </summary>
    private void PresentText_1(float duration)
    {
        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.PresentEvent);

        uiMng.uiInputScript.value = null;
        Sequence seq = DOTween.Sequence();

        seq.AppendInterval(duration)
            .AppendCallback(() =>
            {
                Debug.Log("If Dotween Callback Error Here");

                uiMng.systemTypeWriter.onFinished.Clear();
                SetSystemText(ReplaceKeyWord(basicTextList.T26));
                SetWriteFinishDelegate(delegate
                {
                    SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.TakePresent_OutScreen();
                });
            });
    }


    /// <summary>
    /// Shown once the present has been taken. T27 is queued with OK, and the present is then marked
    /// open and saved right away, before the player presses OK. After this, DecidePresentOrGrowth
    /// no longer picks the present lottery branch for this animal.
    /// </summary>
    public void GotPresentText()
    {
       FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        InpuObjAllDisappear();

        string itemName = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.presentName;
        string nickName =
        SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.nickName;
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T27), PresentEffectEndText_1);

        //プレゼント開封してるフラグ変更
        SSControllerScript currentAnimal = fieldMng.animalMng.currentActiveAnimal;

        SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("Animal",
            nickName, "Got_Present", 1);

        currentAnimal.detailSaveData.isOpenPresent = true;

        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveAnimalDetailData();

    }


    /// <summary>
    /// Last present page. OK fades out the present item sprite and moves to evolving without
    /// asking, because the present is now open.
    /// </summary>
    public void PresentEffectEndText_1()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        string itemName = fieldMng.animalMng.currentActiveAnimal.presentName;
        string nickName =
        fieldMng.animalMng.currentActiveAnimal.nickName;
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T28),
            () =>
            {
                InpuObjAllDisappear();
                fieldMng.animalMng.currentActiveAnimal.presentBoxClone.GetComponent<PresentBoxScript>().PresentItemSpFadeOut();
                AppearYesNoBtns_Q1th_NonSelect(0f);
            }
            );
    }

    /// <summary>
    /// Alternative present close: back to RegularGame with item search, back cover fade-out over 2
    /// seconds, and the present sprite faded out.
    /// </summary>
    private void CloseWindow_AfterSeaBug_Present()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        uiMng.systemTextLbl.text = string.Empty;
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f);

        fieldMng.ChangeSceneState(FieldSceneManager.SceneState.RegularGame);
        fieldMng.animalMng.currentActiveAnimal.StartSerchItemOutScreen(false,false);

        fieldMng.backEnvironmentMng.BackCoverFade(false, 2f);
        fieldMng.animalMng.currentActiveAnimal.presentBoxClone.GetComponent<PresentBoxScript>().PresentItemSpFadeOut();
    }


    #endregion


    #region エンディング

    /// <summary>
    /// Starts the ending and always sets the Ending state first, which lets ReplaceKeyWord fill the
    /// [LastPresentName] and [LastAnimalName] placeholders. With true, handlers and input are
    /// reset, the back cover fades in over 1 second and the window scales up before the first page.
    /// With false, the window is assumed open and the first page is written at once.
    /// </summary>
    public void EndingStart(bool isOpenWindow = false)
    {
        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.Ending);
       

        //エンドロール
        if (isOpenWindow)
        {
            InitObjs();

            uiMng.systemTypeWriter.onFinished.Clear();
            SingletonMonoBehaviour<FieldSceneManager>.Instance.backEnvironmentMng.BackCoverFade(true, 1f);

            uiMng.uiInputScript.value = null;

            Sequence seq = DOTween.Sequence();

            uiMng.systemTextBack.Active();
            seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
                .AppendCallback(() =>
                {
                    EndingText_1();
                });

        }
        else //すでに開け済み
        {
            EndingText_1();
        }
    }

    //共通

    private string preciousItem;

    /// <summary>
    /// Holds the born-text row chosen by language in WriteText_BornAfter.
    /// </summary>
    private ItemTextObj.Param bornTextParams;

    private void EndingText_1()
    {
        WriteTextWithOkBtn(basicTextList.T29, CloseWindow_Ending_1);
    }

    /// <summary>
    /// Moves the Animal-stage animal to the final You stage. A placeholder answer with the animal's
    /// character and "null" texts is saved under the current step, which is ToEnding when the saved
    /// stage is Animal. SetKeyWordWithChara runs first so the last animal's names are cached while
    /// it can still be found. The born effect is then started with true.
    /// </summary>
    private void CloseWindow_Ending_1()
    {
        uiMng.systemTextLbl.text = string.Empty;
        InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f);

        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        fieldMng.backEnvironmentMng.BackCoverFade(true, 2.5f);

        fieldMng.animalMng.currentActiveAnimal.detailSaveData.growthNum++;//成長回数追加
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveAnimalDetailData();
        Answer ans = new Answer();
        ans.chara = fieldMng.animalMng.currentActiveAnimal.animalChara;
        ans.answer = "null";
        ans.answer_en = "null";
        SetKeyWordWithChara(ans.chara);
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveAnswer(DecideCurrentQEnum(), ans);

        
        //最終段階を保存
        SaveAnimalObj saveData = new SaveAnimalObj();
        FieldSceneManager.GrowthGeneEnum nextGene = FieldSceneManager.GrowthGeneEnum.You;
        saveData.growthGene = nextGene;
        saveData.animalChara = fieldMng.animalMng.currentActiveAnimal.animalChara;

        SingletonMonoBehaviour<FieldSceneManager>.Instance.saveAnimalObj = saveData;


        //誕生アニメーション
        var animal = fieldMng.animalMng.GetAnimalSS_With_GeneAndCharaObj(saveData);
        SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng
            .StartBornEffect_0thTo1th(animal,true);

    }

    /// <summary>
    /// Public entry after the final born effect. It hides the bar and menu button for the ending,
    /// reloads the name, scales the window up and types T47. OK starts four chained pages: T30,
    /// T31, T32 and T34.
    /// </summary>
    public void EndingText_2()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        uiMng.BarAndMenuBtnDisAppear_ending();
        uiMng.uiInputScript.value = null;
        InpuObjAllDisappear();
       
        string animalNickName = fieldMng.animalMng.currentActiveAnimal.nickName;

        animalName = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnimalName();

        Sequence seq = DOTween.Sequence();

        uiMng.systemTextBack.gameObject.SetActive(true);
        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
            .AppendCallback(() =>
            {
                uiMng.inputParent_YesNoBtn.RemoveBtns();

                SetSystemText(ReplaceKeyWord(basicTextList.T47));
                EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
                {
                    uiMng.inputParent_OkBtn.AppearObjs();
                    EventDelegate.Set(okbtn.onClick, EndingText_3);
                });
            });
    }

    private void EndingText_3()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T30), EndingText_4);
    }

    private void EndingText_4()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T31), EndingText_5_5);
    }

    private void EndingText_5_5()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T32), EndingText_5_6);
    }


    private void EndingText_5_6()
    {
        WriteTextWithOkBtn(basicTextList.T34, CloseWindow_Ending_2);
    }


    /// <summary>
    /// Closes the ending dialogue. All backgrounds are turned off and the animal fades over 2.5
    /// seconds. The second particle system of the growth effect stops looping, so it winds down
    /// instead of repeating. The logo moves on X to 3 over 3 seconds and then on Y to -577 over 1
    /// second, and the animal's ending walk starts.
    /// </summary>
    private void CloseWindow_Ending_2()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        uiMng.systemTextLbl.text = string.Empty;
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f);
        uiMng.BornNameLblDisappear();

        fieldMng.backEnvironmentMng.AllBackInactive();

        var animalMng = fieldMng.animalMng;

        animalMng.currentActiveAnimal.FadeOut(2.5f);
        // Calls GetComponentsInChildren twice and uses index 1, so it expects at least two
        // particle systems under the growth effect clone.
        if (animalMng.growthPtcClone.GetComponentsInChildren<ParticleSystem>()[1] != null) animalMng.growthPtcClone.GetComponentsInChildren<ParticleSystem>()[1].loop = false;

        Sequence seq = DOTween.Sequence();

        seq
            .Append(fieldMng.backEnvironmentMng.logoParent.transform.DOLocalMoveX(3, 3f)).Append(fieldMng.backEnvironmentMng.logoParent.transform.DOLocalMoveY(-577, 1f));

        animalMng.SettingEndingWalk();
    }

    /// <summary>
    /// Fades the credits in from alpha 0 to 1 over 1.2 seconds and opens the after-ending question
    /// window when the fade finishes. The label is the Japanese one or the English one according to
    /// isJapanese.
    /// </summary>
    public void AppearCredit()
    {
        UILabel creditText = isJapanese ? uiMng.creditLbl : uiMng.creditLbl_en;

        creditText.alpha = 0;
        creditText.gameObject.SetActive(true);

        TweenAlpha.Begin(creditText.gameObject, 1.2f, 1f).SetOnFinished(OpenEndingQuestionWindow);
    }

    /// <summary>
    /// Reopens the window after the credits with the same reset as EndingStart(true): handlers
    /// cleared, back cover faded in over 1 second, input emptied.
    /// </summary>
    private void OpenEndingQuestionWindow()
    {
        InitObjs();

        uiMng.systemTypeWriter.onFinished.Clear();
        SingletonMonoBehaviour<FieldSceneManager>.Instance.backEnvironmentMng.BackCoverFade(true, 1f);
        uiMng.uiInputScript.value = null;

        Sequence seq = DOTween.Sequence();

        uiMng.systemTextBack.Active();
        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
            .AppendCallback(() =>
            {
                EndingText_6();
            });
    }

    /// <summary>
    /// On the first clear (saved clear count 0) two extra pages follow T35. Otherwise T35 goes
    /// straight to the question. SetQuestion then takes the You branch, because the current animal
    /// is at the final stage by now.
    /// </summary>
    private void EndingText_6()
    {
        if (SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadClearTimes() == 0)
        {
            WriteTextWithOkBtn(basicTextList.T35, EndingText_6_1);
        }
        else
        {
            WriteTextWithOkBtn(basicTextList.T35, SetQuestion);
        }
    }


    private void EndingText_6_1()
    {
        WriteTextWithOkBtn(basicTextList.T36, EndingText_6_2);
    }

    private void EndingText_6_2()
    {
        WriteTextWithOkBtn(basicTextList.T37, SetQuestion);
    }

    /// <summary>
    /// Confirms the after-ending choice with T46. Yes performs the chosen action and No asks the
    /// question again. Unlike ConfirmAnswer_Q1th, it does not reposition the animal or hide the
    /// collection button.
    /// </summary>
    private void ConfirmAnswer_Q1th_ending()
    {
        InpuObjAllDisappear();

        Sequence seq = DOTween.Sequence();

        SystemFrameDefaultSize();

        uiMng.inputParent_YesNoBtn.SetTitle(basicTextList.T42, basicTextList.T43);
        seq.Append(uiMng.systemTextBack_btm.transform.DOScale(new Vector3(1, 1, 1), frameTweenDuration))
            .AppendCallback(() =>
            {
                SetSystemText(ReplaceKeyWord(basicTextList.T46));
                EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
                {
                    uiMng.inputParent_YesNoBtn.AppearObjs();
                    EventDelegate.Set(yesbtn.onClick, () =>
                    {
                        InpuObjAllDisappear();
                        CloseWindow_Q1th_ending();
                    });

                    EventDelegate.Set(nobtn.onClick, () =>
                    {
                        InpuObjAllDisappear();
                        SetQuestion();
                    });
                });
            });

    }


    /// <summary>
    /// Treats the chosen answer's character as a menu option. Inteli opens the store page for the
    /// current platform, asks the question again and logs it. Brave increments the clear count,
    /// resets the opening flag and the item points, re-initialises point data and reloads the
    /// field, which starts a new game. Trust only reloads the field scene. Nothing has no branch,
    /// so the window stays as it is.
    /// </summary>
    private void CloseWindow_Q1th_ending()
    {
        uiMng.systemTextLbl.text = string.Empty;
        InpuObjAllDisappear();

        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        if (currentAnswer.chara == Chara.Inteli)
        {

            if (SuperManager.Instance.isAndroid)
            {
                Application.OpenURL(SuperManager.Instance.androidURL);
            }
            else
            {
                Application.OpenURL(SuperManager.Instance.iOSURL);
            }
            // Asked again right away so the window offers the menu again when the player comes
            // back from the store page.
            SetQuestion();

            SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("UserAnswer",
                "Q-AfterEnding", "レビュー", 1);
        }
        else if (currentAnswer.chara == Chara.Brave)
        {
            uiMng.systemTextBack.DisAppear(0.6f);

            SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;
            // The clear count increment is saved before the reload, so EndingText_6 skips its
            // extra pages and the ad prompts can show the stamp button from now on.
            saveMng.SaveClearTimes();
            saveMng.SaveDoneOpening(false);
            fieldMng.currentSceneState = FieldSceneManager.SceneState.RegularGame;

            saveMng.SaveGetItemsPoint(0);
            fieldMng.InitializePointData();
            fieldMng.ReloadFieldScene();

            SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("UserAnswer",
                "Q-AfterEnding", "はじめから開始", 1);

        }
        else if (currentAnswer.chara == Chara.Trust)
        {
            uiMng.systemTextBack.DisAppear(0.6f);
            fieldMng.ReloadFieldScene();

            SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("UserAnswer",
              "Q-AfterEnding", "エンディングリプレイ", 1);
        }
    }

    /// <summary>
    /// Caches the Animal-stage animal's nickname and present name in plain and both bold forms for
    /// the ending placeholders. The keyword is set from the character, and for Nothing the previous
    /// keyword is left unchanged.
    /// </summary>
    private void SetKeyWordWithChara(Chara chara)
    {
        AnimalManager animalMng = FieldSceneManager.Instance.animalMng;

        var lastAnimal = animalMng.AnimalWithGeneration(FieldSceneManager.GrowthGeneEnum.Animal);

        lastAnimalNmae = lastAnimal.nickName;
        itemName = lastAnimal.presentName;

        lastAnimalNmae_Bold = "[b] " + lastAnimal.nickName + " [/b]";
        lastAnimalNmae_Bold_ = "[b]" + lastAnimal.nickName + " [/b]";
        itemName_Bold = "[b] " + lastAnimal.presentName + " [/b]";
        itemName_Bold_ = "[b]" + lastAnimal.presentName + " [/b]";

        switch (chara)
        {
            case Chara.Inteli: keyWord = "知恵"; break;
            case Chara.Brave: keyWord = "勇気"; break;
            case Chara.Trust: keyWord = "信頼"; break;
            default: break;

        }
    }

    #endregion

    #region 動画広告コールの処理

    /// <summary>
    /// Handler of the movie-ad button. An animal that is far away and angry gets the anger
    /// explanation instead. Otherwise the scene enters AdCallQuestion, the ad button is disabled,
    /// and the yes/no titles become T42/T48 before the window opens.
    /// </summary>
    public void Question_MovieAD()
    {
        if (SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry)
        {
            Explanation_Angry();
            return;
        }
        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.AdCallQuestion);

        InitObjs();
        uiMng.systemTypeWriter.onFinished.Clear();

        uiMng.call_MovieAdBtn.Inactive();

        uiMng.uiInputScript.value = null;
        uiMng.inputParent_YesNoBtn.SetTitle(basicTextList.T42, basicTextList.T48);

        Sequence seq = DOTween.Sequence();

        uiMng.systemTextBack.Active();

        {
            // The window counter is incremented before it is read, so this opening counts. After
            // at least one clear, the stamp ad button shows on every second opening: a count of 4
            // shows it and a count of 3 does not.
            SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;
            saveMng.SaveAngryWindowAppearTimes();

            if (saveMng.LoadClearTimes() > 0 && saveMng.LoadAngryWindowAppearTimes() % 2 == 0)
            {
                uiMng.lineStampAdBtn.gameObject.SetActive(true);
            }
        }

        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
            .AppendCallback(() =>
            {
                AppearYesNoBtns_MovieAD(0f);
            });
    }

    /// <summary>
    /// The question text is fixed before the delay, from the animal state at call time. A sleeping
    /// or dancing animal without an item gets an inline wake or stop question built from the bold
    /// name, and any other state uses T39. Yes sets the ad flag and closes with a return. No just
    /// closes back to RegularGame.
    /// </summary>
    public void AppearYesNoBtns_MovieAD(float duration)
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        Sequence seq = DOTween.Sequence();

        string yesText;

        if (fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.Sleep_NoItem)
        {
            //起こす
            yesText = StringBold_(animalName) + "をすぐに起こしますか？" + "\n(15〜30秒のCMが再生されます)";//←誤爆防止
        }
        else if (fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.Dance_NoItem)
        {
            //ダンス終わり
            yesText = StringBold_(animalName) + "のダンスをすぐにやめさせますか？" + "\n(15〜30秒のCMが再生されます)";//←誤爆防止
        }
        else
        {
            //おびえ
            yesText = ReplaceKeyWord(basicTextList.T39);
        }

        seq
        .AppendInterval(duration)
        .AppendCallback(() =>
        {
            SetSystemText(yesText);

            EventDelegate.Set(yesbtn.onClick, () =>
            {
                uiMng.InpuObjAllDisappear();
                SingletonMonoBehaviour<SuperManager>.Instance.playMovieAdFlag = true; //動画広告再生
                // The state goes back to AdCallQuestion rather than RegularGame, and isReturn
                // makes the close call the animal back after the window has gone.
                CloseWindow_MaovieAD(FieldSceneManager.SceneState.AdCallQuestion, true);//状態をAdCallに一旦戻す→以降に処理

            });

            EventDelegate.Set(nobtn.onClick, () =>
            {
                uiMng.InpuObjAllDisappear();
                CloseWindow_MaovieAD(FieldSceneManager.SceneState.RegularGame);
            });

            uiMng.inputParent_YesNoBtn.AppearObjs();

        });
    }

    /// <summary>
    /// Shared close for the ad prompt. Touch count resets to 0, and the label is emptied and hidden
    /// so no text flashes while the window shrinks over 0.6 seconds. Once the window is gone the
    /// label returns and the given state is applied. With isReturn a whistle plays and the animal
    /// comes back from far away or wakes up, according to its current state; other states get only
    /// the whistle.
    /// </summary>
    void CloseWindow_MaovieAD(FieldSceneManager.SceneState nextState,bool isReturn = false)
    {
        FieldSceneManager fieldSceneMng = FieldSceneManager.Instance;

        fieldSceneMng.animalMng.animaltouchNum = 0;

        uiMng.systemTypeWriter.ResetToBeginning();
        uiMng.systemTextLbl.text = string.Empty;
        uiMng.systemTextLbl.gameObject.SetActive(false);

        uiMng.call_MovieAdBtn.Hide(true);
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f, () =>
        {
            Debug.Log("If Dotween Callback Error Here");

            uiMng.systemTextLbl.gameObject.SetActive(true);
            fieldSceneMng.ChangeSceneState(nextState);

            if (isReturn)
            {
                SoundManager.Instance.PlaySE(fieldSceneMng.clips.whistle, 0.8f);
                uiMng.whistleSprite.Show();

                if (fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway || fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry)
                {
                    fieldSceneMng.animalMng.currentActiveAnimal.ReturnFromFar_withMovieAD(true);
                }
                else if (fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.Sleep_NoItem || fieldSceneMng.animalMng.currentAnimalState == AnimalManager.AnimalState.Dance_NoItem)
                {
                    fieldSceneMng.animalMng.currentActiveAnimal.WakeUp_withMovieAD(true);
                }
            }

        });
    }

    /// <summary>
    /// Anger explanation shown instead of the ad question. It uses the same window counter as
    /// Question_MovieAD. After a clear on an even count the stamp ad button shows, and in every
    /// other case the apps frame shows, so each opening shows exactly one of the two. T40 then
    /// leads to CloseWindow_Angry.
    /// </summary>
    public void Explanation_Angry()
    {
        //怒りについて説明
        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.AdCallQuestion);

        InitObjs();
        uiMng.systemTypeWriter.onFinished.Clear();

        uiMng.call_MovieAdBtn.Inactive();

        uiMng.uiInputScript.value = null;

        Sequence seq = DOTween.Sequence();

        uiMng.systemTextBack.Active();

        {
            SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;
            saveMng.SaveAngryWindowAppearTimes();
            if (saveMng.LoadClearTimes() > 0 && saveMng.LoadAngryWindowAppearTimes() % 2 == 0)
            {
                uiMng.lineStampAdBtn.gameObject.SetActive(true);
            }
            else
            {
                uiMng.myAppsFrame.gameObject.SetActive(true);
            }
            Debug.Log("OpenMyApps!");
        }

        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
            .AppendCallback(() =>
            {
                WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T40), () =>
                {
                    CloseWindow_Angry(FieldSceneManager.SceneState.RegularGame);
                });

            });
    }

    /// <summary>
    /// Close after the anger explanation, using the same label hiding and 0.6 second shrink as the
    /// ad close. After the shrink, the chosen state is applied. If the animal has an anger cancel
    /// reserved, its anger is cancelled and both promo frames are hidden. Otherwise they stay up
    /// until the next InitObjs call hides them.
    /// </summary>
    public void CloseWindow_Angry(FieldSceneManager.SceneState nextState = FieldSceneManager.SceneState.RegularGame) //怒りの説明後、動画広告売り込みするかしないかどっち選んでも
    {
        FieldSceneManager fieldSceneMng = FieldSceneManager.Instance;

        fieldSceneMng.animalMng.animaltouchNum = 0;

        uiMng.systemTypeWriter.ResetToBeginning();
        uiMng.systemTextLbl.text = string.Empty;
        uiMng.systemTextLbl.gameObject.SetActive(false);

        uiMng.call_MovieAdBtn.Hide(true);
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f, () =>
        {
            Debug.Log("If Dotween Callback Error Here");

            uiMng.systemTextLbl.gameObject.SetActive(true);
            fieldSceneMng.ChangeSceneState(nextState);

            if (fieldSceneMng.animalMng.currentActiveAnimal.isCanselAngryReserve)//怒り言い訳済みなら怒りキャンセル
            {
                fieldSceneMng.animalMng.currentActiveAnimal.CancelAngry(false);
                uiMng.myAppsFrame.gameObject.SetActive(false);
                uiMng.lineStampAdBtn.gameObject.SetActive(false);
            }
        });
    }

    #endregion

    #region レクチャー後動画広告を表示

    /// <summary>
    /// One-time lecture before the first dance. The sleep count is paused while the window is open,
    /// and after T41 the lecture key is saved before closing, so the lecture is recorded as done
    /// even if the close is interrupted.
    /// </summary>
    public void OpenLectureWindow_FirstDance()
    {

        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.AdCallQuestion);

        InitObjs();
        uiMng.systemTypeWriter.onFinished.Clear();

        uiMng.call_MovieAdBtn.Inactive();

        uiMng.uiInputScript.value = null;

        Sequence seq = DOTween.Sequence();

        uiMng.systemTextBack.Active();

        FieldSceneManager.Instance.animalMng.currentActiveAnimal.isStartSleepCount = false;

        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
            .AppendCallback(() =>
            {
                WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T41),() => 
                {
                    SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveDoneLecture("Key_Lecture_FirstDance");
                    CloseLectureWindow_FirstDance();
                });

            });
    }

    /// <summary>
    /// Same close pattern as the ad window, but after the shrink the animal's dance restarts with
    /// 21f.
    /// </summary>
    public void CloseLectureWindow_FirstDance(FieldSceneManager.SceneState nextState = FieldSceneManager.SceneState.RegularGame)
    {
        FieldSceneManager fieldSceneMng = FieldSceneManager.Instance;

        uiMng.systemTypeWriter.ResetToBeginning();
        uiMng.systemTextLbl.text = string.Empty;
        uiMng.systemTextLbl.gameObject.SetActive(false);

        uiMng.call_MovieAdBtn.Hide(true);
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f, () =>
        {
            Debug.Log("If Dotween Callback Error Here");

            uiMng.systemTextLbl.gameObject.SetActive(true);
            fieldSceneMng.ChangeSceneState(nextState);

            fieldSceneMng.animalMng.currentActiveAnimal.DanceRestart(21f);
        });
    }

    /// <summary>
    /// One-time lecture about sleep, two pages long (T49 then T50). The sleep count is paused while
    /// reading, and the lecture key is saved on the final OK.
    /// </summary>
    public void OpenLectureWindow_SleepDrop()
    {

        SingletonMonoBehaviour<FieldSceneManager>.Instance.ChangeSceneState(FieldSceneManager.SceneState.AdCallQuestion);

        InitObjs();
        uiMng.systemTypeWriter.onFinished.Clear();

        uiMng.call_MovieAdBtn.Inactive();

        uiMng.uiInputScript.value = null;

        FieldSceneManager.Instance.animalMng.currentActiveAnimal.isStartSleepCount = false;

        Sequence seq = DOTween.Sequence();

        uiMng.systemTextBack.Active();

        FieldSceneManager.Instance.animalMng.currentActiveAnimal.isStartSleepCount = false;

        seq.Append(uiMng.systemTextBack.transform.DOScale(new Vector3(1, 1, 1), openWindowDuration))
            .AppendCallback(() =>
            {
                WriteTextWithOkBtn
                (ReplaceKeyWord(basicTextList.T49), () => 
                {
                    LectureText_2_1();
                });
            });
    }

    void LectureText_2_1()
    {
        WriteTextWithOkBtn(ReplaceKeyWord(basicTextList.T50), () => 
        {
            SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveDoneLecture("Key_Lecture_SleepDrop");
            CloseLectureWindow_SleepDrop();
        });
    }

    /// <summary>
    /// After the shrink, restarts sleep with 6 and 30f and sets isForceAngry on the animal.
    /// </summary>
    public void CloseLectureWindow_SleepDrop(FieldSceneManager.SceneState nextState = FieldSceneManager.SceneState.RegularGame)
    {
        FieldSceneManager fieldSceneMng = FieldSceneManager.Instance;

        uiMng.systemTypeWriter.ResetToBeginning();
        uiMng.systemTextLbl.text = string.Empty;
        uiMng.systemTextLbl.gameObject.SetActive(false);

        uiMng.call_MovieAdBtn.Hide(true);
        uiMng.InpuObjAllDisappear();
        uiMng.systemTextBack.DisAppear(0.6f, () =>
        {
            Debug.Log("If Dotween Callback Error Here");

            uiMng.systemTextLbl.gameObject.SetActive(true);
            fieldSceneMng.ChangeSceneState(nextState);
            fieldSceneMng.animalMng.currentActiveAnimal.SleepRestart(6, 30f);
            fieldSceneMng.animalMng.currentActiveAnimal.isForceAngry = true;
        });
    }



    #endregion

    /// <summary>
    /// Activates the window, sets the label and restarts the typewriter from the first character.
    /// It also clears onFinished, so callers must set their finish handler after this call, or it
    /// would be discarded.
    /// </summary>
    void SetSystemText(string text) //テキスト設定とシステムフレームのオープンセット
    {
        uiMng.systemTextBack.Active();
        uiMng.systemTextLbl.text = text;
        uiMng.systemTypeWriter.enabled = true;

        uiMng.systemTypeWriter.ResetToBeginning();
        uiMng.systemTypeWriter.onFinished.Clear();
    }

    /// <summary>
    /// Expands placeholders in a page. [ItemName] becomes the saved ToAmoeba answer in the current
    /// language. Name placeholders use the two bold forms, and the present and nickname
    /// placeholders use the current animal, or the text "Not Exist CurrentAnimal" when there is
    /// none. [CurrentAnswer] stays unreplaced until a choice has been made. The last-animal
    /// placeholders are replaced only in the Ending state, from values cached by
    /// SetKeyWordWithChara.
    /// </summary>
    string ReplaceKeyWord(string text)
    {
        // Also stores the result in preciousItem, so each call refreshes that field from the save.
        preciousItem = isJapanese ? 
            SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnswer(Q_enum.ToAmoeba).answer : 
            SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnswer(Q_enum.ToAmoeba).answer_en;

        Debug.LogWarning("ReplaceKeyWord=" + SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnswer(Q_enum.ToAmoeba).answer_en);
        string nickName =
        "Not Exist CurrentAnimal";

        string itemName =
        "Not Exist CurrentAnimal";

        if (SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal != null)
        {
            nickName =
           SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.nickName;

            itemName =
           SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.presentName;
        }

        // Both variants come from the same saved name: "[AnimalName]" with animalName "abc" yields
        // "[b] abc [/b]", while "[Animal_Name]" yields "[b]abc [/b]".
        text = text.Replace("[AnimalName]", StringBold(animalName));
        text = text.Replace("[Animal_Name]", StringBold_(animalName));
        text = text.Replace("[BoldHazimari]", StringBold(isJapanese?"「はじまりのアメーバ」": "Beginning Ameba"));
        text = text.Replace("[ItemName]", preciousItem);

        if (currentAnswer != null)
        {
            if (isJapanese)
            {
                text = text.Replace("[CurrentAnswer]", currentAnswer.answer);
                text = text.Replace("[Current_Answer]", StringBold(currentAnswer.answer));
            }
            else
            {
                text = text.Replace("[CurrentAnswer]", currentAnswer.answer_en);
                text = text.Replace("[Current_Answer]", StringBold(currentAnswer.answer_en));
            }
        }

        if (nickName != null)
        {
            text = text.Replace("[AnimalNickName]", StringBold(nickName));
            text = text.Replace("[Animal_NickName]", StringBold_(nickName));
        }

        if (itemName != null)
        {
            text = text.Replace("[PresentName]", StringBold(itemName));
        }

        if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState == FieldSceneManager.SceneState.Ending)
        {
            text = text.Replace("[LastPresentName]", itemName_Bold);
            text = text.Replace("[LastAnimalName]", lastAnimalNmae_Bold);
        }

        return text;
    }

    /// <summary>
    /// Maps the saved growth stage to the step that follows it, for example Fish to ToAmphibian and
    /// Animal to ToEnding. Any stage without a case, such as You, leaves currentQEnum unchanged.
    /// The result is stored as well as returned, so callers that ignore it still update
    /// currentQEnum.
    /// </summary>
    Q_enum DecideCurrentQEnum()
    {
        FieldSceneManager.GrowthGeneEnum gene =
            SingletonMonoBehaviour<FieldSceneManager>.Instance.saveAnimalObj.growthGene;

        Debug.LogWarning("GeneEnum=" + gene);
        switch (gene)
        {
            case FieldSceneManager.GrowthGeneEnum.NoBorn:
                currentQEnum = Q_enum.ToAmoeba; break;
            case FieldSceneManager.GrowthGeneEnum.Amoeba:
                currentQEnum = Q_enum.ToSeaBug; break;
            case FieldSceneManager.GrowthGeneEnum.SeaBug:
                currentQEnum = Q_enum.ToFish; break;
            case FieldSceneManager.GrowthGeneEnum.Fish:
                currentQEnum = Q_enum.ToAmphibian; break;
            case FieldSceneManager.GrowthGeneEnum.Amphibian:
                currentQEnum = Q_enum.ToReptile; break;
            case FieldSceneManager.GrowthGeneEnum.Reptile:
                currentQEnum = Q_enum.ToBird; break;
            case FieldSceneManager.GrowthGeneEnum.Bird:
                currentQEnum = Q_enum.ToAnimal; break;
            case FieldSceneManager.GrowthGeneEnum.Animal:
                currentQEnum = Q_enum.ToEnding; break;
            default: break;
        }
        return currentQEnum;
    }

    /// <summary>
    /// Waits 0.3 seconds, then tweens the frame back to its default size over frameTweenDuration.
    /// The sequence runs alongside the caller's own tweens, and callers continue without waiting
    /// for it.
    /// </summary>
    private void SystemFrameDefaultSize()
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.3f)
            .Append(uiMng.systemTextBack.ChangeSysFrameSize_default(frameTweenDuration));

    }


    /// <summary>
    /// Wraps an Action in a finish handler, replacing any handler already on the typewriter.
    /// </summary>
    private void SetWriteFinishDelegate(System.Action action) //何かしらの処理の後の処理を記述
    {
        EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
        {
            action();
        });
    }

    /// <summary>
    /// Hides all four input groups and clears finish handlers, so a page typed later cannot show
    /// buttons from an earlier step. Unlike uiMng.InpuObjAllDisappear, it is this class's own
    /// version and also clears the typewriter handlers.
    /// </summary>
    public void InpuObjAllDisappear()
    {
        uiMng.inputParent_NameArea.DisappearObj();
        uiMng.inputParent_YesNoBtn.DisappearObj();
        uiMng.inputParent_ChoiceBtn.DisappearObj();
        uiMng.inputParent_OkBtn.DisappearObj();
        uiMng.systemTypeWriter.onFinished.Clear();
    }

    /// <summary>
    /// Standard one-page step: empties the input, types the text, shows OK when typing finishes,
    /// and runs nextAction on OK. Because the OK handler is replaced on every call, chaining these
    /// calls moves the conversation forward one page per press.
    /// </summary>
    private void WriteTextWithOkBtn(string text, System.Action nextAction)
    {
        Debug.LogWarning("Last OK Btn2");

        uiMng.uiInputScript.value = null;
        uiMng.InpuObjAllDisappear();

        SetSystemText(text);
        EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
        {
            uiMng.inputParent_OkBtn.AppearObjs();
            EventDelegate.Set(okbtn.onClick, () =>
            {
                nextAction();
            });
        });
    }

    //チャットボックス解答選択肢モード
    private void WriteSelectQuestions(string qText, Q_enum answerListNum, System.Action confirmMethod)
    {
        // Types the question, then fills the choice buttons with the titles for that step's
        // AnswersList row and grows the frame to question size. Only as many buttons as the list
        // has entries are shown and wired. Each click stores the clicked button's Answer in
        // currentAnswer and runs confirmMethod.
        uiMng.InpuObjAllDisappear();

        SetSystemText(qText);
        EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
        {
            uiMng.inputParent_ChoiceBtn.SetTitle(AnswersList[(int)answerListNum].AnswerList);

            int qNum = AnswersList[(int)answerListNum].AnswerList.Count;


            Sequence seq = DOTween.Sequence();

            seq.Append(uiMng.systemTextBack.ChangeSysFrameSize_Question(frameTweenDuration))
            .AppendCallback(() =>
            {
                uiMng.inputParent_ChoiceBtn.AppearObjs(qNum);
            })
            .AppendCallback(() =>
            {

                for (int i = 0; i < qNum; i++)
                {
                    EventDelegate.Set
                        (uiMng.inputParent_ChoiceBtn.
                        Objects[i].GetComponent<UIButton>().onClick, ()
                        =>
                    {
                        // The handler finds its answer through UIButton.current, the button that
                        // raised the click, instead of the loop index. The same lambda therefore
                        // works for every button.
                        currentAnswer = UIButton.current.gameObject.GetComponentInChildren<SelectQLabel>().thisAnswer;
                        confirmMethod();

                    });
                }
            });


        });
        
    }

    //ending_あなた専用
    private void WriteSelectQuestions_Ending(string qText, Q_enum answerListNum, System.Action confirmMethod)
    {
        // Same flow as WriteSelectQuestions, used for the ToYou question after the ending, whose
        // confirm method treats the picked character as a menu option.
        uiMng.InpuObjAllDisappear();

        SetSystemText(qText);
        EventDelegate.Set(uiMng.systemTypeWriter.onFinished, () =>
        {
            uiMng.inputParent_ChoiceBtn.SetTitle(AnswersList[(int)answerListNum].AnswerList);

            int qNum = AnswersList[(int)answerListNum].AnswerList.Count;


            Sequence seq = DOTween.Sequence();

            seq.Append(uiMng.systemTextBack.ChangeSysFrameSize_Question(frameTweenDuration))
            .AppendCallback(() =>
            {
                uiMng.inputParent_ChoiceBtn.AppearObjs(qNum);
            })
            .AppendCallback(() =>
            {

                for (int i = 0; i < qNum; i++)
                {
                    EventDelegate.Set
                        (uiMng.inputParent_ChoiceBtn.
                        Objects[i].GetComponent<UIButton>().onClick, ()
                        =>
                    {
                        currentAnswer = UIButton.current.gameObject.GetComponentInChildren<SelectQLabel>().thisAnswer;
                        confirmMethod();

                    });
                }
            });


        });

    }


    #endregion
}
