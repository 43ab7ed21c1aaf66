/*
 * The persistent hub that lives on one object with SaveManager and SoundManager and is kept across
 * scene loads. It holds the language (from the device language), the scene being played, the
 * store addresses and platform flags, the time-away thresholds, the analytics tracker, the time the
 * player left (so a relaunch or resume sees how long they were away) and the ad services: the AdMob
 * interstitial and the Unity Ads video, whose end hands on to the field's reward.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class SuperManager : SingletonMonoBehaviour<SuperManager>
{
    public enum Language { Japanese, English }
    public enum SceneNum { FieldScene, CollectionScene }

    public const string Key_BackGroundTime = "Key_BackGroundTime";

    public SaveManager saveMng;
    public AnalyticsHolder googlAnalysObj;
    public Language languageEnum;
    public SceneNum currentScene;

    [Header("ストア")]
    public bool isAndroid;
    public bool isiPhone;
    public bool isIphone4;
    public string androidURL;
    public string iOSURL;

    [Header("離れていた時間　何秒で1アイテム出るか")]
    public float itemInterval = 300f;
    [Header("離れていた時間の区切り（秒）")]
    public float shortTime = 600f;
    public float longTime = 3600f;
    public float longlongTime = 21600f;

    [Header("広告")]
    public string interstitialUnitId;
    public string unityAdsGameId;
    public bool playMovieAdFlag;

    InterstitialAd interstitial;

    void Awake()
    {
        if (this != SingletonMonoBehaviour<SuperManager>.Instance)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        languageEnum = Application.systemLanguage == SystemLanguage.Japanese ? Language.Japanese : Language.English;
    }

    /// <summary>
    /// Returns the field named "a" + number of the row, e.g. number "6_0" gives a6_0.
    /// </summary>
    public string AnimalExcelText(ItemTextObj.Param list, string number)
    {
        return (string)typeof(ItemTextObj.Param).GetField("a" + number).GetValue(list);
    }

    public void SaveTimeInBackGround()
    {
        ES2.Save(DateTime.UtcNow.Ticks, Key_BackGroundTime);
    }

    /// <summary>
    /// Seconds since SaveTimeInBackGround, 0 when it never ran.
    /// </summary>
    public float LoadSecondInBackGround()
    {
        if (!ES2.Exists(Key_BackGroundTime))
        {
            return 0f;
        }
        return (float)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - ES2.Load<long>(Key_BackGroundTime)).TotalSeconds;
    }

    public void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialUnitId);
        interstitial.LoadAd(new AdRequest());
    }

    public void ShowAdMobInterAd()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }

    public void UnityAdsInitialize()
    {
        Advertisement.Initialize(unityAdsGameId);
    }

    public bool ReadyUnityAd()
    {
        return Advertisement.IsReady();
    }

    public void ShowUnityMovieAD()
    {
        Advertisement.Show(null, new ShowOptions { resultCallback = FinishUnityMovieAD });
    }

    void FinishUnityMovieAD(ShowResult result)
    {
        playMovieAdFlag = false;
        if (result == ShowResult.Finished)
        {
            //見終わったらご褒美
            FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
            fieldMng.ChangeSceneState(FieldSceneManager.SceneState.RegularGame);
            fieldMng.animalMng.SetFinishAdMovie();
        }
    }
}
