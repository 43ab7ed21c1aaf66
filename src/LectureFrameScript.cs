/*
 * Chooses the lecture text at start: row 1 of the first sheet for Japanese, row 2 for any other
 * language.
 */
using UnityEngine;
using DG.Tweening;

public class LectureFrameScript : MonoBehaviour
{
  public UIButton closeBtn;
	public UILabel		textLbl_jp;
	public UILabel		textLbl_en;
			
  public ItemTextObj textObj;
  
  string text;
	// Use this for initialization
	void Start ()
    {

		if (SingletonMonoBehaviour<SuperManager>.Instance.languageEnum == SuperManager.Language.Japanese) 
        text = textObj.sheets[0].list[1].sub_0;
		else
		   text = textObj.sheets[0].list[2].sub_0;
               
	}

	// Update is called once per frame
	void Update ()
    {
	
	}
}
