/*
 * The present corner of the collection's detail window: the friendship gauge for an animal whose
 * present is still closed, or the mini sprite of its present (named by the animal number) once it
 * was opened.
 */
using System.Collections.Generic;
using UnityEngine;

public class PresentMng_Collec : MonoBehaviour
{
    public FriendlyCircle_Field friendlycircle;
    public List<UISprite> presentMiniSpriteList = new List<UISprite>();

    public void ActiveMiniSprite(string animalNum, bool openPresent)
    {
        foreach (UISprite sp in presentMiniSpriteList)
        {
            sp.gameObject.SetActive(openPresent && sp.name.Substring(0, 3) == animalNum);
        }
    }

    public void InactivePresent()
    {
        foreach (UISprite sp in presentMiniSpriteList)
        {
            sp.gameObject.SetActive(false);
        }
    }
}
