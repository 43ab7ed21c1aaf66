/*
 * Drives the evolution-energy bar. Its fill shows progress through the current growth stage as
 * computed by FieldSceneManager, and a particle marker and percentage label follow the fill every
 * frame. Fill tweens to the true ratio, while Fill_Dummy adds one item step per call from where
 * its run began. Both use the "fillvalue" tween id, so a new tween replaces the running one.
 * Emptying and forced fills write stage points back through the scene manager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FilbarScript : MonoBehaviour
{
    public UISprite frontSprite;
    /// <summary>
    /// -1 means no dummy run is in progress. Fill_Dummy records the starting fill on its first
    /// call, and Fill and EmptyBar reset it.
    /// </summary>
    public float startFillAmount = -1f;
    public float spriteWidth;
    public GameObject ptcParentObj;
    Vector3 ptcParetObjStartPos;
    public ParticleSystem fillBarPtc;
    public UISprite backSprite;
    public float fillSpeedParSecond;//1秒何増えるか。
    FieldSceneManager fieldSceneMng;
    [HideInInspector]
    public UILabel percentLbl;
    public Color maxFriendColor;
    public UILabel percentLbl_jp, percentLbl_en;
    public BarEmptyPtcParent barPtcParent;

    private float totalFillAmount;
    private float filledAmount;
    private bool filling;
    private float needPoint;
    private int stockPoint;
    private bool doneGrowth;
    public bool forceFill, forceZero;
    Vector3 startLocalPos;
    public float xPos;
    float totalAmount;
    /// <summary>
    /// Sum of dummy steps added since the current run began.
    /// </summary>
    private float willFillAmount;
    private bool isUpdateBar;

    void Start()
    {
        // After the opening the bar starts at the current ratio; before it, the bar stays hidden.
        // Only the label for the chosen language is kept.
        fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        frontSprite.fillAmount = 0f;
        ptcParetObjStartPos = new Vector2(ptcParentObj.transform.position.x, transform.localPosition.y);

        if (SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadDoneOpening())
        {
            ActiveFillBar(false);
        }
        else
        {
            gameObject.SetActive(false);
        }

        startLocalPos = transform.localPosition;
        //フォントを指定。
        var lang = SingletonMonoBehaviour<SuperManager>.Instance.languageEnum;
        if (lang == SuperManager.Language.Japanese)
        {
            percentLbl = percentLbl_jp;
            percentLbl_en.gameObject.SetActive(false);
        }
        else
        {
            percentLbl = percentLbl_en;
            percentLbl_jp.gameObject.SetActive(false);
            percentLbl.spacingX = 0;
        }
    }

    public void ActiveFillBar(bool withTween)
    {
        fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;

        // Without a tween the fill jumps to the current ratio. With a tween it starts from 0 and
        // Fill animates it up.
        if (!withTween)
        {
            frontSprite.fillAmount = 1;
            Debug.Log("ActiveFillBar+" + (float)fieldSceneMng.currentGeneItemPoints + (float)fieldSceneMng.CurrentGeneNeedPointAll());
            frontSprite.fillAmount = (float)fieldSceneMng.currentGeneItemPoints / (float)fieldSceneMng.CurrentGeneNeedPointAll();
            gameObject.SetActive(true);
        }
        else
        {
            frontSprite.fillAmount = 0f;
            gameObject.SetActive(true);
            Fill();
        }
    }

    public void SetFillberLblColor()
    {
        percentLbl.color = maxFriendColor;
    }

    /// <summary>
    /// 友好度を空にする。
    /// </summary>
    public void EmptyBar(bool isBorn = true)
    {
        // Only the birth version plays the empty sound. Both versions tween the fill from 1 to 0
        // over one second and reset the dummy run.
        if (isBorn)
        {
            barPtcParent.PlayPtc(isBorn);
            fieldSceneMng.soundMng.PlaySE(fieldSceneMng.clips.barEmpty);
            DOVirtual.Float(1, 0f, 1f, value =>
            {
                frontSprite.fillAmount = value;
            });
        }
        else
        {
            barPtcParent.PlayPtc(isBorn);
            DOVirtual.Float(1, 0f, 1f, value =>
            {
                frontSprite.fillAmount = value;
            });
        }

        willFillAmount = 0;
        startFillAmount = -1;
    }

    public void Bounce(bool isStart)
    {
        // Starting loops the scale up and down by 3% every 0.3 s. Stopping completes the tween and
        // restores unit scale.
        if (isStart)
        {
            transform.DOScale(transform.localScale * 1.03f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            transform.DOKill(true);
            transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void SetPercentLbl()
    {
        // Rebuilt every frame from Update, so the label always matches the current fill.
        SuperManager superMng = SingletonMonoBehaviour<SuperManager>.Instance;
        string _name = superMng.saveMng.LoadAnimalName();
        percentLbl.text = superMng.languageEnum == SuperManager.Language.Japanese ? _name + "の進化エネルギー " + UntillNextGrowth() + "％" : _name + "'s evolve energy " + UntillNextGrowth() + "%";
    }

    /// <summary>
    /// FADE時に進化するならば１になる。そうでない場合は１になる性質を持つ。
    /// </summary>
    /// <returns>The to next growth.</returns>
    int UntillNextGrowth()
    {
        // The percentage is truncated, but any fill between 0 and 1% shows as 1. For example,
        // 0.004 shows 1 and 0.999 shows 99.
        int percent = (int)(frontSprite.fillAmount * 100f);
        if (frontSprite.fillAmount * 100 < 1 && frontSprite.fillAmount * 100 > 0)
        {
            percent = 1;
        }
        return percent;
    }

    /// <summary>
    /// Fills. 必然的な増加。
    /// </summary>
    public void Fill()
    {
        // Tweens over 0.3 s from the displayed fill to the real ratio, then ends the dummy run.
        PlayFillBarPtc();
        DOTween.Kill("fillvalue", false);
        float currentGeneItemPoints = (float)fieldSceneMng.currentGeneItemPoints;
        float CurrentGeneNeedAll = (float)fieldSceneMng.CurrentGeneNeedPointAll();
        DOVirtual.Float(frontSprite.fillAmount, currentGeneItemPoints / CurrentGeneNeedAll, 0.3f, TweenFillBar).SetId("fillvalue");
        startFillAmount = -1;
        willFillAmount = 0;
    }

    /// <summary>
    /// Fills. 必然的な増加。
    /// </summary>
    public void Fill_Dummy()
    {
        // Each call adds one step of 1/stage width, whatever the number of points gained. A stage
        // width of 20 gives steps of 0.05, so three calls from 0.4 target 0.55.
        PlayFillBarPtc();
        if (startFillAmount == -1)
        {
            startFillAmount = frontSprite.fillAmount;
        }
        DOTween.Kill("fillvalue", false);

        float CurrentGeneNeedAll = (float)fieldSceneMng.CurrentGeneNeedPointAll();
        float ONE_STEP = 1f / CurrentGeneNeedAll;
        willFillAmount = willFillAmount + ONE_STEP;
        DOVirtual.Float(frontSprite.fillAmount, startFillAmount + willFillAmount, 0.3f, TweenFillBar_dummy).SetId("fillvalue");
    }

    void TweenFillBar_dummy(float value)
    {
        frontSprite.fillAmount = value;
    }

    void PlayFillBarPtc()
    {
        // Each call spawns a fresh particle under the marker and destroys it after its start
        // lifetime.
        var ptc = Instantiate(fillBarPtc) as ParticleSystem;
        ptc.transform.parent = ptcParentObj.transform;
        ptc.transform.localPosition = Vector3.zero;
        ptc.Play();
        GameObject.Destroy(ptc.gameObject, ptc.startLifetime);
    }

    void TweenFillBar(float value)
    {
        frontSprite.fillAmount = value;
    }

    /// <summary>
    /// Empties the bar with the birth effects, then resets the points to the start of the stage.
    /// </summary>
    public void TweenZeroBar_Born()
    { 
        EmptyBar();
        fieldSceneMng.ResetCurrentGenePoint();
    }
    /// <summary>
    /// Same as above without the birth sound.
    /// </summary>
    public void TweenZeroBar_NonBorn()
    {
        EmptyBar(false);
        fieldSceneMng.ResetCurrentGenePoint();
    }

    /// <summary>
    /// The fill is set to 1 first, so Fill tweens from full down to the real ratio.
    /// </summary>
    public void ForceFill()
    {
        Debug.Log("ForceFill");
        frontSprite.fillAmount = 1;
        Fill();
    }

    public void ForceFill_Present()
    {
        // Makes the points exactly full; Update then animates the bar upward.
        Debug.Log("ForceFill");
        forceFill = true;
        fieldSceneMng.ForceFullFillCurrentGenePoint();

    }

    // Update is called once per frame
    void Update()
    {
        // A forced fill rises by fillSpeedParSecond per second, and the true ratio is applied on
        // arrival. At a speed of 0.5, a fill of 0.4 takes 1.2 s. A forced empty resets the stage
        // points when it reaches zero.
        if (forceFill)
        {
            if (frontSprite.fillAmount < 1)
            {
                frontSprite.fillAmount = frontSprite.fillAmount + (fillSpeedParSecond * Time.deltaTime);
                if (frontSprite.fillAmount >= 1)
                {
                    filledAmount = 1;
                    forceFill = false;
                    Fill();
                }
            }
            else
            {
                forceFill = false;
            }
        }

        if (forceZero)
        {
            frontSprite.fillAmount = frontSprite.fillAmount - (fillSpeedParSecond * Time.deltaTime);
            if (frontSprite.fillAmount <= 0)
            {
                filledAmount = 0;
                forceZero = false;
                fieldSceneMng.ResetCurrentGenePoint();
            }
        }
        // The marker's x is its start x plus sprite width times fill, which keeps it at the bar's
        // end.
        ptcParentObj.transform.position = new Vector3(ptcParetObjStartPos.x + (spriteWidth * frontSprite.fillAmount), ptcParetObjStartPos.y, 0);
        SetPercentLbl();
    }
}
