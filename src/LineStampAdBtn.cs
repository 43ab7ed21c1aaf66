using UnityEngine;

public class LineStampAdBtn : MonoBehaviour
{
  public string stampUrl;
  // Use this for initialization
  void Start ()
  {
	
  }
  
  public void PushBtn()
  {
    if (SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj != null) {
        SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("User", "OpenUrl", "LineStampSite", 1);
    }
    Application.OpenURL(stampUrl);
  }
	
	// Update is called once per frame
	void Update ()
  {
	
	}
}
