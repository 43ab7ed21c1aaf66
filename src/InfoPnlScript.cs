/*
 * Controls an information panel that stays hidden until the player has cleared at least once, then
 * opens with a fading backdrop and a frame that widens from zero. Start chooses the Japanese or
 * English labels and text row. OpenCreditFrame and CloseCreditFrame then use that choice. Closing
 * the panel for the first time hides the new-content mark and saves that it was read.
 */
using UnityEngine;

public class InfoPnlScript : MonoBehaviour {
    public UISprite backSprite, frameSprite;
    /// <summary>
    /// Points at either the _jp or the _en label, chosen in Start. OpenCreditFrame writes through
    /// it, so Start must have run past its early return before any open.
    /// </summary>
    private UILabel titeleLbl;
    private UILabel textLbl;
    public UILabel titeleLbl_jp, textLbl_jp;
    public UILabel titeleLbl_en, textLbl_en;
    public BasicTextObj basicTextObj;
    public UIButton infoOpenBtn;
    public CautionMarkScript cautionMark;
    BasicTextObj.Param basicTextList;
    string animalName;

    void Awake () {
    }

    void Start () {
        var saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;

        // With no clears, the panel and its open button are both hidden, and the labels are never
        // chosen.
        if (saveMng.LoadClearTimes () <= 0) {
            infoOpenBtn.gameObject.SetActive (false);
            gameObject.SetActive (false);
            return;
        }

        // Start keeps running after this hides the object, so the language setup below still
        // happens.
        InactiveFame ();

        // A saved mark means the text was already read, so the mark is hidden; otherwise it keeps
        // pulsing.
        if (saveMng.LoadCautionMark (cautionMark.cautionNumber)) {
            cautionMark.gameObject.SetActive (false);
        } else {           
            cautionMark.StartPingPong ();
        }

        Debug.LogWarning ("saveMng.LoadBackAnimation ()=" + saveMng.LoadBackAnimation ());

        // Row 0 of the first sheet holds Japanese text and row 1 holds English; the unused pair of
        // labels is switched off.
        if (SingletonMonoBehaviour<SuperManager>.Instance.languageEnum == SuperManager.Language.Japanese) {
            basicTextList = basicTextObj.sheets [0].list [0];
            titeleLbl = titeleLbl_jp;
            textLbl = textLbl_jp;
            titeleLbl_en.gameObject.SetActive (false);
            textLbl_en.gameObject.SetActive (false);
        } else {
            basicTextList = basicTextObj.sheets [0].list [1];
            titeleLbl = titeleLbl_en;
            textLbl = textLbl_en;
            titeleLbl_jp.gameObject.SetActive (false);
            textLbl_jp.gameObject.SetActive (false);
        }
    }

    public void OpenCreditFrame () {
        gameObject.SetActive (true);
        // Other scene buttons stay off while the panel is open and come back only when the close
        // tween finishes.
        SingletonMonoBehaviour<ColleSceneManager>.Instance.uiMng_clc.InactiveBtns ();
        titeleLbl.text = basicTextList.T56;
        textLbl.text = basicTextList.T57;
        TweenAlpha.Begin (backSprite.gameObject, 0.2f, 0.6f);
        var tween = TweenScale.Begin (frameSprite.gameObject, 0.3f, new Vector3 (1f, 1f, 1f));
        // Set rather than Add, so only this callback fires when the reused tween ends; frame
        // buttons become clickable only after the frame is fully widened.
        EventDelegate.Set (tween.onFinished, delegate() {
            foreach (var item in frameSprite.GetComponentsInChildren<UIButton> ()) {
                item.isEnabled = true;
            }
        });

        // Sent only while the mark is still visible, which means only for opens before the first
        // close.
        if(SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj != null && cautionMark.gameObject.activeSelf){
            SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent ("User", "Info_friendly", "Open", 1);
        }
    }

    public void CloseCreditFrame () {
        // Buttons are disabled at once so nothing can be pressed during the shrink.
        foreach (var item in frameSprite.GetComponentsInChildren<UIButton>()) {
            item.isEnabled = false;
        }
        TweenAlpha.Begin (backSprite.gameObject, 0.2f, 0f);
        var tween = TweenScale.Begin (frameSprite.gameObject, 0.3f, new Vector3 (0f, 1f, 1f));
        // After the shrink, InactiveFame resets alpha and scale so the next open starts from the
        // same state.
        EventDelegate.Set (tween.onFinished, delegate() {         
            SingletonMonoBehaviour<ColleSceneManager>.Instance.uiMng_clc.ActiveBtns ();
            InactiveFame ();
        });

        // Saving by cautionNumber means Start hides the mark on later loads.
        if (cautionMark.gameObject.activeSelf) {
            cautionMark.gameObject.SetActive (false);
            var saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;
            saveMng.SaveCautionMark (cautionMark.cautionNumber);
        }
    }  

    /// <summary>
    /// Puts the panel in its closed pose: backdrop alpha 0, frame x-scale 0, buttons disabled,
    /// object inactive.
    /// </summary>
    public void InactiveFame () {
        backSprite.color = new Color (backSprite.color.r, backSprite.color.g, backSprite.color.b, 0f);
        frameSprite.transform.localScale = new Vector3 (0f, 1f, 1f);
        foreach (var item in frameSprite.GetComponentsInChildren<UIButton>()) {
            item.isEnabled = false;
        }
        gameObject.SetActive (false);
    }

    void Update () {
	
    }
}
