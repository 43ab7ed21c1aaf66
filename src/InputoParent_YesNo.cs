/*
 * Yes/No pair: Objects[0] is the yes button and Objects[1] is the no button.
 */
using UnityEngine;
using DG.Tweening;

public class InputoParent_YesNo : InputObjParent
{
    void Start ()
    {
		
    }

    public void SetTitle (string yesTitle, string noTitle)
    {
        foreach (var item in Objects) {
            item.gameObject.SetActive (true);
        }
        // SetTitle needs at least two Objects. It sets only the first two labels, though every
        // object is activated above.
        Objects [0].GetComponentInChildren <UILabel> ().text = yesTitle;
        Objects [1].GetComponentInChildren <UILabel> ().text = noTitle;
    }
		
    /// <summary>
    /// Hides both buttons without pop-down animation or disabling them.
    /// </summary>
    public void RemoveBtns ()
    {
        Objects [0].SetActive (false);
        Objects [1].SetActive (false);
    }

    public void PlayYesAction ()
    {
    }

    public void PlayNoAction ()
    {
    }

    void Update ()
    {
    }
}
