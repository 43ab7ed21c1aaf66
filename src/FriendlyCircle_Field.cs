/*
 * The circular friendship gauge: SetValue shows a friendliness of 0-100 as the fill of its sprite.
 * The field's UIManagr and the collection's PresentMng_Collec each hold one.
 */
using UnityEngine;

public class FriendlyCircle_Field : MonoBehaviour
{
    public UISprite circleSprite;

    public void SetValue(float friendly)
    {
        circleSprite.fillAmount = friendly / 100f;
    }
}
