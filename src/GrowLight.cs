/*
 * The light of a birth: initSelf puts it back to its starting pose (tiny, unrotated, its rays
 * transparent) before the birth's rotate, fade and scale tweens reuse it.
 */
using UnityEngine;
using DG.Tweening;

public class GrowLight : MonoBehaviour
{
    public void initSelf()
    {
        transform.DOKill();
        transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        transform.eulerAngles = new Vector3(0f, 0f, 0f);
        foreach (SpriteRenderer sp in GetComponentsInChildren<SpriteRenderer>(true))
        {
            sp.color = new Color(1f, 1f, 1f, 0f);
        }
    }
}
