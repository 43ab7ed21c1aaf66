/*
 * Bounces a row of logo sprites one after another in an endless cycle, and fades them in or out.
 * Start builds the cycle and pauses it at once. StartLogoAnim resumes it with a 2s fade-in.
 * StopLogoAnim fades out over 1s and pauses the tweens when that fade ends.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class LogoAnimScript : MonoBehaviour
{
  public float interval;
  
  public List<UISprite> logoCList = new List<UISprite>();
  private bool isActive = true;
  
  // Use this for initialization
  void Start ()
  {
    StartAnim();
    PauseAnim();
  }
  
  public void StartLogoAnim()
  {
    ResumeAnim();
    
    FadeIn(2.0f);
  }
  
  public void StopLogoAnim()
  {
    FadeOut(1.0f);
    
    var seq = DOTween.Sequence();
    seq.AppendInterval(1.0f)
      .AppendCallback ( 
        () => {
          PauseAnim();        
      });
  }

  

	private void StartAnim()
  {
    float jump = 0.6f;
  
    for (int i=0 ; i<logoCList.Count ; i++)
    {
      Vector3 pos = logoCList[i].transform.localPosition;
  
      var seq = DOTween.Sequence();

      if (i != logoCList.Count - 1)
      {
        // Each sprite starts its 1.2s jump after i*interval*1.5; with an interval of 0.2, the
        // third sprite (i=2) waits 0.6s.
        seq.AppendInterval(i * interval * 1.5f) //次のジャンプまでのスペース
          .Append(logoCList[i].transform.DOLocalJump(pos, pos.y + 50, 1, jump * 2));  
      }
      if (i == logoCList.Count - 1)
      {
        seq.AppendInterval(i * interval * 1.5f) //次のジャンプまでのスペース     
          .Append(logoCList[i].transform.DOLocalJump(pos, pos.y + 55, 1, jump * 2));
        // Once the last sprite lands, a further 1s passes before StartAnim builds the next cycle
        // from the sprites' current positions.
        seq.AppendInterval(1.0f) //次のジャンプまでのスペース     
          .AppendCallback(
            () => {
              StartAnim();
            }
          );
      }
    }    
  }


    private void PauseAnim()
    {
      foreach (UISprite logoObj in logoCList) {
        logoObj.transform.DOPause();
      }
    }

    private void ResumeAnim()
    {
      foreach (UISprite logoObj in logoCList) {
        logoObj.transform.DOPlay();
      }    
    }

  
  

  public void FadeOut(float duration)
  {
    foreach (UISprite logoObj in logoCList) {
      TweenAlpha.Begin(logoObj.gameObject, duration, 0);
    }
    
    isActive = false;
  }
  
  public void FadeIn(float duration)
  {
    foreach (UISprite logoObj in logoCList) {
      TweenAlpha.Begin(logoObj.gameObject, duration, 1);
    }
    
    isActive = true;
  }
  
	// Update is called once per frame
	void Update ()
  {
	}
}
