/*
 * Opens the store page of an app chosen by button and logs the click. GoToLinkURL matches
 * UIButton.current to an entry by object name, then opens the iOS or Android URL and tracks it
 * with the current scene. Start hides the object in the collection scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

[System.Serializable]
public class MyAppLinks
{
  public UIButton btn;
  public string iosUrl;
  public string adrUrl;
}

public class MyAppsLinkMng : MonoBehaviour
{
  public List<MyAppLinks> appsList;
  public enum AdPlace
  {
    CautionWindow,
    CollectionScene
  }
  public AdPlace adPlace;


  public void GoToLinkURL()
  {
    
    SuperManager superMng = SingletonMonoBehaviour<SuperManager>.Instance;
    // First throws when no entry's button name matches; with duplicate names, the earliest entry
    // wins.
    var first = appsList.First(aptbn => aptbn.btn.name == UIButton.current.name);

    if (SingletonMonoBehaviour<SuperManager>.Instance.isiPhone == true) {
    
      Application.OpenURL(first.iosUrl);
      
      //GoogleAnalysis
      superMng.googlAnalysObj.analytics.TrackEvent("自社広告iOS", superMng.currentScene.ToString(), first.iosUrl, 1);

    } else {
      Application.OpenURL(first.adrUrl);
      
      //GoogleAnalysis
      superMng.googlAnalysObj.analytics.TrackEvent("自社広告Adr", superMng.currentScene.ToString(), first.adrUrl, 1);
    }

  }
  
  //フィールドシーンで使います
  public void ClowseWindow()
  {
    var fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;    
    fieldMng.qMng.CloseWindow_Angry(FieldSceneManager.SceneState.RegularGame);
  }
  
  
	void Start ()
  {
    if (adPlace == AdPlace.CollectionScene) {
      gameObject.SetActive(false); // コレクションシーンではそもそも表示しない
    }
    
    
  }

  // Update is called once per frame
  void Update ()
  {
	
  }

}
