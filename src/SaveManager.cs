/*
 * Reads and writes all saved progress through Easy Save 2 keys. Each Load method returns a fixed
 * default when its key is missing, so a fresh install or AllDelete behaves like a new game.
 * Answers are stored per clear count and per question, so raising the count with SaveClearTimes
 * starts an empty answer set. Several save methods read live state from the FieldSceneManager
 * singleton instead of parameters, so the field scene must be loaded when they run. The volume
 * methods also push their values into SoundManager, and answers and clear counts are reported to
 * the analytics tracker.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine.UI;
public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Holds the Answer most recently passed to SaveAnswer. It lives only in memory and is not
    /// restored from storage.
    /// </summary>
    public Answer lastAnswer;
    public bool isAllDeleteAtQuiet;
    /// <summary>
    /// The string values are the actual stored key names, and some differ from the constant's name.
    /// Changing a value orphans data already on the device. Constants ending in an underscore are
    /// prefixes that get a number or animal id appended.
    /// </summary>
    public const string Key_DoneOpening="Key_EndedOpening";
    public const string Key_fullItemNumList = "Key_existItemNumList";
    public const string Key_AnimalName = "Key_AnimalName";
    public const string Key_Answer_ = "Key_Answer_";
    public const string Key_HasActivedAnimals = "Key_HasActivedAnimals";
    public const string Key_GetItemPoint = "Key_GetItemPoint";
    public const string Key_CurrentGrowthGene = "Key_CurrentGrowthNum";
    public const string Key_CurrentAnimal = "Key_CurrentAnimal";
    public const string Key_AnimalDetailData_ = "Key_AnimalDetailData_";
    public const string Key_QuitSceneState = "Key_QuitSceneState";
    public const string Key_AnimalState = "Key_AnimalState";
    public const string Key_OpenSilhouetteAnimal_ = "Key_OpenSilhouetteAnimal_";
    public const string Key_FriendlyNum_ = "Key_FriendlyNum_";
    public const string Key_NickName_ = "Key_NickName_";
    public const string Key_SleepPosition = "Key_SleepPosition";
    public const string Key_AnimalPutItemNum = "Key_AnimalPutItemNum";
    public const string Key_FarawayAngryDuration = "Key_FarawayAngryDuration";
    public const string Key_BGM_Volume = "Key_BGM_Volume";
    public const string Key_SE_Volume = "Key_SE_Volume";
    public const string Key_ClearTimes = "Key_ClearTimes";
    public const string Key_ItemSpriteName_ = "Key_ItemSpriteName_";
    public const string Key_ReturnTimes = "Key_ReturnTimes";
    public const string Key_ReturnTimes_Sleep = "Key_ReturnTimesSleep";
    //講義系
    public const string Key_Lecture_FirstDance = "Key_Lecture_FirstDance";
    public const string Key_Lecture_SleepDrop = "Key_Lecture_SleepDrop";
    public const string Key_Lecture_Friendly = "Key_Lecture_Friendly";
    //最後に開いてたコレクションページを記録
    public const string Key_LastCollecPageNum = "Key_LastCollecPageNum";
    //案⑦星を見つける
    public const string Key_StarNum = "Key_StarNum";
    public const string Key_returnTapNum = "Key_returnTapNum";
    public const string Key_WakeUTapNum = "Key_WakeUTapNum";
    public const string Key_BackAnimation = "Key_BackAnimation";
    public const string Key_ClearStarNum = "Key_ClearStarNum";
    public const string Key_Caution_Info_ = "Key_Caution_Info_";

    public const string Key_OpenLastScene = "Key_OpenLastScene";

    public const string Key_Google_StarNum_ = "Key_Google_StarNum_";

    public const string Key_AngryWindowAppearTimes = "Key_AngryWindowAppearTimes";

    /// <summary>
    /// Set from the FieldSceneManager singleton by SaveCurrentAnimalData on each call, or lazily by
    /// SaveReturnTapNum and SaveWakeUpTapNum, and reused afterwards.
    /// </summary>
    FieldSceneManager fieldMng;
    /// <summary>
    /// Volume applied and returned by LoadChangeBGM and LoadChangeSE when no volume has been saved
    /// yet.
    /// </summary>
    int defaultVol = 2;


    void Start()
    {
    }

    void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Deletes the Easy Save default folder, which resets every key in this class to its load
    /// default. It then logs the clear count read after the delete and sets isAllDeleteAtQuiet.
    /// </summary>
    public void AllDelete()
    {
        ES2.DeleteDefaultFolder();
        Debug.Log("All Save Deleted1!");
        
        Debug.Log(LoadClearTimes());
        
        isAllDeleteAtQuiet = true;
        
        Debug.Log("All Save Deleted2!");
    }

    /// <summary>
    /// Returns false until SaveDoneOpening has stored a value.
    /// </summary>
    public bool LoadDoneOpening()
    {
        if (ES2.Exists(Key_DoneOpening))
        {
            return ES2.Load<bool>(Key_DoneOpening);
        }
        else
        {
            return false;
        }
    }

    public void SaveDoneOpening(bool bl)
    {
        ES2.Save(bl, Key_DoneOpening);
    }

    /// <summary>
    /// Stores true under whatever key it is given, such as the Key_Lecture_ constants.
    /// LoadDoneLecture returns false for keys never saved.
    /// </summary>
    public void SaveDoneLecture(string Key)
    {
        ES2.Save(true, Key);
    }

    public bool LoadDoneLecture(string Key)
    {
        if (ES2.Exists(Key))
        {
            return ES2.Load<bool>(Key);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Saves the indices, within the field's item cache, of items that are active, being carried or
    /// dropping. For example, cache items 0 to 3 with only item 1 in none of those states are saved
    /// as [0, 2, 3].
    /// </summary>
    public void SaveFullItemNumList()
    {
        //記録している、isExistFlag == trueのアイテムがnumそのままならいいけど、  
        //捨てたりしたものが途中であるなら番号がずれちゃう。だから別記録
        List<ItemScript> itemList = SingletonMonoBehaviour<FieldSceneManager>.Instance.itemCache.itemList;
        List<int> numList = new List<int>();

        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].isActiveFlag || itemList[i].isCarrying || itemList[i].isDoroping)
            {
                numList.Add(i);
            }
        }

        ES2.Save(numList, Key_fullItemNumList);//持ち運んいでいるアイテムも、story止まり木落下中のアイテムもすべて、exist扱いにする。収納を激減させ、保存。そのくらい個数監視は厄介なのです。
    }

    public List<int> LoadFullItemNumList()
    {
        List<int> saveList = new List<int>();
        // On first run the key is missing, so an empty list is saved before loading. The caller
        // then gets an empty list rather than a load error, and the key exists from then on.
        if (!ES2.Exists(Key_fullItemNumList))
        {
            //listにあるものが存在している前提で、それらを復活させるため、セーブ系をとってくる。初手では0なのでロード系がエラー出る、仕方がないから要素0のリスト作って、それを覚えさせる。
            //一回便座を踏めば、0個のリストへと変遷を遂げ、ハサミといったアイテムたちも存在しないっと言われるようになる。
            ES2.Save(saveList, Key_fullItemNumList);
        }

        return ES2.LoadList<int>(Key_fullItemNumList);
    }

    public void SaveAnimalName(string nm)
    {
        ES2.Save(nm, Key_AnimalName);
    }

    /// <summary>
    /// Returns "NotName" when no name has been saved.
    /// </summary>
    public string LoadAnimalName()
    {
        if (ES2.Exists(Key_AnimalName))
            return ES2.Load<string>(Key_AnimalName);
        return "NotName";
    }

    //Answerでセーブしたいがループしてしまう
    public void SaveAnswer(Q_Manager.Q_enum qnum, Answer ans)
    {
        Debug.Log("SAVE" + qnum + ans.chara + ans.answer + "clear=" + LoadClearTimes());
        Debug.LogWarning(Key_Answer_ + LoadClearTimes() + "_" + (int)qnum);
        // The key combines the current clear count and the question's enum value. For example,
        // after two clears a question whose enum value is 3 is saved under Key_Answer_2_3, so
        // answers from different playthroughs never overwrite each other.
        ES2.Save<Answer>(ans, Key_Answer_ + LoadClearTimes() + "_" + (int)qnum);
        lastAnswer = ans;

        //Google
        if (ans.answer != null)
        {
            SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("UserAnswer", "Q-" + qnum, ans.answer, 1);
        }

        // Runs the list load, which logs each stored answer it finds under its keys.
        LoadAnswerList();
    }

    /// <summary>
    /// Reads from the same clear-count-based key that SaveAnswer writes. After SaveClearTimes
    /// raises the count, answers from the earlier playthrough are no longer found here.
    /// </summary>
    public Answer LoadAnswer(Q_Manager.Q_enum qnum)
    {
        //ロードするときnull回避
        if (!ES2.Exists(Key_Answer_ + LoadClearTimes() + "_" + (int)qnum))
        {
            Debug.Log("Not Exist Answer key=Key_Answer_" + (int)qnum);
            // Missing answers come back as a new Answer with fixed text, answer_en "nodata" and
            // chara Inteli, so callers always get a non-null chara.
            Answer ans = new Answer();
            ans.answer = "まだきまってない";
            ans.answer_en = "nodata";
            ans.chara = Q_Manager.Chara.Inteli;
            return ans;
        }
        return ES2.Load<Answer>(Key_Answer_ + LoadClearTimes() + "_" + (int)qnum);
    }

    //アニメ発見用にはAnswerから必要な情報を抜粋＋世代
    public SaveAnimalObj LoadAnimalDataWithGrowthGeneEnum(FieldSceneManager.GrowthGeneEnum generation)
    {
        //世代からQenumを出す
        Q_Manager.Q_enum qnum = Q_Manager.Q_enum.ToEnding;
        switch (generation)
        {
            case FieldSceneManager.GrowthGeneEnum.Amoeba:
                qnum = Q_Manager.Q_enum.ToAmoeba;
                break;
            case FieldSceneManager.GrowthGeneEnum.SeaBug:
                qnum = Q_Manager.Q_enum.ToSeaBug;
                break;
            case FieldSceneManager.GrowthGeneEnum.Fish:
                qnum = Q_Manager.Q_enum.ToFish;
                break;
            case FieldSceneManager.GrowthGeneEnum.Amphibian:
                qnum = Q_Manager.Q_enum.ToAmphibian;
                break;
            case FieldSceneManager.GrowthGeneEnum.Reptile:
                qnum = Q_Manager.Q_enum.ToReptile;
                break;
            case FieldSceneManager.GrowthGeneEnum.Bird:
                qnum = Q_Manager.Q_enum.ToBird;
                break;
            case FieldSceneManager.GrowthGeneEnum.Animal:
                qnum = Q_Manager.Q_enum.ToAnimal;
                break;
            // The You generation maps to the ending question rather than a growth question.
            case FieldSceneManager.GrowthGeneEnum.You:
                qnum = Q_Manager.Q_enum.ToEnding;
                break;
            default:
                Debug.LogError("Not Exist Generation");
                break;
        }
        // The chara comes from the answer given for that generation's question. If it is
        // unanswered, this is Inteli through LoadAnswer's default.
        Q_Manager.Chara charaOfthisGrowthGene = LoadAnswer(qnum).chara;

        return new SaveAnimalObj { animalChara = charaOfthisGrowthGene, growthGene = generation };
    }

    /// <summary>
    /// Loops over as many indices as qMng.AnswersList holds and checks the keys SaveAnswer writes
    /// for the current clear count, for example Key_Answer_0_0. Only keys that exist are added, so
    /// the result can be shorter than AnswersList.
    /// </summary>
    public List<Answer> LoadAnswerList()
    {
        List<Answer> allAnswerList = new List<Answer>();
        for (int i = 0; i < SingletonMonoBehaviour<FieldSceneManager>.Instance.qMng.AnswersList.Count; i++)
        {
            if (ES2.Exists(Key_Answer_ + LoadClearTimes() + "_" + i))
            {
                Debug.LogWarning(i + ES2.Load<Answer>(Key_Answer_ + LoadClearTimes() + "_" + i).answer);
                allAnswerList.Add(ES2.Load<Answer>(Key_Answer_ + LoadClearTimes() + "_" + i));
            }
        }
        return allAnswerList;
    }

    public void SaveGetItemsPoint(int num)
    {
        ES2.Save(num, Key_GetItemPoint);
    }
    /// <summary>
    /// Returns 0 until a point total has been saved.
    /// </summary>
    public int LoadGetItemsPoint()
    {
        if (ES2.Exists(Key_GetItemPoint))
        {
            return ES2.Load<int>(Key_GetItemPoint);
        }
        else
            return 0;
    }

    public void SaveAnimalPutItemNum(int num)
    {
        ES2.Save(num, Key_AnimalPutItemNum);
    }

    /// <summary>
    /// Returns 0 until a value has been saved.
    /// </summary>
    public int LoadAnimalPutItemNum()
    {
        if (ES2.Exists(Key_AnimalPutItemNum))
            return ES2.Load<int>(Key_AnimalPutItemNum);
        else
            return 0;
    }


    int n;

    /// <summary>
    /// Each item number has its own key, so saving again for the same number replaces the earlier
    /// sprite name.
    /// </summary>
    public void SaveItemSpriteName(string name, int itemNum)//n追加,両方
    {
        n++;
        ES2.Save<string>(name, Key_ItemSpriteName_ + itemNum);
    }

    /// <summary>
    /// Returns null when no sprite name was saved for that item number, so callers must handle
    /// null.
    /// </summary>
    public string LoadItemSpriteName(int itemNum)//n追加
    {
        if (ES2.Exists(Key_ItemSpriteName_ + itemNum))
            return ES2.Load<string>(Key_ItemSpriteName_ + itemNum);
        else
            return null;
    }

    //FieldSceneで呼ぶ
    public void SaveCurrentAnimalData(SSControllerScript animal = null)//Question
    {
        fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        if (animal == null)
        {
            animal = fieldMng.animalMng.currentActiveAnimal;
        }
        SaveAnimalObj data = new SaveAnimalObj();

        if (animal != null)
        {
            //しおり用
                data.animalChara = animal.animalChara;
                data.growthGene = animal.generation;//SSControllerのから取ってきていいの
                // The state comes from the AnimalManager rather than the animal itself, so it
                // reflects the field's current state at save time.
                data.animaState = fieldMng.animalMng.currentAnimalState; //fieldから取ってくるしかないか
                data.currenPos = animal.transform.position;

            ES2.Save(data, Key_CurrentAnimal);
            // Also stores the remaining return taps when the animal is away or asleep.
            SaveReturnTapNum(animal);

            Debug.LogWarning("SaveData \nQuitSceneState=" + fieldMng.currentSceneState + "\nanimalChara=" + animal.animalChara + "\ngrowthGene=" + animal.generation + "\nanimaState=" + fieldMng.animalMng.currentAnimalState + "\ncurrenPos=" + animal.transform.position);
        }

    }

    /// <summary>
    /// Missing data yields an empty placeholder: chara Nothing, generation NoBorn, state
    /// Stop_NoItem and position at the origin. Callers can test for NoBorn instead of null.
    /// </summary>
    public SaveAnimalObj LoadCurrentAnimalData()
    {
        if (!ES2.Exists(Key_CurrentAnimal))
        {
            Debug.LogWarning("SaveData Nothing!");
            SaveAnimalObj NothingAnimalData = new SaveAnimalObj();
            NothingAnimalData.animalChara = Q_Manager.Chara.Nothing;
            NothingAnimalData.growthGene = FieldSceneManager.GrowthGeneEnum.NoBorn;
            NothingAnimalData.animaState = AnimalManager.AnimalState.Stop_NoItem;
            NothingAnimalData.currenPos = new Vector3(0f, 0f, 0f);//これを作ったからエラー消えた
            return NothingAnimalData;
        }

        return ES2.Load<SaveAnimalObj>(Key_CurrentAnimal);
    }

    /// <summary>
    /// The stored value is computed from the field's current active animal, not from the parameter.
    /// </summary>
    void SaveReturnTapNum(SSControllerScript currentAnimal)
    {
        if (fieldMng == null)
        {
            fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        }

        // Saves only in the FarAway, FarAway_Angry and Sleep_NoItem states. In any other state the
        // previously stored count is left untouched.
        if ((fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway)
            || (fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry)
            || (fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.Sleep_NoItem))
        {
            // Stores the taps still needed, for example returnTapNum 8 minus 3 touches already
            // made gives 5.
            ES2.Save<int>(fieldMng.animalMng.currentActiveAnimal.returnTapNum - fieldMng.animalMng.animaltouchNum, Key_returnTapNum);
        }
    }

    /// <summary>
    /// Defaults to 5 remaining taps when nothing has been stored.
    /// </summary>
    public int LoadReturnTapNum()
    {
        if (ES2.Exists(Key_returnTapNum))
        {
            return ES2.Load<int>(Key_returnTapNum);
        }
        else
        {
            return 5;
        }
    }

    /// <summary>
    /// Uses the same calculation as SaveReturnTapNum but saves only in Sleep_NoItem, under its own
    /// key.
    /// </summary>
    void SaveWakeUpTapNum(SSControllerScript currentAnimal)
    {
        if (fieldMng == null)
        {
            fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        }

        if (fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.Sleep_NoItem)
        {
            ES2.Save<int>(fieldMng.animalMng.currentActiveAnimal.returnTapNum - fieldMng.animalMng.animaltouchNum, Key_WakeUTapNum);
        }
    }
    /// <summary>
    /// Defaults to 5 when nothing has been stored.
    /// </summary>
    public int LoadWakeUTapNum()
    {
        if (ES2.Exists(Key_WakeUTapNum))
        {
            return ES2.Load<int>(Key_WakeUTapNum);
        }
        else
        {
            return 5;
        }
    }

    /// <summary>
    /// Saves under the active animal's number, so each animal keeps its own detail record. Nothing
    /// happens when no animal is active.
    /// </summary>
    public void SaveAnimalDetailData()
    {
        SSControllerScript currentAnimal = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal;

        if (currentAnimal != null)
        {
            AnimalDetailSaveData data = currentAnimal.detailSaveData;
            ES2.Save<AnimalDetailSaveData>(data, Key_AnimalDetailData_ + currentAnimal.number);
            Debug.LogWarning("SaveDetailData! ");
        }
    }

    /// <summary>
    /// Returns a new default AnimalDetailSaveData when this animal number has never been saved.
    /// </summary>
    public AnimalDetailSaveData LoadAnimalDetailData(string number)
    {
        if (ES2.Exists(Key_AnimalDetailData_ + number))
        {
            AnimalDetailSaveData detailData = ES2.Load<AnimalDetailSaveData>(Key_AnimalDetailData_ + number);
            return detailData;
        }
        else
        {
            AnimalDetailSaveData NoDetailData = new AnimalDetailSaveData();
            return NoDetailData;
        }
    }

    /// <summary>
    /// Each animal number has its own key, for example animal "012" uses
    /// Key_OpenSilhouetteAnimal_012.
    /// </summary>
    public void SaveOpenSilhouette(bool isActive, string animalNumber)
    {
        Debug.LogWarning("OpenSilhouette=AnimalNum" + animalNumber + isActive);
        string Key_OpenSilhouetteAnimalXX = Key_OpenSilhouetteAnimal_ + animalNumber;
        ES2.Save(isActive, Key_OpenSilhouetteAnimalXX);
    }

    /// <summary>
    /// Silhouettes count as not opened until a value is saved.
    /// </summary>
    public bool LoadOpenSilhouette(string animalNumber)
    {
        if (ES2.Exists(Key_OpenSilhouetteAnimal_ + animalNumber))
        {
            return ES2.Load<bool>(Key_OpenSilhouetteAnimal_ + animalNumber);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Increments the stored count, so the first clear saves 1. Because answer keys include this
    /// count, later answers go under a new prefix.
    /// </summary>
    public void SaveClearTimes()
    {
        int saveclearTimes = LoadClearTimes() + 1;
        ES2.Save(saveclearTimes, Key_ClearTimes);
        //結局はFieldで、最終エンディングが流れた時に計上すればいい
        if (SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj != null)
        {//super.は存在に依存している
            SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("User", "クリア回数", saveclearTimes + "回", 1);
        }
    }
    public int LoadClearTimes()
    {
        if (ES2.Exists(Key_ClearTimes))
        {
            return ES2.Load<int>(Key_ClearTimes);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Stored as the enum value, which LoadQuitSceneState reads back.
    /// </summary>
    public void SaveQuitSceneState(FieldSceneManager.SceneState state)
    {
        ES2.Save(state, Key_QuitSceneState);
    }

    /// <summary>
    /// Besides returning the saved state, this writes it into FieldSceneManager.currentSceneState,
    /// so the field scene must exist.
    /// </summary>
    public FieldSceneManager.SceneState LoadQuitSceneState()
    {
        if (ES2.Exists(Key_QuitSceneState))
        {
            FieldSceneManager.SceneState state = ES2.Load<FieldSceneManager.SceneState>(Key_QuitSceneState);
            SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState = state;
            // A saved AdCallQuestion is applied to the scene as RegularGame, but the returned
            // value is still AdCallQuestion, so the caller sees the raw saved state.
            if (state == FieldSceneManager.SceneState.AdCallQuestion)
            {
                SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState = FieldSceneManager.SceneState.RegularGame;
            }
            Debug.Log("LoadSceneState=" + state);
            return state;
        }
        else
        {
            Debug.Log("LoadSceneState=NotExist");
            // When nothing is saved, Opening is returned and the scene's current state is left
            // unchanged.
            return FieldSceneManager.SceneState.Opening;
        }
    }

    /// <summary>
    /// Stores an index into a list of sleep positions. The default on load is index 0.
    /// </summary>
    public void SaveSleepPos(int numOfList)
    {
        ES2.Save(numOfList, Key_SleepPosition);
    }

    public int LoadSleepPos()
    {
        if (ES2.Exists(Key_SleepPosition))
        {
            return ES2.Load<int>(Key_SleepPosition);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// SaveReturnTimes and SaveReturnTimes_Sleep keep separate counters, each defaulting to 0.
    /// </summary>
    public void SaveReturnTimes(int num)
    {
        ES2.Save(num, Key_ReturnTimes);
    }

    public int LoadReturnTimes()
    {
        if (ES2.Exists(Key_ReturnTimes))
        {
            return ES2.Load<int>(Key_ReturnTimes);
        }
        else
        {
            return 0;
        }
    }

    public void SaveReturnTimes_Sleep(int num)
    {
        ES2.Save(num, Key_ReturnTimes_Sleep);
    }

    public int LoadReturnTimes_Sleep()
    {
        if (ES2.Exists(Key_ReturnTimes_Sleep))
        {
            return ES2.Load<int>(Key_ReturnTimes_Sleep);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Stores the angry progress only while the animal is in FarAway_Angry and stores 0 in every
    /// other state. A later load is therefore non-zero only if the game was saved during that
    /// state.
    /// </summary>
    public void SaveFarawayAngryDuration()
    {
        if (SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry)
        {
            float time = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.farawayAngry_Progress;
            ES2.Save(time, Key_FarawayAngryDuration);
            Debug.LogWarning("farawayAngry_Progress=" + time);
        }
        else
        {
            ES2.Save(0f, Key_FarawayAngryDuration);
        }
    }

    public float LoadFarawayAngryDuration()
    {
        if (ES2.Exists(Key_FarawayAngryDuration))
        {
            return ES2.Load<float>(Key_FarawayAngryDuration);
        }
        else
        {
            return 0f;
        }
    }

    /// <summary>
    /// The load method returns 0, the first page, when no page has been saved.
    /// </summary>
    public void SaveCollecPage(int num)
    {
        ES2.Save(num, Key_LastCollecPageNum);
    }

    public int LoadCollecPageAtClosed()
    {
        if (ES2.Exists(Key_LastCollecPageNum))
        {
            return ES2.Load<int>(Key_LastCollecPageNum);
        }
        else
        {
            return 0;
        }
    }

    public void SaveBackeAnimation(bool bl)
    {
        ES2.Save(bl, Key_BackAnimation);
    }
    /// <summary>
    /// Unlike most flags here, this defaults to true when no value has been saved.
    /// </summary>
    public bool LoadBackAnimation()
    {
        if (ES2.Exists(Key_BackAnimation))
        {
            return ES2.Load<bool>(Key_BackAnimation);
        }
        else
        {
            return true;
        }
    }

    public void SaveClearStarNum(int num)
    {
        ES2.Save(num, Key_ClearStarNum);
    }

    /// <summary>
    /// Returns 0 until a star count has been saved.
    /// </summary>
    public int LoadCleatStarNum()
    {
        if (ES2.Exists(Key_ClearStarNum))
        {
            return ES2.Load<int>(Key_ClearStarNum);
        }
        else
        {
            return 0;
        }
    }

    //着ぐるみ
    public void SaveCautionMark(int cautionNum)
    {
        ES2.Save(true, Key_Caution_Info_ + cautionNum);
    }

    public bool LoadCautionMark(int cautionNum)
    {
        if (ES2.Exists(Key_Caution_Info_ + cautionNum))
        {
            return ES2.Load<bool>(Key_Caution_Info_ + cautionNum);
        }
        else
            return false;
    }

    /// <summary>
    /// Records per star number that the analytics send has happened. The flag loads as false when
    /// never saved and only ever becomes true.
    /// </summary>
    public void SaveGoogleSend(int num)
    {
        ES2.Save(true, Key_Google_StarNum_ + num);
    }

    public bool LoadGoogleSend(int num)
    {
        if (ES2.Exists(Key_Google_StarNum_ + num))
        {
            return ES2.Load<bool>(Key_Google_StarNum_ + num);
        }
        else return false;
    }

    /// <summary>
    /// Reads the current count, which is 0 when missing, and saves it plus one, so the first call
    /// stores 1.
    /// </summary>
    public void SaveAngryWindowAppearTimes()
    {
        int n = LoadAngryWindowAppearTimes()+1;
        ES2.Save(n, Key_AngryWindowAppearTimes);
    }

    public int LoadAngryWindowAppearTimes()
    {
        if (ES2.Exists (Key_AngryWindowAppearTimes)) 
        {
            return ES2.Load<int> (Key_AngryWindowAppearTimes);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Applies the volume to SoundManager before storing it, so the change takes effect immediately
    /// even if the save fails.
    /// </summary>
    public void SaveChangeBGM(int volume)
    {
        SoundManager.Instance.SetVolume_BGM(volume);//fieldをseやすかしたくない
        ES2.Save(volume, Key_BGM_Volume);
    }

    /// <summary>
    /// Loading also applies the volume to SoundManager, so calling this at startup restores the
    /// saved level. When nothing is saved, defaultVol (2) is applied and returned.
    /// </summary>
    public int LoadChangeBGM()
    {
        if (ES2.Exists(Key_BGM_Volume))
        {
            int loadedVol = ES2.Load<int>(Key_BGM_Volume);
            SoundManager.Instance.SetVolume_BGM(loadedVol);

            return loadedVol;
        }
        else
        {
            SoundManager.Instance.SetVolume_BGM(defaultVol);

            return defaultVol;
        }
    }

    /// <summary>
    /// Same order as SaveChangeBGM: applies the volume to SoundManager first, then stores it.
    /// </summary>
    public void SaveChangeSE(int volume)
    {
        SoundManager.Instance.SetVolume_SE(volume);
        ES2.Save(volume, Key_SE_Volume);
    }

    /// <summary>
    /// Like LoadChangeBGM, this applies the loaded volume, or defaultVol (2) when none is saved, to
    /// SoundManager before returning it.
    /// </summary>
    public int LoadChangeSE()
    {
        if (ES2.Exists(Key_SE_Volume))
        {
            int loadedVol = ES2.Load<int>(Key_SE_Volume);
            SoundManager.Instance.SetVolume_SE(loadedVol);

            return loadedVol;
        }
        else
        {
            SoundManager.Instance.SetVolume_SE(defaultVol);

            return defaultVol;
    }
    }

    void Update()
    {

    }
}
