using DG.Tweening;
using UnityEngine;


public class CautionMarkScript : MonoBehaviour
{

	public int cautionNumber;
	// Use this for initialization
	void Start ()
	{
		
	}

	public void StartPingPong()
	{
		transform.localScale = new Vector2 (1,1);
		transform.DOScale(new Vector2(1.2f, 1.2f), 0.3f).SetLoops(-1, LoopType.Yoyo);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
