/*
 * Hides the loading panel once loading is done: it waits, fades the logo and background together,
 * then deactivates the panel.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingPnlScript : MonoBehaviour
{
  public UITexture backTex;
  public LogoAnimScript logoAnimScript;

  	// Use this for initialization
	void Start ()
    {
	
	}
  
  // ロード完了後実行します
  public void FadeOutLoadind(float waitDuration, float fadeDuration)
  {
    // -1 selects the defaults, a 2.2s wait and a 0.8s fade, so the panel turns off at 3.0s.
    if (waitDuration == -1)
      waitDuration = 2.2f;
      
    if (fadeDuration == -1)
      fadeDuration = 0.8f;
    
    var seq = DOTween.Sequence();
    seq.AppendInterval(waitDuration)
    .AppendCallback(()=>{      
      logoAnimScript.FadeOut(fadeDuration);
      TweenAlpha.Begin(backTex.gameObject, fadeDuration, 0);
    });
    
    var seq2 = DOTween.Sequence();
    seq2.AppendInterval(waitDuration + fadeDuration)
      .AppendCallback (() => {
        this.gameObject.SetActive(false);
      });
    
  }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
