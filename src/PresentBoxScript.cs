/*
 * The present box the creature brings in the present event. It waits for the player's tap once the
 * creature stands in the centre; opening it shows the creature's present and goes on to the
 * present talk (Q_Manager.GotPresentText); PresentItemSpFadeOut then clears box and present away.
 */
using UnityEngine;
using DG.Tweening;

public class PresentBoxScript : MonoBehaviour
{
    public bool canOpen;

    public void StartWaitTouch()
    {
        canOpen = true;
    }

    public void OpenBox()
    {
        canOpen = false;
        FieldSceneManager fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
        SoundManager.Instance.PlaySE(fieldMng.clips.presentShine);

        GetComponent<SpriteRenderer>().DOFade(0f, 0.3f);
        fieldMng.animalMng.currentActiveAnimal.presentUiSp.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);

        fieldMng.qMng.GotPresentText();
    }

    public void PresentItemSpFadeOut()
    {
        SSControllerScript animal = SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal;
        animal.presentUiSp.transform.DOScale(new Vector3(0f, 0f, 1f), 0.5f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
