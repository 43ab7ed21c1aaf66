/*
 * The hearts shown over the creature when the player lets it stay as it is instead of growing:
 * they pop up with their particles and the love sound, stay a while and fade away.
 */
using UnityEngine;
using DG.Tweening;

public class HeartScript : MonoBehaviour
{
    public void AppearHeartPtc()
    {
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        SpriteRenderer heart = GetComponent<SpriteRenderer>();

        transform.position = fieldMng.animalMng.currentActiveAnimal.growingPos;
        heart.color = new Color(1f, 1f, 1f, 1f);
        gameObject.SetActive(true);
        foreach (ParticleSystem ptc in GetComponentsInChildren<ParticleSystem>())
        {
            ptc.Play();
        }
        SoundManager.Instance.PlaySE(fieldMng.clips.love);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(3f)
            .Append(heart.DOFade(0f, 1f))
            .AppendCallback(() =>
            {
                gameObject.SetActive(false);
            });
    }
}
