/*
 * The item the creature carries on its head. SSControllerScript duplicates it from its child and
 * shows it while the creature brings an item in; the sprite is the next one the item cache hands
 * out (an ad item every interAdFreqency-th time).
 */
using UnityEngine;

public class HasItemScript : MonoBehaviour
{
    public void SetActive()
    {
        gameObject.SetActive(true);
    }

    public void SetInactive()
    {
        gameObject.SetActive(false);
    }

    public void SetCurrentSprite()
    {
        GetComponent<SpriteRenderer>().sprite = SingletonMonoBehaviour<FieldSceneManager>.Instance.itemCache.GetNextDropItemSprite();
    }
}
