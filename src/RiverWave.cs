/*
 * Moves this river piece linearly toward endPos, then snaps it back to startPos, shifts draw order
 * against otherRiver and repeats forever. The loop starts at Start only if the field manager's
 * back-environment flag is true.
 */
using DG.Tweening;
using UnityEngine;

public class RiverWave : MonoBehaviour
{
    public Vector3 startPos;
    public Vector3 endPos;
    public float speed;
    public GameObject otherRiver;

    // Start is called before the first frame update
    void Start()
    {
        if (SingletonMonoBehaviour<FieldSceneManager>.Instance.backEnvironmentMng.isBackAnimationStop)
        {
            StartRiver();
        }
    }

    private void StartRiver()
    {
        Vector3 localPos = transform.localPosition;

        // Duration is distance over speed, e.g. 10 units at speed 2 takes 5 seconds. The first leg
        // starts from the current position rather than startPos. SetLink kills the tween when this
        // object is destroyed.
        DOTween.Sequence().SetLink(gameObject)
           .Append(transform.DOLocalMove(endPos, Vector3.Distance(localPos, endPos) / speed).SetEase(Ease.Linear))
           .AppendCallback(() =>
           {
               transform.localPosition = startPos;

               foreach (var item in GetComponentsInChildren<SpriteRenderer>())
               {
                   // Sends this river's sprites 100 back and otherRiver's sprites 100 forward, so
                   // their relative order flips each pass.
                   item.sortingOrder -= 100;
               }
               foreach (var item in otherRiver.GetComponentsInChildren<SpriteRenderer>())
               {
                   item.sortingOrder += 100;
               }

               // A new sequence begins from the callback after the move finishes, so the loop does
               // not grow the call stack.
               StartRiver();
           });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
