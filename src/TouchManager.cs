#define DKA1260

using UnityEngine;

#if DKA1260

public class TouchManager : MonoBehaviour 
{
	private FieldSceneManager fieldMng;

	public GameObject trailRender;	// Trail Renderer
	public ParticleSystem touchPtc;		// パーティクルシステム

	public Vector2 tapPoint;

	public float tapTime;
	private bool doneChaseCall;


	public Collider2D fingerCollider;
	public bool isTouchKeepAnimal;


	
	// Use this for initialization
	void Start () 
	{
		fieldMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
		touchPtc.renderer.sortingLayerName = "Ptc";
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
		{
			tapTime += Time.deltaTime;

			if( tapTime >= 2.8f && !doneChaseCall )
			{
				doneChaseCall = true;
				fieldMng.animalMng.StartChaseFinger();
			}


			// タッチ位置を算出
			tapPoint  = Camera.main.ScreenToWorldPoint( Input.mousePosition );
			if( !fieldMng.debug_NotTouchRender )
			{
				trailRender.transform.position = tapPoint;
			}

			
			//クリックした場所にオブジェクトが在ればhitInfoに入る。
			Collider2D hitInfo = Physics2D.OverlapPoint(tapPoint);
			
			//ヒットしたオブジェクトのタグを比較
			if( hitInfo != null && hitInfo.gameObject.tag == "Item" )
			{
				fieldMng.itemCache.PickItem(hitInfo.gameObject.GetComponent<ItemScript>());
			}

			
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
            {
                if (hitInfo != null && hitInfo.gameObject.tag == "ssController" && SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState == FieldSceneManager.SceneState.RegularGame && !isTouchKeepAnimal)
                {
                    Debug.Log("Animal Touched!");

                    if (Input.GetMouseButtonDown(0))
                    {
                        fieldMng.animalMng.currentActiveAnimal.PlayReAction(true);
                        PlayAnimalTouchEffect(tapPoint);
                    }
                    else
                    {
                        if (fieldMng.animalMng.currentAnimalState != AnimalManager.AnimalState.ChaseFinger_NoItem)
                        {
                            fieldMng.animalMng.currentActiveAnimal.PlayReAction(false);
                            PlayAnimalTouchEffect(tapPoint);
                        }
                    }

                    isTouchKeepAnimal = true;
                }
            }


            if (hitInfo == null || hitInfo.gameObject.tag != "ssController")
            {
                isTouchKeepAnimal = false;
            }


            if (SingletonMonoBehaviour<FieldSceneManager>.Instance.currentSceneState == FieldSceneManager.SceneState.PresentEvent)
            {
                if (hitInfo != null && hitInfo.gameObject.tag == "Present" && hitInfo.gameObject.GetComponent<PresentBoxScript>().canOpen)
                {
                    hitInfo.gameObject.GetComponent<PresentBoxScript>().OpenBox();

                    PlayAnimalTouchEffect(tapPoint);
                }
            }
		}


		// Touch Up
		if(Input.GetMouseButtonUp(0))
		{
			tapTime = 0;
			doneChaseCall = false;
			fieldMng.animalMng.StopChaseFinger();
			isTouchKeepAnimal = false;


			if( fieldMng.mustAppearInterAd )
			{
				SingletonMonoBehaviour<SuperManager>.Instance.ShowAdMobInterAd();
				fieldMng.mustAppearInterAd = false;
			}

		}
	}





	public void PlayAnimalTouchEffect( Vector3 tapPoint )
	{
		if( !fieldMng.debug_NotTouchRender )
		{
			GameObject ptcObj = Instantiate( touchPtc.gameObject ) as GameObject;
			ptcObj.transform.position = new Vector3( tapPoint.x, tapPoint.y, -10f );
			ptcObj.transform.parent = fieldMng.animalMng.currentActiveAnimal.transform;

			// SE
			SoundManager.Instance.PlaySE(fieldMng.clips.animalTouch,0.35f);

			ptcObj.GetComponent<ParticleSystem>().Play();
			Destroy(ptcObj, ptcObj.GetComponent<ParticleSystem>().startLifetime);
		}
	}

}



#endif
