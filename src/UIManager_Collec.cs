#define DKA1260
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

#if DKA1260

public class UIManager_Collec : MonoBehaviour
{
	/////////////////////////////////////////////////////////////////
	// Serialized properties
	/////////////////////////////////////////////////////////////////
	
	public UIScrollView scrollView;
 	public UIPanel titlePnl;
	public UIPanel menuPnl;
	public UICenterOnChild centerOnChild;
	public UIPanel ArrowPnl;

	[HideInInspector]
	public UILabel nameLbl_Detail;

	[SerializeField]
	private UILabel nameLbl_Detail_en;
	[SerializeField]
	private UILabel nameLbl_Detail_jp;


	public UIButton detailCloseBtn;

	public UILabel cautionLbl;

	public List<UISprite> StarsList;
	public UIButton allcomBtm;
	public CautionMarkScript cautionMark_allcomp;

	public bool isWindowOpen;

	private float menuDownDistance;


	public float scrollUpDistance = 1275f;
	
	/////////////////////////////////////////////////////////////////
	// Main implementation
	/////////////////////////////////////////////////////////////////
	
	void Start () 
	{
		InactiveBtns();

		detailCloseBtn.enabled = false;
		detailCloseBtn.GetComponent<BoxCollider>().enabled = false;


		Sequence s = DOTween.Sequence();

		s.AppendInterval( 0.02f ).AppendCallback( () => 
		                                         {
			// text
			GetComponent<PageCircleArrowCtr>().LoadPageOnCenter();
		})
			.AppendInterval( 0.68f ).AppendCallback( ()=>
			                                       {
			// Activate buttons
			ActiveBtns();
		});


		// Language text setting.
		if( SingletonMonoBehaviour<SuperManager>.Instance.languageEnum == SuperManager.Language.Japanese )
		{
			nameLbl_Detail = nameLbl_Detail_jp;
			nameLbl_Detail_en.gameObject.SetActive(false);
		}
		else
		{
			nameLbl_Detail = nameLbl_Detail_en;
			nameLbl_Detail_jp.gameObject.SetActive(false);
		}



		SetStar();
	}


	void Update () 
	{



	}


	/// <summary>
	/// Windowを開く
	/// </summary>
	public void OpenWindow()
	{
		InactiveBtns();

		// Position
		Vector3 scrollPos = scrollView.transform.position;
		Vector3 menuPos = menuPnl.transform.position;
		Vector3 titlePos = titlePnl.transform.position;

		// Distance
		menuDownDistance = 200f;
		float duration = 0.4f;
		
		isWindowOpen = true;

        //astaアイコン消し
        SingletonMonoBehaviour<ColleSceneManager>.Instance.mirilioIconMng.MirilioIconVisible(false);


        Sequence s = DOTween.Sequence();
		s.Append( centerOnChild.transform.DOLocalMove( new Vector3( scrollPos.x, scrollUpDistance ), duration ) ).Join( ArrowPnl.transform.DOLocalMove( new Vector3( scrollPos.x, scrollUpDistance ), duration ) )
				.Join( menuPnl.transform.DOLocalMove( new Vector3( menuPos.x, -menuDownDistance ), duration/2 ) )
				.Join( titlePnl.transform.DOLocalMove( new Vector3( titlePos.x, scrollUpDistance ), duration ) )
				.AppendCallback(()=>
				                {
			detailCloseBtn.enabled = true;
			detailCloseBtn.GetComponent<BoxCollider>().enabled = true;
		});
	}





	// Lecture

	public void SetLectureFrame_Friendly()
	{
		SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;

		if(saveMng.LoadClearTimes()>0 && !saveMng.LoadDoneLecture("Key_Lecture_Friendly"))
		{
		}
	}




