/*
 * Runs the final scene. On start it saves caution mark 1 and, when the analytics object exists,
 * sends the open event only once, using Google send slot 4 as its sent flag. CloseScene runs once,
 * disabling the button, killing all tweens and playing the transition. LoadCollecScene loads
 * CollecScene after a 0.05s delay.
 */
using UnityEngine;
using DG.Tweening;

public class LastSceneManager : MonoBehaviour
{
  public UIButton returnBtn;
  public EMTransition toCollecSceneTransition;
  bool closeing;

  void Start()
    {
      SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;
      saveMng.SaveCautionMark(1);
      
      if (SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj != null) {
          if (saveMng.LoadGoogleSend(4) == false) {
              saveMng.SaveGoogleSend(4);
              SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("User", "ClearStarNum", "OpenLastScene!!", 1);
          }
      }
    }

    public void CloseScene()
    {
      if (closeing == false) {
        closeing = true;
        returnBtn.isEnabled = false;
        
        DOTween.KillAll(false);
        
        toCollecSceneTransition.Play();      
      }
    }
    
    public void LoadCollecScene()
    {
      var seq = DOTween.Sequence();
      seq.AppendInterval(0.05f)
          .AppendCallback(()=>{
                 Application.LoadLevel("CollecScene");
               });    
    }

    void Update()
    {
      
    }
    
} // LastSceneManager
