/*
 * Base for pop-up button groups: shows or hides every object in Objects through its PopUpUIScript
 * and switches the group's buttons on or off to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputObjParent : MonoBehaviour
{
    public List<GameObject> Objects = new List<GameObject> ();

    void Start ()
    {
		
    }

    /// <summary>
    /// Each item must carry a PopUpUIScript, or GetComponent returns null and the call throws.
    /// </summary>
    public virtual void AppearObjs ()
    {
        foreach (var item in Objects) {
            item.SetActive (true);
			item.GetComponent <PopUpUIScript> ().AppearPopUI ();
        }
        EnableBtns (true);
    }

    public virtual void DisappearObj ()
    {
		foreach (var item in Objects)
		{
			item.GetComponent <PopUpUIScript> ().DisappearPopUI ();
		}
        EnableBtns (false);
    }


    public virtual void EnableBtns (bool bl)
    {
        // Passing true also reaches inactive children, so hidden buttons are switched too.
        var uiObjs = GetComponentsInChildren <UIButton> (true);
        foreach (var ui in uiObjs) {
            ui.isEnabled = bl;
        }
    }

    void Update ()
    {
    }
}
