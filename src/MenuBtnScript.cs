/*
 * Drives a menu button that slides in and out horizontally, pops in with a shake and then pulses,
 * keeping its UIButton enabled state in step. Start disables the button. SlideIn enables it only
 * when its move ends. SlideOut disables it at once and kills any pending slide-in.
 */
using UnityEngine;
using DG.Tweening;

public class MenuBtnScript : MonoBehaviour
{
  private Vector3 startLocalPos;
  public float slideInXpos; // 元の位置から、左に幾ら座標値移動するか
  public float slideOutXpos;
  
  public bool isAppear;

  // Use this for initialization
	void Start ()
    {
      GetComponent<UIWidget>().ResetAnchors ();
      GetComponent<UIButton>().isEnabled = false;
	}
  
  protected void SlideIn()
  {
    startLocalPos = transform.localPosition;
    
    var seq = DOTween.Sequence().SetId("SlideIn");
    Debug.Log (slideInXpos);
    // Moves to the absolute local x slideInXpos after 0.18s, keeping y.
    seq.AppendInterval(0.18f) // 他のボタンの邪魔にならないように 少しそこらで待機
       .Append(transform.DOLocalMove(new Vector2(slideInXpos, startLocalPos.y), 0.2f))
       .AppendCallback(
          () => {
              EnabelFlagSet(true);
              isAppear = true;
          }
       );
  }

  protected void SlideOut()
  {
  
    // Killing by this id stops every tween tagged SlideIn, including other buttons' tweens.
    DOTween.Kill("SlideIn");
    
    var seq = DOTween.Sequence();
    
    EnabelFlagSet(false);

    startLocalPos = transform.localPosition;

    // Unlike SlideIn, this move is relative: x shifts left by slideOutXpos from the current
    // position.
    seq.Append(transform.DOLocalMove(new Vector2(startLocalPos.x - slideOutXpos, startLocalPos.y), 0.2f))
       .AppendCallback(
          () => {
            GetComponent<UIButton>().isEnabled = false;
            isAppear = false;
          }
       );
  }
  
  // 万一アクティブになっていなかった時
  public void PopUpAppear_FinishOpening()
  {
    GetComponent<UIButton>().isEnabled = true;
    
    var seq = DOTween.Sequence().SetId("PopIn");
    
    // Scales to 1 in 0.1s and shakes for 0.6s, then hands over to the pulse loop.
    seq.AppendInterval(0.05f) // 他のボタンの邪魔にならないように 少しそこらで待機
       .Append(transform.DOScale(new Vector2(1, 1), 0.1f))
       .Append(transform.DOShakeScale(0.6f, 0.9f, 12, 25))
        .AppendCallback (() => {
                Debug.Log("If Dotween Callback Error Here");
                StartMenuBtnYoYo(); // yoyoで推奨
                
                //ここでYoyo起動
        });
  }
  
  public void StartMenuBtnYoYo()
  {

        
    // Leftover transform tweens are killed first; the pulse then runs from 1 to 1.15 every 0.25s
    // until it is killed.
    DOTween.Kill(transform);
    
    this.transform.localScale = new Vector2(1, 1);
    
    var seq = transform.DOScale(new Vector2(1.15f, 1.15f), 0.25f)              
        .SetLoops(-1, LoopType.Yoyo);
    
  }
  
  public void EnabelFlagSet (bool isEnable) {
    UIButton myBtn = GetComponent<UIButton>();

    if (isEnable == true) {     
      myBtn.isEnabled = true;
    }
    else {
      myBtn.isEnabled = false;
    }

    
    // もし最初にまだドアが空いて無かった時は、下がはみ出すようにしておく
    if (SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadDoneOpening() == false) {
      this.transform.localScale = new Vector2(0, 0); 
    }

  }
  
  public virtual void ActiveBtn (bool isActive) {
    if (isActive == false) {
      EnabelFlagSet(false);
    }
    else {
      EnabelFlagSet(true);
    }
  
  }
  
	// Update is called once per frame
	void Update ()
    {
	
	}
}
