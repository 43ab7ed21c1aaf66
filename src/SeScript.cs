/*
 * Plays its inspector-assigned clip at full volume through SoundManager whenever PlaySE is called.
 */
using UnityEngine;
using DG.Tweening;//Button揺れ用
public class SeScript : MonoBehaviour
{
    public AudioClip clip;

    void Start()
    {

    }

    public void PlaySE()
    {
		SoundManager.Instance.PlaySE(clip, 1f);
    }

    void Update()
    {

    }
}
