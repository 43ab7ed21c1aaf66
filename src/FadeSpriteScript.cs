/*
 * Fades the SpriteRenderer to transparent once, then switches the object off. FadeOut starts a
 * DOTween fade and arms a timer, which Update checks against the same duration. A call made while
 * a fade is running returns null.
 */
using UnityEngine;

using DG.Tweening;

public class FadeSpriteScript : MonoBehaviour {

	bool fadeout = false;
	float duration = 0f;
	float time = 0f;

	void Start(){
	}

	public Tweener FadeOut (float duration) {
		// フェードさせる値の初期化
			

		if (this.fadeout == false) {
			this.fadeout = true;
			this.duration = duration;
			return this.GetComponent<SpriteRenderer> ().DOFade (0.0f, duration);
		}

		return null;
	}

	void Update () {
		if (this.fadeout == true) {
			// 経過時間の加算
			time += Time.deltaTime;
			// When the time is up, the object is deactivated and the timer is reset, so FadeOut
			// can be used again.
			if (time >= duration) {
				// スプライトをオフに
				gameObject.SetActive (false);

				// 経過時間を初期化
				time = 0.0f;
				// 停止時にアニメーション時間を初期化
				duration = 0f;
				fadeout = false;
			}
		}
	}
}
