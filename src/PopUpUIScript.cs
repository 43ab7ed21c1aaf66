/*
 * Pops a dialogue button or panel in (shown, scale from 0 to 1) and out (scale to 0, then hidden).
 * AppearPopUI shows the object itself too, since the name area's parent only calls it.
 */
using UnityEngine;
using DG.Tweening;

public class PopUpUIScript : MonoBehaviour
{
    public float popDuration = 0.1f;

    public void AppearPopUI()
    {
        gameObject.SetActive(true);
        transform.DOKill();
        transform.localScale = new Vector3(0f, 0f, 1f);
        transform.DOScale(new Vector3(1f, 1f, 1f), popDuration);
    }

    public void DisappearPopUI()
    {
        transform.DOKill();
        transform.DOScale(new Vector3(0f, 0f, 1f), popDuration).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
