using UnityEngine;
using DG.Tweening;

public class NotfyScript : MonoBehaviour
{
  void OnApplicationPause (bool pauseStatus)
  {
  }

    // Use this for initialization
	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
    }
    
  
}
