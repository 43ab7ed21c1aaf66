/*
 * Cancel group with no behaviour beyond the base show, hide and enable logic.
 */
using UnityEngine;
using DG.Tweening;

public class InputParent_Cancel : InputObjParent
{
    void Start ()
    {
		
    }

    void Update ()
    {
    }
}