	public void InactiveBtns()
	{
		// all
		foreach(CollecSprite btn in scrollView.GetComponentsInChildren<CollecSprite>())
		{
			btn.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		
		foreach(UIButton btn in menuPnl.GetComponentsInChildren<UIButton>())
		{
			btn.gameObject.GetComponent<BoxCollider>().enabled = false;
			btn.enabled = false;
		}

		scrollView.enabled = false;
	}
	
	public void ActiveBtns()
	{
		// all
		foreach(CollecSprite btn in scrollView.GetComponentsInChildren<CollecSprite>())
		{
			if( btn.isUse )
			{
				btn.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
		
		foreach(UIButton btn in menuPnl.GetComponentsInChildren<UIButton>())
		{
			btn.gameObject.GetComponent<BoxCollider>().enabled = true;
			btn.enabled = true;
		}

		scrollView.enabled = true;
	}


	/// <summary>
	/// Windowを閉じる
	/// </summary>
	public void CloseWindow()
	{
		// Position
		Vector3 scrollPos = scrollView.transform.position;
		Vector3 menuPos = menuPnl.transform.position;
		Vector3 titlePos = titlePnl.transform.position;

		// Distance
		float duration = 0.4f;


		detailCloseBtn.enabled = false;
		detailCloseBtn.GetComponent<BoxCollider>().enabled = false;


		Sequence s = DOTween.Sequence();
		s.Append( centerOnChild.transform.DOLocalMove( new Vector3( scrollPos.x, 0 ), duration ) ).Join( ArrowPnl.transform.DOLocalMove( new Vector3( scrollPos.x, 0 ), duration ) )
				.Join( titlePnl.transform.DOLocalMove( new Vector3( titlePos.x, 0 ), duration ) )
				.Append( menuPnl.transform.DOLocalMove( new Vector3( menuPos.x, 0 ), duration/2.5f ) ).AppendCallback(()=>
		 {
			// Activate buttons
			scrollView.enabled = true;
			isWindowOpen = false;
			ActiveBtns();

            //astaアイコン出す
            SingletonMonoBehaviour<ColleSceneManager>.Instance.mirilioIconMng.MirilioIconVisible(true);

		});

	}



	/// <summary>
	/// Sets the star.
	/// </summary>
	private void SetStar()
	{
		SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;

		Debug.LogWarning("ClearTimes=" + saveMng.LoadClearTimes());

		// AllCompe
		allcomBtm.gameObject.SetActive(false);
		cautionMark_allcomp.gameObject.SetActive(false);


		ColleSceneManager collcMng = SingletonMonoBehaviour<ColleSceneManager>.Instance;

		if( saveMng.LoadClearTimes() == 0 && !collcMng.debug_AllCompleteTest  )
		{
			foreach (UISprite star in StarsList)
			{
				star.gameObject.SetActive( false );
			}
		}
		else
		{
			cautionLbl.gameObject.SetActive(false);

			StarsList[0].spriteName = "Star_Gold";

			CheckGoogleSendStarNum(1);


			// Silhouette
			List<string> silhouetteTrueNumList = new List<string>();
			foreach( string number in collcMng.AllAnimalNumberList() )
			{
				if( saveMng.LoadOpenSilhouette( number ) )
				{
					silhouetteTrueNumList.Add( number );
				}
			}
			Debug.LogWarning("silhouetteTrueNumList=" + silhouetteTrueNumList.Count );
			if( collcMng.AllAnimalNumberList().Count == silhouetteTrueNumList.Count )
			{
				StarsList[1].spriteName = "Star_Gold";

				CheckGoogleSendStarNum(2);
			}

			// AnimalDetail
			List<string> presentOpenNumList = new List<string>();
			foreach( string number in collcMng.AllAnimalNumberList() )
			{
				if( saveMng.LoadAnimalDetailData( number ).isOpenPresent )
				{
					presentOpenNumList.Add( number );
				}
			}
			Debug.LogWarning("presentOpenNumList=" + presentOpenNumList.Count );
			if( collcMng.AllAnimalNumberList().Count == presentOpenNumList.Count || collcMng.debug_AllCompleteTest )
			{
                CheckGoogleSendStarNum(3);

                foreach (UISprite star in StarsList)
				{
					star.gameObject.SetActive( false );
				}
				cautionLbl.gameObject.SetActive(false);

				allcomBtm.gameObject.SetActive(true);
				// caution mark
				if( !saveMng.LoadCautionMark(1) )
				{
					cautionMark_allcomp.gameObject.SetActive(true);
					cautionMark_allcomp.StartPingPong();
				}
			}
		}
	}




	void CheckGoogleSendStarNum( int num )
	{
		SaveManager saveMng = SingletonMonoBehaviour<SuperManager>.Instance.saveMng;

		if( SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj != null 
			&& !saveMng.LoadGoogleSend( num ) )
		{
			saveMng.SaveGoogleSend( num );

			// Googleに送信
			SingletonMonoBehaviour<SuperManager>.Instance.googlAnalysObj.analytics.TrackEvent("User","ClearStarNum", "Star"+num, 1);
		}
	}


}



#endif
