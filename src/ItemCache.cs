/*
 * Builds one item object per field position saved in FieldSceneManager and restores the placed
 * ones from save, then places, collects and queries those items during play. Each item is found by
 * its index in itemList, which equals its itemNum and the numbers that are saved. Every placement
 * goes through ItemScript.Active_item with a PutWayEnum that says how the item arrived: restored,
 * carried, dropped or auto. ForcePutItem fills empty slots according to the close duration and the
 * animal's state, then hands over any item the animal is carrying. The item sprites and the fill
 * bar both follow the chara stored in the saved answer, and every Nth dropped item shows an ad
 * sprite instead.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using GameObjectExtention;

[System.Serializable]
public class ItemCache : MonoBehaviour
{
    /// <summary>
    /// Divisor used by GetNextDropItemSprite: a drop whose running count is a multiple of this
    /// value gets the ad sprite. A value of zero would make the % operator throw.
    /// </summary>
    public int interAdFreqency;
    public enum ItemKindEnum
    {
        Money,
        Choco,
        Heart
    }

    /// <summary>
    /// Pool that Awake fills with one entry per field position. An item's index here equals its
    /// itemNum, so saved numbers index straight into this list.
    /// </summary>
    public List<ItemScript> itemList = new List<ItemScript>();
    public Camera mainCamera;
    FieldSceneManager fieldSceneMng;
    SuperManager superMng;


    /// <summary>
    /// Template object that Awake duplicates once for each item position.
    /// </summary>
    public SpriteRenderer itemSprite;
    public SpriteRenderer itemToHave;

    public List<Sprite> moneySpriteList;
    public List<Sprite> chocoSpriteList;
    public List<Sprite> heartSpriteList;
    public List<Sprite> adSpriteList;
    /// <summary>
    /// Running count of dropped items. Start loads it from save and GetNextDropItemSprite advances
    /// it.
    /// </summary>
    public int animalPutItemNum;

    SoundManager soundMng;




    public Sprite currentItemSprite;

    ItemKindEnum itemKind;
    /// <summary>
    /// Cache that GetCurrentItemSpriteList fills on first use. It stays null until the saved chara
    /// matches one of that method's cases.
    /// </summary>
    List<Sprite> currentItemSpriteList;



    // アイテムキャッシュのためにリスト作る.アイステータスはリストの中に管理
    public List<int> fullItemNumList = new List<int>();
    //--------------------------------------------------------------
    void Awake()
        {
        superMng = SingletonMonoBehaviour<SuperManager>.Instance;
            //アイテムの生成　数は編集セットポジションで決めている

            var itempos = SingletonMonoBehaviour<FieldSceneManager>.Instance.fieldPosCache.itemPosList;

            for (int i=0; i< itempos.Count ; i++)
            {
                var itemObj = itemSprite.gameObject.Duplicate();
                var itemScript = itemObj.GetComponent<ItemScript>();
                itemScript.Inactive_item();//Awakeでアンアクティブにすると　最初の配置がうまくいく
                itemObj.transform.position = itempos[i];
                // itemNum mirrors the list index, so the restore loop below can reach the right
                // object by its saved number.
                itemScript.itemNum = i;
                itemScript.SetStartPos(i);
                itemList.Add(itemScript);


              
                    Debug.Log("ItemCache Awake!");
            }


        // Saved slots are restored only after the opening has been completed, and each one is
        // reactivated with HasPut. The pool size follows itemPosList, so a saved index at or
        // beyond its count would throw.
        if(superMng.saveMng.LoadDoneOpening())
        {
             fullItemNumList = superMng.GetComponent<SaveManager>().LoadFullItemNumList();

              foreach(int itemNum in fullItemNumList)
              {
                   itemList[itemNum].Active_item(ItemScript.PutWayEnum.HasPut);
              }
        }



    }






    /// <summary>
    /// Gives every pooled item the first sprite of the chara-based list. That list must hold at
    /// least one sprite.
    /// </summary>
    public void SetDefaultSprite()
    {


        foreach (ItemScript ito in itemList)
        {
            ito.GetComponent<SpriteRenderer>().sprite = GetCurrentItemSpriteList()[0];
            //初期スプライトはモードに合わせてリストのてっぺんを取ればいい
        }
    }


    /// <summary>
    /// An item counts as empty when its isActiveFlag is false. The two variants below test
    /// isActiveFlag_Returned instead.
    /// </summary>
    public List<ItemScript> EmptyItemList()
    {
        List<ItemScript> list =
            (from itemsp in itemList
             where !itemsp.isActiveFlag
             select itemsp).ToList();



        return list;
    }

    public List<ItemScript> EmptyItemList_Returned()
    {
        List<ItemScript> list =
            (from itemsp in itemList
             where !itemsp.isActiveFlag_Returned
             select itemsp).ToList();



        return list;
    }

    /// <summary>
    /// Also leaves out items whose isDoroping flag is still set.
    /// </summary>
    public List<ItemScript> EmptyItemList_Returned_NoDoroping()
    {
        List<ItemScript> list =
            (from itemsp in itemList
             where !itemsp.isActiveFlag_Returned && !itemsp.isDoroping
             select itemsp).ToList();



        return list;
    }

    /// <summary>
    /// The exact complement of EmptyItemList, so the two counts always add up to itemList.Count.
    /// </summary>
    public List<ItemScript> FullItemList()
    {


        List<ItemScript> list =
            (from itemsp in itemList
             where itemsp.isActiveFlag == true
             select itemsp).ToList();


        return list;
    }

    /// <summary>
    /// With an empty pool, both this method and DoneAllItemFull return true, since 0 == 0.
    /// </summary>
    public bool DoneAllItemEmpty()
    {
        return EmptyItemList().Count == itemList.Count ? true : false;
    }

    public bool DoneAllItemFull()
    {

        return FullItemList().Count == itemList.Count ? true : false;
    }

    /// <summary>
    /// Items marked isOriginal stay as they are; every other item is switched off through
    /// Inactive_item.
    /// </summary>
    public void RemoveAllItems()
    {
        
        
      
        foreach (var item in itemList)
        {


            if (!item.isOriginal)
            {
                item.Inactive_item();
            }

        }


    }


    /// <summary>
    /// Reads the chara from the saved ToAmoeba answer and picks the fill bar's front sprite name
    /// from it. Any chara other than Inteli or Trust gets the same sprite as Brave.
    /// </summary>
    public void DicideItemAndBarColor()
    {
        var ans = superMng.saveMng.LoadAnswer(Q_Manager.Q_enum.ToAmoeba);
        var chara = ans.chara;
        Debug.Log("PreciouseItem=" + ans.answer + chara);

        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;




        switch (chara)
        {
            case Q_Manager.Chara.Brave:
                SingletonMonoBehaviour<FieldSceneManager>.Instance.uiMng.fillBarScript.frontSprite.spriteName = "fillbar_front_H";

                break;

            case Q_Manager.Chara.Inteli:
                SingletonMonoBehaviour<FieldSceneManager>.Instance.uiMng.fillBarScript.frontSprite.spriteName = "fillbar_front_M";
             

                break;

            case Q_Manager.Chara.Trust:
                SingletonMonoBehaviour<FieldSceneManager>.Instance.uiMng.fillBarScript.frontSprite.spriteName = "fillbar_front_C";
           

                break;

            default:
                SingletonMonoBehaviour<FieldSceneManager>.Instance.uiMng.fillBarScript.frontSprite.spriteName = "fillbar_front_H";
           
                break;
        }

    }

    /// <summary>
    /// Maps the same saved chara to a sprite list and caches the result: Brave gets hearts, Inteli
    /// gets money and Trust gets choco. The default case assigns nothing, so the method returns
    /// null and repeats the lookup on the next call.
    /// </summary>
    public List<Sprite> GetCurrentItemSpriteList()
    {
        if (currentItemSpriteList == null)
        {
            var ans = superMng.saveMng.LoadAnswer(Q_Manager.Q_enum.ToAmoeba);
            var chara = ans.chara;
            FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;



            switch (chara)
            {
                case Q_Manager.Chara.Brave:
                    currentItemSpriteList = heartSpriteList;
                    break;

                case Q_Manager.Chara.Inteli:
                    currentItemSpriteList = moneySpriteList;

                    break;

                case Q_Manager.Chara.Trust:
                    currentItemSpriteList = chocoSpriteList;

                    break;

                default:

                    break;
            }

            return currentItemSpriteList;


        }
        else
        {
            return currentItemSpriteList;
        }

    }






    /// <summary>
    /// Runs after Awake, so fieldSceneMng is set only from this point on. PickItem depends on it,
    /// while the other methods reach FieldSceneManager through the singleton.
    /// </summary>
    void Start()
    {
        soundMng = SoundManager.Instance;
        fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        animalPutItemNum =SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadAnimalPutItemNum();





    }

    /// <summary>
    /// Acts only on an item whose GameObject is inactive. The item is placed as CarryPut and the
    /// animal's held copy is hidden, so the item moves from the animal onto the field.
    /// </summary>
    public void PutItem(ItemScript item)
    {
        if (item.gameObject.activeSelf == false)
        {





            item.Active_item(ItemScript.PutWayEnum.CarryPut);

            SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.hasItemPrefab.SetInactive();

        }
    }


    /// <summary>
    /// DropItemQuitSetting calls this after moving a falling item back to its start position.
    /// </summary>
    public void LandingItem(ItemScript item)
    {


       

        item.Active_item(ItemScript.PutWayEnum.DropPut);
    }

    public void PickItem(ItemScript item)
    {
        //TAPしたら。まだまだあまってるアイテムから排除してfillbarに快感をためて・・・大体のUIのカスタマイズ部分はfieldsceneManger

        if (fieldSceneMng.currentSceneState == FieldSceneManager.SceneState.RegularGame)
        {
            // An angry animal ignores taps while NeedPoinToNextGrowth() is 5 or less: at 3 the
            // method returns early, at 6 it carries on.
            if(fieldSceneMng.animalMng.currentActiveAnimal.isAngryStating)
            {
                if(SingletonMonoBehaviour<FieldSceneManager>.Instance.NeedPoinToNextGrowth()<=5)
                {
                    return;
                }

            }

            // Only an active item yields points, so tapping an empty slot does nothing.
            if (item.isActiveFlag)
            {
               
                item.GetItemPointWithEffect();
            }
        }
    }

    /// <summary>
    /// Does anything only while the scene is in RegularGame. The duration decides how many empty
    /// slots are filled and in what order.
    /// </summary>
    public void ForcePutItem(int num, FieldSceneManager.CloseDurationEnum duration)
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        if (fieldMng.currentSceneState == FieldSceneManager.SceneState.RegularGame)
        {
            if (duration == FieldSceneManager.CloseDurationEnum.ShortTime)
            {
                // ShortTime skips the fill completely while the animal is in any of these five
                // states. Otherwise empty slots are filled in list order, up to num of them.
                if (fieldMng.animalMng.currentAnimalState != AnimalManager.AnimalState.Sleep_NoItem
                    && fieldMng.animalMng.currentAnimalState != AnimalManager.AnimalState.Dance_NoItem
                     && fieldMng.animalMng.currentAnimalState != AnimalManager.AnimalState.FarAway
                      && fieldMng.animalMng.currentAnimalState != AnimalManager.AnimalState.FarAway_Angry
                     && fieldMng.animalMng.currentAnimalState != AnimalManager.AnimalState.Around_NoItem)
                {

                    List<ItemScript> emptyItemList = EmptyItemList();
                    if (emptyItemList.Count() != 0)
                    {
                        Debug.Log("ForcePutItem=" + num);
                        // A num at or above the empty count fills every slot. With 4 empty slots,
                        // num 6 places all 4, while num 2 places the first 2.
                        if (num >= emptyItemList.Count())
                        {
                            foreach (ItemScript eitem in emptyItemList)
                            {
                                eitem.Active_item(ItemScript.PutWayEnum.AutoPut);
                            }
                        }
                        else
                        {

                            for (int i = 0; i < num; i++)
                            {
                                emptyItemList[i].Active_item(ItemScript.PutWayEnum.AutoPut);
                            }

                        }

                        // The carried item is placed as CarryPut and then Inactive_item_carryItem
                        // is called on it. Unlike DoneCarryItemPut, this keeps the animal's
                        // nextPutItem reference.
                        if (fieldMng.animalMng.currentActiveAnimal != null && fieldMng.animalMng.currentActiveAnimal.nextPutItem != null)
                        {
                            fieldMng.animalMng.currentActiveAnimal.nextPutItem.Active_item(ItemScript.PutWayEnum.CarryPut);
                            fieldMng.animalMng.currentActiveAnimal.nextPutItem.Inactive_item_carryItem();
                        }
                    }



                }





            }
            else if (duration == FieldSceneManager.CloseDurationEnum.LongTime)
            {
                List<ItemScript> emptyItemList = EmptyItemList();
                if (emptyItemList.Count() != 0)
                {
                    Debug.LogWarning("ForcePutItem=" + num);
                    if (num >= emptyItemList.Count())
                    {

                        // A vacation animal gets only part of the slots filled. Random.Range with
                        // int bounds leaves out the upper bound, so putNum falls between 1 and
                        // count-1, or is 1 when count is 1.
                        if (IsVacationAnimal())
                        {
                            ItemScript[] buf = emptyItemList.ToArray().Shuffle();
                            int putNum = UnityEngine.Random.Range(1, emptyItemList.Count);
                            // A large draw is halved by integer division when LotOfOdd(80) returns
                            // true: 12 empty slots with putNum 9 give 4.
                            if (fieldMng.LotOfOdd(80) && putNum > 8)
                            {
                                putNum = putNum / 2;
                            }


                            for (int i = 0; i < putNum; i++)
                            {
                                Debug.LogWarning("putnum=" + putNum);
                                buf[i].Active_item(ItemScript.PutWayEnum.AutoPut);
                            }





                        }
                        else//お疲れ以外は全部の紙幣とチョコをランダムに配置
                        {


                            foreach (ItemScript eitem in emptyItemList)
                            {
                                eitem.Active_item(ItemScript.PutWayEnum.AutoPut);
                            }


                        }

                    }

                    else
                    {

                        if (IsVacationAnimal())
                        {
                            ItemScript[] buf = emptyItemList.ToArray().Shuffle();
                            int putNum = UnityEngine.Random.Range(1, emptyItemList.Count);
                            // With 10 empty slots, num 3 and a draw of 7, putNum becomes 3, so the
                            // loop never goes past num.
                            putNum = putNum <= num ? putNum : num;//最大個数を制限して、個数差大きすぎによるBUGを緩和


                            for (int i = 0; i < putNum; i++)
                            {
                                buf[i].Active_item(ItemScript.PutWayEnum.AutoPut);
                            }


                        }
                        else
                        {
                            // When the animal is not on vacation and num is below the empty count,
                            // exactly num items are placed, in the order Shuffle returns.
                            ItemScript[] buf = emptyItemList.ToArray().Shuffle();

                            for (int i = 0; i < num; i++)
                            {
                                buf[i].Active_item(ItemScript.PutWayEnum.AutoPut);
                            }
                        }






                    }


                  



                    // Runs only when there were empty slots, and hands the carried item over to
                    // the field.
                    DoneCarryItemPut();


                }

            }

            else
            {
                // Any other duration fills every empty slot, and hands over the carried item even
                // when no slot was empty.
                List<ItemScript> emptyItemList = EmptyItemList();
                foreach (ItemScript eitem in emptyItemList)
                {
                    eitem.Active_item(ItemScript.PutWayEnum.AutoPut);
                }
                DoneCarryItemPut();
            }



        }

    }


    /// <summary>
    /// Places the carried item as CarryPut and clears isCarrying. It then nulls the reference so
    /// the item cannot be placed twice, and hides the animal's held prefab.
    /// </summary>
    void DoneCarryItemPut()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        if (fieldMng.animalMng.currentActiveAnimal != null && fieldMng.animalMng.currentActiveAnimal.nextPutItem != null)
        {
            fieldMng.animalMng.currentActiveAnimal.nextPutItem.Active_item(ItemScript.PutWayEnum.CarryPut);
            fieldMng.animalMng.currentActiveAnimal.nextPutItem.isCarrying = false;
           
            fieldMng.animalMng.currentActiveAnimal.nextPutItem = null;
           
            fieldMng.animalMng.currentActiveAnimal.hasItemPrefab.SetInactive();

        }

    }

    /// <summary>
    /// Lands each item in the animal's nextDropItemList as DropPut and clears its isDoroping flag.
    /// </summary>
    void DoneDropItemsPut()
    {

        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        if (fieldMng.animalMng.currentActiveAnimal != null && fieldMng.animalMng.currentActiveAnimal.nextDropItemList!=null)
        {
            foreach (ItemScript dropitem in fieldMng.animalMng.currentActiveAnimal.nextDropItemList)
            {
                dropitem.Active_item(ItemScript.PutWayEnum.DropPut);
                dropitem.isDoroping = false;

          
            }

        }
    }

    /// <summary>
    /// True for the three states that ForcePutItem treats as vacation. All three are also among the
    /// states that block the ShortTime fill.
    /// </summary>
    bool IsVacationAnimal()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        if (fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.Sleep_NoItem
                   || fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway
                   || fieldMng.animalMng.currentAnimalState == AnimalManager.AnimalState.FarAway_Angry)
                {
            return true;
        }
        return false;

    }

    
    public Sprite GetNextDropItemSprite()
    {
        // The counter is advanced before the test. With interAdFreqency 5, the 5th, 10th and 15th
        // drops return adSpriteList[0], and every other drop gets the first sprite of the chara
        // list.
        animalPutItemNum++;

        if(animalPutItemNum % interAdFreqency == 0)
        {
            return adSpriteList[0];
        }

        return GetCurrentItemSpriteList()[0];
    }




    public void GettingItemsInactive()//ゲームステートが動いた瞬間に格納途中のアイテムがあれば反映
    {

        foreach (ItemScript itemObjScript in itemList)
        {
            // An item still tweening toward collection is switched off and given its end-of-tween
            // settings at once.
            if (itemObjScript.isGetTweening)
            {
                //格納中のトゥイーンなら
                itemObjScript.gameObject.SetActive(false);

                itemObjScript.GetTweenFhinishSetting();

              
            }

        }


    }

    public void DropItemQuitSetting()
    {
        foreach (ItemScript itemObjScript in itemList)
        {
           

            if (itemObjScript.isDoroping)
            {
                
                // The item is moved back to startPos first, so that LandingItem activates it at
                // its own slot. Only then is its falling flag cleared.
                itemObjScript.transform.position = itemObjScript.startPos;
                LandingItem(itemObjScript);
                itemObjScript.isDoroping = false;

            }




        }

    }





    void Update()
    {



    }


}
