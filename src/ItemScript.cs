/*
 * Runs one field item from placement to collection. On activation it picks a sprite according to
 * how it was placed, saves that sprite's name under itemNum, and starts a bobbing tween after a
 * random delay. Each frame, Update draws it in front of or behind the active animal. When
 * collected, it either awards points or flags an interstitial ad, flies or fades toward the fill
 * bar, and resets itself hidden at startPos. SetStartPos must run first, because startPos and the
 * tween id built from itemDotweenId plus myNumber come from it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using GameObjectExtention;

public class ItemScript : MonoBehaviour
{

public ItemCache itemCache;  
  
public int itemPoint = 1; 
public ItemPropetyObj propety = new ItemPropetyObj();   
  
// Debug用  
public SpriteRenderer debugsp;
  
//影　（アイテムではないので、表示に関しては別処理）
public SpriteRenderer shadow;  
/// <summary>
/// Home position captured by SetStartPos; activation, the bob tween and the post-collection reset
/// all return the item here.
/// </summary>
public Vector3 startPos;

private FieldSceneManager fieldSceneMng;
/// <summary>
/// Prefix of the tween id; appending myNumber gives each item its own id, so killing by id stops
/// only this item's delayed start and bob loop.
/// </summary>
private string itemDotweenId = "itemTweeen";

// ---------------------起動後にセットする要素-------------------
public int itemNum;
public bool isAd;
public bool isCarrying;
public bool isDoroping;
public string spriteName; // アイテムのSprite　（Itemの位置が入れ替わって、スプライトが変更された後に残す用）
public ParticleSystem pickptc;

public bool isOriginal = false; // Particleの取得効果に使うもとのやつ
private SpriteRenderer mySpriteRender;
public PutWayEnum putWay;
/// <summary>
/// Set by SetStartPos; until then it is 0, so every such item shares one tween id.
/// </summary>
private int myNumber;

private AnimalManager animalMng;
public bool isActiveFlag;
public bool isActiveFlag_Returned; // 返却されたかどうか。
/// <summary>
/// True from the start of PlayGetTween until GetTweenFhinishSetting; it blocks a second collection
/// tween and keeps the item drawn in front.
/// </summary>
public bool isGetTweening;

// 獲得ツイーンの補助要素（Moneyへと徴収される演出）
private float itemToBarDuration = 1.2f;

public enum PutWayEnum
{
  HasPut,
  AutoPut,
  CarryPut,
  DropPut
}

    private void Awake()
    {
      // Kinematic, so physics does not move the item; the reset after collection sets this again.
      GetComponent<Rigidbody2D>().isKinematic = true;
    }

    // Use this for initialization
    void Start()
    {
      // Cached for Update's sorting-order change.
      mySpriteRender = GetComponent<SpriteRenderer>();



    } // start
    // 保存時に使うようの Sprite をセットします
    public void SetSprite (Sprite spr)
    {
      this.GetComponent<SpriteRenderer>().sprite = spr;
      // Persists the new sprite's name under itemNum so DropPut and HasPut activations can restore
      // it.
      SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveItemSpriteName(this.GetComponent<SpriteRenderer>().sprite.name, itemNum);
    }

    // アイテムを生成
    public void Active_item(PutWayEnum way)
    {
      this.isActiveFlag = true;
      this.transform.position = startPos;
      this.isActiveFlag_Returned = true;
     
      isGetTweening = false;     
      
      // アイテム生成設置の仕方で変更
      if (way == PutWayEnum.AutoPut) {        
        // AutoPut always uses the first sprite of the current list and leaves isAd unchanged.
        this.GetComponent<SpriteRenderer>().sprite = itemCache.GetCurrentItemSpriteList() [0];
      }
      else if (way == PutWayEnum.CarryPut) {     
        // CarryPut copies the sprite of the item the active animal holds, and derives isAd from
        // that sprite's name.
        Sprite nextSp = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.hasItemPrefab.GetComponent<SpriteRenderer>().sprite;
        GetComponent<SpriteRenderer>().sprite = nextSp;
        SetPropetyWithSpriteName( nextSp.name );
      }
      else if (way == PutWayEnum.DropPut) {

        // Restores the saved name: if it equals the first ad sprite's name, the item becomes an
        // ad; otherwise the current list is scanned, the last sprite with that name wins, and with
        // no match the previous sprite stays.
        string sname = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadItemSpriteName(itemNum);        
        if (sname ==  itemCache.adSpriteList[0].name) {
          this.GetComponent<SpriteRenderer>().sprite = itemCache.adSpriteList[0];
          isAd = true;
        } else {
            foreach (var scp in itemCache.GetCurrentItemSpriteList())
              if (scp.name == sname)
                  this.GetComponent<SpriteRenderer>().sprite = scp;

            isAd = false;
        }
        //自動的に置くものでなかった場合は、Spriteの記憶情報から持ってくる
      }

      else if (way == PutWayEnum.HasPut) {    
      
        // Same restore as DropPut.
        string sname = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadItemSpriteName(itemNum);        
        if (sname ==  itemCache.adSpriteList[0].name) {
          this.GetComponent<SpriteRenderer>().sprite = itemCache.adSpriteList[0];
          isAd = true;
        } else {
            foreach (var scp in itemCache.GetCurrentItemSpriteList())
              if (scp.name == sname)
                  this.GetComponent<SpriteRenderer>().sprite = scp;

            isAd = false;
        }
        //自動的に置くものでなかった場合は、Spriteの記憶情報から持ってくる
      
      }
      
            
      this.gameObject.SetActive(true);
      shadow.gameObject.SetActive(true);      
      // Resets position and scale, then starts the bob after a random delay.
      this.StartYoYo();

      // 置くと同時に、保存をします
      SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveItemSpriteName(this.GetComponent<SpriteRenderer>().sprite.name, itemNum);

    } // Active_item
    
    private void SetPropetyWithSpriteName( string name ) {     

        if (name ==  itemCache.adSpriteList[0].name) {
          isAd = true;              
        } else {
          isAd = false;  
        }
     
    }

  /// <summary>
  /// Hides the item and its shadow and kills their tweens, including the id-tagged delay and bob;
  /// unlike the two variants below, it leaves isActiveFlag and the other flags as they are.
  /// </summary>
  public　void Inactive_item()
    {
      this.gameObject.SetActive(false);
      
      DOTween.Kill(this.transform, true);
 
      shadow.gameObject.SetActive(false);
      DOTween.Kill(shadow.transform);
      DOTween.Kill(itemDotweenId + myNumber);
    }

  
  /// <summary>
  /// Carry variant: the same teardown, plus clearing the active, returned and carrying flags.
  /// </summary>
  public　void Inactive_item_carryItem()
    {
      this.gameObject.SetActive(false);
      DOTween.Kill(transform, true);
      DOTween.Kill(itemDotweenId + myNumber);
      shadow.gameObject.SetActive(false);
      isActiveFlag = false;
      isActiveFlag_Returned = false;
      isCarrying = false;
    }

  /// <summary>
  /// Drop variant: the same teardown, plus clearing the active, returned and dropping flags.
  /// </summary>
  public void Inactive_item_dropItem()
    {
      this.gameObject.SetActive(false);      
      DOTween.Kill(this.transform, true);
      DOTween.Kill(itemDotweenId + myNumber);
      shadow.gameObject.SetActive(false);
      isActiveFlag = false;
      isActiveFlag_Returned = false;
      isDoroping = false;
    }

  private void StartYoYo()
    {
      transform.position = startPos;
      transform.localScale = new Vector2 (0.5f, 0.5f);
      
      List<float> tlist = new List<float>(){0, 0.3f, 0.6f, 0.9f, 1.2f};
      // Random.Range with ints excludes the upper bound, so the index is 0 to 4; index 2, for
      // example, delays the bob by 0.6s.
      float nextT = tlist[ Random.Range(0, tlist.Count) ];
      var seq = DOTween.Sequence().SetId(itemDotweenId + myNumber);
      seq.AppendInterval(nextT).AppendCallback (()=> {ItemYoyoTween();});
    }

  private　void ItemYoyoTween()
    {
      // Bobs between startPos and 15 units lower at z -1, taking 1.2s each way, forever; the
      // shared id lets the Inactive methods and PlayGetTween stop it.
      transform.DOMove(new Vector3(startPos.x, startPos.y - 15, -1), 1.2f)
        .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutQuad)
                .SetId(itemDotweenId + myNumber);
                   
    }

  /// <summary>
  /// Captures the current position as home and stores the id number. It moves the shadow under the
  /// item's parent, so the bob tween on the item does not carry the shadow with it.
  /// </summary>
  public void SetStartPos(int myNum)
    {
      startPos = transform.position;
      myNumber = myNum;
      shadow.transform.parent = transform.parent;
    }

    // Update is called once per frame
    void Update()
    {
      // Managers are fetched on the first Update and then cached.
      if (fieldSceneMng == null)
        fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
      
      if (animalMng == null)
        animalMng = fieldSceneMng.animalMng;
            
      // Y値で表示順序調節
      if (animalMng.currentActiveAnimal != null) {

          // Example: with the animal at y 120 and the item at y 100, 120 > 110 puts the item in
          // front during RegularGame with the cover hidden; collecting or dropping always puts it
          // in front.
          if ( (animalMng.currentActiveAnimal.transform.position.y > transform.position.y + 10  &&
            fieldSceneMng.currentSceneState == FieldSceneManager.SceneState.RegularGame &&
            fieldSceneMng.backEnvironmentMng.isCoverVisible == false ) 
            || isGetTweening  || isDoroping
            ) { 
            
            mySpriteRender.sortingOrder = 1; // 前 
          } else {
            mySpriteRender.sortingOrder = -2; // 後ろ
          }

      }

    } // Update


    void OnApplicationQuit()
    {
      
    }

  /// <summary>
  /// Collection entry point; clearing isActiveFlag first marks the item as taken before any tween
  /// runs.
  /// </summary>
  public void GetItemPointWithEffect() {
    isActiveFlag = false;
    
    // Stops position tweens on the transform; the id-tagged delay sequence is killed later in
    // PlayGetTween.
    if (DOTween.IsTweening(this.transform))
      DOTween.Kill(this.transform);
      
    fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
    
    //アイテムが広告の時バナーを出すフラグを立てる
    if (isAd == true) {
      //取得音
      fieldSceneMng.soundMng.PlaySE(fieldSceneMng.clips.adPaper);
      // An ad item awards no points; it sets the interstitial flag and is consumed, so isAd is
      // cleared.
      fieldSceneMng.mustAppearInterAd = true;
      isAd = false;
      PlayGetTween(true);
    } else {
      fieldSceneMng.soundMng.PlaySE(fieldSceneMng.clips.moneyGet);
    
      // Passes the fly duration along with the points.
      fieldSceneMng.GetItemPoint(itemPoint, itemToBarDuration); //マネー獲得
      PlayGetTween();
    
    }
    
  } // of GetItemPointWithEffect
  
  private void PlayGetTween(bool isAd=false) {  
    // Guard against starting the collection tween twice while one is running.
    if (isGetTweening == false) {
        this.isGetTweening = true;
        // The duplicated particle is parented to the item so it follows the flight, and it is
        // destroyed when the tween ends.
        var ptcclone = pickptc.gameObject.Duplicate();
        var startpos = transform.position;
        
        ptcclone.transform.parent = transform;
        ptcclone.transform.position = startpos;
        
        ptcclone.GetComponent<ParticleSystem>().Play();
        
        var endpos = fieldSceneMng.uiMng.fillBarScript.ptcParentObj.transform.position;
        
        //広告なら通常ツイーンを飛ばします
        if (isAd) {
          AdFadeOut();          
          shadow.gameObject.SetActive(false);
          // The ad path skips the flight; the particle clone is destroyed after its start
          // lifetime.
          GameObject.Destroy(ptcclone.gameObject, ptcclone.GetComponent<ParticleSystem>().startLifetime);
          return;
        }
        
        int prus = 100;
        int prusy = -20;
       
        // When LotOfOdd(50) returns true, both side offsets flip, so the curve bows the other way.
        if (fieldSceneMng.LotOfOdd(50)) {
          prus = -100;
          prusy = 20;
        }
        
        // Example: start (0,0) and bar (300,600) give point1 at one third of the way, (100+100,
        // 200) = (200,200), and point2 at four fifths, (240-20, 480) = (220,480).
        int point1_ratio_1 = 2;
        int point1_ratio_2 = 1;
        Vector3 point1 = new Vector3( (point1_ratio_2 * endpos.x + point1_ratio_1 * startpos.x)/(point1_ratio_1+point1_ratio_2) + prus,
                                      (point1_ratio_2 * endpos.y + point1_ratio_1 * startpos.y)/(point1_ratio_1+point1_ratio_2),
                                      2);
                                      
        int point2_ratio_1 = 1;
        int point2_ratio_2 = 4;
        Vector3 point2 = new Vector3( (point2_ratio_2 * endpos.x + point2_ratio_1 * startpos.x) / (point2_ratio_1+point2_ratio_2) + prusy,
                                      (point2_ratio_2 * endpos.y + point2_ratio_1 * startpos.y) / (point2_ratio_1+point2_ratio_2),
                                      2);
        
        // The Catmull-Rom path runs through both waypoints and ends at point2; Endpos then carries
        // the item to the bar itself.
        Vector3[] waypoints = new [] { point1, point2 };
        
        SpriteRenderer sprRd = GetComponent<SpriteRenderer>();
        
        shadow.gameObject.SetActive(false);      
        // Clears the bob and its pending start so only the flight moves the transform.
        DOTween.Kill(this.transform); // 元々の動きはKill(初期化)
        DOTween.Kill(itemDotweenId + myNumber); // yoyo動作も緑
        
        var seq1 = DOTween.Sequence();        
        // Waits 0.72s, then fades to zero alpha and shrinks to 0.25 together over 0.48s.
        seq1.AppendInterval(itemToBarDuration * 0.6f) // 少し待ってからこのツイーンを開始
            .Append( sprRd.DOFade(0, itemToBarDuration * 0.4f).SetEase(Ease.InQuad)          )
             .Join( transform.DOScale(new Vector2(0.25f, 0.25f), itemToBarDuration * 0.4f)  );



        var seq2 = DOTween.Sequence();
        // After the 0.84s path, Endpos starts its 0.36s move, and the 0.7s interval lets it finish
        // before the reset at about 1.54s.
        seq2.Append( transform.DOPath(waypoints, itemToBarDuration * 0.7f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.InQuad) )
            .AppendCallback( ()=>{
              Debug.Log("If Dotween Callback Error Here");
              Endpos(); // 特定の方向に強制移動させるツイーン
            })             
            .AppendInterval(0.7f)         
            .AppendCallback( ()=>{
              
              GetTweenFhinishSetting();
              
              GameObject.Destroy(ptcclone.gameObject);
            }); // Twwen終了後に初期位置に戻す処理を行います
            
    }
  } // PlayGetTween

    /// <summary>
    /// Reset shared by the flight and the ad fade. It kills tweens, restores the home pose and
    /// kinematic body, hides the item, restores full alpha, and clears the returned and tweening
    /// flags.
    /// </summary>
    public void GetTweenFhinishSetting() {
              DOTween.Kill(this.transform);      
              
              this.transform.position = startPos;
              this.transform.localScale = new Vector2 (0.5f, 0.5f);
              this.transform.rotation = Quaternion.identity;
              GetComponent<Rigidbody2D>().isKinematic = true;
              
              this.gameObject.SetActive(false);              
              shadow.gameObject.SetActive(false);
              
              GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
              
              this.isActiveFlag_Returned = false;
              isGetTweening = false;
    }

  /// <summary>
  /// Ad variant: grows to 1.1 over 0.3s while fading out in 0.2s, then resets.
  /// </summary>
  private void AdFadeOut() {
    

        var seqA = DOTween.Sequence();
        seqA.Append( transform.DOScale(new Vector2(1.1f, 1.1f), 0.3f))
             .Join( GetComponent<SpriteRenderer>().DOFade(0, 0.2f) )
            .AppendCallback( ()=>{
              Debug.Log("If Dotween Callback Error Here");
              GetTweenFhinishSetting();
            });

  }

  /// <summary>
  /// Reads the bar position again at call time, so the item reaches where the bar is now.
  /// </summary>
  private void Endpos()
  {
    var endpos = SingletonMonoBehaviour<FieldSceneManager>.Instance.uiMng.fillBarScript.ptcParentObj.transform.position;

    transform.DOMove(endpos, itemToBarDuration * 0.3f);
  }
    
    void FixedUpdate()
    {
      
    }
    
} //
