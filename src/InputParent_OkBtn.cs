/*
 * OK-button group that relies only on the base class behaviour.
 */
using UnityEngine;

public class InputParent_OkBtn : InputObjParent
{
    void Start ()
    {
		
    }

    void Update ()
    {
    }
}
