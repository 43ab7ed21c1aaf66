/*
 * Remembers which page of the collection was centred: SaveCurrentPageNum stores the index of the
 * page (a child of the UIManager_Collec's centerOnChild) that is centred when the scene closes,
 * and LoadPageOnCenter centres that page again when the scene opens.
 */
using UnityEngine;

public class PageCircleArrowCtr : MonoBehaviour
{
    public void SaveCurrentPageNum()
    {
        UICenterOnChild center = GetComponent<UIManager_Collec>().centerOnChild;
        int pageNum = 0;
        for (int i = 0; i < center.transform.childCount; i++)
        {
            if (center.transform.GetChild(i).gameObject == center.centeredObject)
            {
                pageNum = i;
            }
        }
        SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveCollecPage(pageNum);
    }

    public void LoadPageOnCenter()
    {
        UICenterOnChild center = GetComponent<UIManager_Collec>().centerOnChild;
        int pageNum = SingletonMonoBehaviour<SuperManager>.Instance.saveMng.LoadCollecPageAtClosed();
        center.CenterOn(center.transform.GetChild(pageNum));
    }
}
