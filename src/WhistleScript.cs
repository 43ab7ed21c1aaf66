/*
 * Pops up a whistle made of sprites. Show enables it, makes every sprite opaque, scales it from
 * zero over 0.2 seconds, shakes it for 1.1 seconds and then calls Hide. Hide fades the sprites
 * out, then disables the object and resets scale and alpha for the next Show.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Gaia;
using UnityStandardAssets.ImageEffects;

public class WhistleScript : MonoBehaviour {

	public List<SpriteRenderer> sprites;

	void Start () {
		gameObject.SetActive(false);

		transform.localScale = new Vector2(0,0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Show(){
		gameObject.SetActive(true);

		foreach(SpriteRenderer spriteR in sprites){
			spriteR.DOFade(1, 0);
		}

		Sequence seq = DOTween.Sequence();
		seq.Append(transform.DOScale(new Vector2(1,1), 0.2f))
			.Append(transform.DOShakePosition(1.1f, 8.0f, 40, 5.0f, false))
			.AppendCallback(Hide);

		
	}

	public void Hide(){

		
		Sequence seq = DOTween.Sequence();
		// Only sprites[0] and sprites[1] are faded, so the list needs at least two entries.
		seq.Append(sprites[0].DOFade(0, 0.2f)).Join(sprites[1].DOFade(0, 0.2f))
			.AppendCallback(()=>{
				Debug.Log("If Dotween Callback Error Here");
				gameObject.SetActive(false);
				transform.localScale = new Vector2(0,0);

				foreach(SpriteRenderer spriteR in sprites){
					spriteR.DOFade(1,0);
				}

			
				});
				
	}
}
