/*
 * Choice group that puts one answer on each button and shows only as many buttons as there are
 * answers.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputParent_Choice : InputObjParent
{
    public void SetTitle (List<Answer> answerList)
    {
        // Objects needs at least answerList.Count entries; a list of three answers fills
        // Objects[0] to Objects[2].
        for (int i = 0; i < answerList.Count; i++) {
            Objects [i].SetActive (true);
            Objects [i].GetComponentInChildren <SelectQLabel> ().thisAnswer = answerList [i];            
            // Replaced on both branches below, so this starting value is never shown.
            var str = "Not";

            if (SingletonMonoBehaviour<SuperManager>.Instance.languageEnum == SuperManager.Language.Japanese) {
                str = answerList [i].answer;
            } else {
                // English text is shown with no extra letter spacing; Japanese keeps the label's
                // own spacing.
                Objects [i].GetComponentInChildren<UILabel> ().spacingX = 0;
                str = answerList [i].answer_en;
            }
            Objects [i].GetComponentInChildren <UILabel> ().text = str;
        }
    }

    /// <summary>
    /// Shows only the first numOfBtns objects, so it should match the count given to SetTitle.
    /// EnableBtns still covers every child button.
    /// </summary>
    public void AppearObjs (int numOfBtns)
    {
        for (int i = 0; i < numOfBtns; i++) {
            Objects [i].SetActive (true);
            Objects [i].GetComponent<PopUpUIScript> ().AppearPopUI ();
        }
        EnableBtns (true);
    }

    void Start ()
    {
		
    }

    void Update ()
    {
    }
}
