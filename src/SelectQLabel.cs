/*
 * Holds the Answer attached to an instantiated question label object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class SelectQLabel : MonoBehaviour
{//Instantiateして持つスクリプト

    public Answer thisAnswer;
    void Start()
    {

    }

    void Update()
    {

    }
}
