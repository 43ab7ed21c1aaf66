/*
 * Builds, once in Awake, fixed lists of world positions from the game camera's viewport:
 * off-screen entry points on both sides, a near on-screen grid, two far grids, item slots and
 * sleep spots. Each grid is split into left, centre and right thirds by column index, and some
 * points also go into combined lists. The Get…RandomPos and RandomSleepPos methods pick one entry
 * at random from these lists. SmallAroundPosList builds a 3×3 neighbourhood around any point on
 * demand. Callers need Awake to have run first, and FieldSceneManager's camera must already exist
 * at that point.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using GameObjectExtention;

public class FieldPositionCache : MonoBehaviour {
	
	/// <summary>
	/// Cached in Awake and used only for its gameCamera while the lists are built.
	/// </summary>
	FieldSceneManager fieldSceneMng;
	
	/// <summary>画面左側外枠</summary>
	public List<Vector3> OutOfScreenPosList_L = new List<Vector3> ();
	/// <summary>画面右側外枠</summary>
	public List<Vector3> OutOfScreenPosList_R = new List<Vector3> ();
	/// <summary>画面左右外枠統合</summary>
	public List<Vector3> OutOfScreenPosList_All = new List<Vector3> ();
	
	/// <summary>画面左側(画面内)</summary>
	public List<Vector3> InScreenPosList_L = new List<Vector3> ();
	/// <summary>画面中心(画面内)</summary>
	public List<Vector3> InScreenPosList_C = new List<Vector3> ();
	/// <summary>画面右側(画面内)</summary>
	public List<Vector3> InScreenPosList_R = new List<Vector3> ();
	/// <summary>画面内統合(近景)</summary>
	public List<Vector3> InScreenPosList_All_Near = new List<Vector3> ();
	
	/// <summary>画面左側(遠景)</summary>
	public List<Vector3> InScreenPosList_Far_L = new List<Vector3> ();
	/// <summary>画面中心(遠景)</summary>
	public List<Vector3> InScreenPosList_Far_C = new List<Vector3> ();
	/// <summary>画面右側(遠景)</summary>
	public List<Vector3> InScreenPosList_Far_R = new List<Vector3> ();
	
	
	/// <summary>画面左側(遠景・雲)</summary>
	public List<Vector3> InScreenPosList_Far_bird_L = new List<Vector3> ();
	/// <summary>画面中心(遠景・雲)</summary>
	public List<Vector3> InScreenPosList_Far_bird_C = new List<Vector3> ();
	/// <summary>画面右側(遠景・雲)</summary>
	public List<Vector3> InScreenPosList_Far_bird_R = new List<Vector3> ();
	
	
	/// <summary>画面内統合(遠景)</summary>
	public List<Vector3> InScreenPosList_All_Far = new List<Vector3> ();
	
	/// <summary>アイテム出現位置</summary>
	public List<Vector3> itemPosList = new List<Vector3> ();
	
	/// <summary>睡眠位置</summary>
	public List<Vector3> sleepPosList = new List<Vector3> ();
	
	/// <summary>
	/// SleepPosList returns this list for bird-generation animals, so it stands in for
	/// sleepPosList.
	/// </summary>
	[Header("手動入力:sleepPosListと要素数を揃えること！")]
	[SerializeField]
	public List<Vector3> sleepPosList_bird = new List<Vector3> ();
	
	/// <summary>動物たちが溶けるポジション</summary>
	public Vector3 farAwayStartPos_L;
	/// <summary>動物たちが溶けるポジション</summary>
	public Vector3 farAwayStartPos_R;

	
	/// <summary>位置の印を作成するかどうか</summary>
	public bool isPosDebug;
	/// <summary>
	/// Template used by the isPosDebug branches to place a marker at each generated point.
	/// </summary>
	public SpriteRenderer pointSp;
	
	void Awake () {
		
		fieldSceneMng = SingletonMonoBehaviour<FieldSceneManager>.Instance;
		
		//画面左側外枠
		for (int i = 0; i < 5; i++) {
			// Viewport x of -0.7 lies left of the screen, and y steps 0.6, 0.45, 0.3, 0.15, 0.0.
			// The list therefore gets five points, and OutOfScreenPosList_All holds the left
			// points before the right ones.
			Vector3 pos = fieldSceneMng.gameCamera.ViewportToWorldPoint (new Vector3 (-0.7f, 0.6f - 0.15f * i, 1f));
			if (isPosDebug) {
				GameObject obj = pointSp.gameObject.Duplicate ();
				obj.transform.position = pos;
			}
			OutOfScreenPosList_L.Add (pos);
			OutOfScreenPosList_All.Add (pos);
		}
		
		//画面右側外枠
		for (int i = 0; i < 5; i++) {
			Vector3 pos = fieldSceneMng.gameCamera.ViewportToWorldPoint (new Vector3 (1.7f, 0.6f - 0.15f * i, 1f));
			if (isPosDebug) {
				GameObject obj = pointSp.gameObject.Duplicate ();
				obj.transform.position = pos;
			}
			OutOfScreenPosList_R.Add (pos);
			OutOfScreenPosList_All.Add (pos);
		}
		
		//画面内
		int	nearVerticalNum = 7; //上下横の数
		int nearHorizontalNum = 8; //左右横の数
		// This gives 8 rows (j 0..7) by 9 columns (k 0..8), 72 points in all. x is k/8 and runs
		// from 0 to 1. y is 0.6 − 0.6·j/7 and runs from 0.6 down to 0. Each third gets 24 points.
		for (int j = 0; j < nearVerticalNum + 1; j++) {
			for (int k = 0; k < nearHorizontalNum + 1; k++) {
				Vector3 pos = fieldSceneMng.gameCamera.ViewportToWorldPoint (new Vector3 (1f / nearHorizontalNum * k, 0.6f - 0.6f / nearVerticalNum * j, 1f));
				if (k <= 2) {
					InScreenPosList_L.Add (pos);
					InScreenPosList_All_Near.Add (pos);
				} else if (k <= 5) {
					InScreenPosList_C.Add (pos);
					InScreenPosList_All_Near.Add (pos);
				} else {
					InScreenPosList_R.Add (pos);
					InScreenPosList_All_Near.Add (pos);
				}
				
			}
		}
		
		//画面内(遠景)
		int	farVerticalNum = 2; //上下横の数
		int farHorizontalNum = 8; //左右横の数
		for (int j = 0; j < farVerticalNum + 1; j++) {
			for (int k = 0; k < farHorizontalNum + 1; k++) {
				// x counts down from 0.93 in steps of 0.1075, so k ≤ 2 (x 0.93, 0.8225, 0.715) is
				// the right-hand third, unlike the near grid. y takes the values 0.78, 0.7575 and
				// 0.735, giving 27 points. Only the right third gets debug markers.
				Vector3 pos = fieldSceneMng.gameCamera.ViewportToWorldPoint (new Vector3 (0.93f - 0.86f / farHorizontalNum * k, 0.78f - (0.78f - 0.735f) / farVerticalNum * j, 1f));
				if (k <= 2) {
					if (isPosDebug) {
						GameObject obj = pointSp.gameObject.Duplicate ();
						obj.transform.position = pos;
					}
					InScreenPosList_Far_R.Add (pos);
					InScreenPosList_All_Far.Add (pos);
				} else if (k <= 5) {
					InScreenPosList_Far_C.Add (pos);
					InScreenPosList_All_Far.Add (pos);
				} else {
					InScreenPosList_Far_L.Add (pos);
					InScreenPosList_All_Far.Add (pos);
				}
				
			}
		}
		
		// 鳥/雲用遠景
		int	birdVerticalNum = 6; //上下横の数
		int birdHorizontalNum = 8; //左右横の数
		for (int j = 0; j < birdVerticalNum + 1; j++) {
			for (int k = 0; k < birdHorizontalNum + 1; k++) {
				// Like the far grid but with 7 rows, with y running from 0.89 down to 0.735 in
				// steps of about 0.0258. That makes 63 points, and none of them go into a combined
				// list.
				Vector3 pos = fieldSceneMng.gameCamera.ViewportToWorldPoint (new Vector3 (0.93f - 0.86f / birdHorizontalNum * k, 0.89f - (0.89f - 0.735f) / birdVerticalNum * j, 1f));
				if (k <= 2) {
					if (isPosDebug) {
						GameObject obj = pointSp.gameObject.Duplicate ();
						obj.transform.position = pos;
					}
					InScreenPosList_Far_bird_R.Add (pos);
				} else if (k <= 5) {
					InScreenPosList_Far_bird_C.Add (pos);
				} else {
					InScreenPosList_Far_bird_L.Add (pos);
				}
				
			}
		}
		
		//アイテム
		for (int row = 0; row < 3; row++) {
			for (int col = 0; col < 5; col++) {
				// Gives 5 columns at x = 1/6 … 5/6 and rows at y = 0.51, 0.39, 0.27, 15 slots in
				// all. The next line drops the viewport depth of −2 by setting z to 0.
				Vector3 pos = fieldSceneMng.gameCamera.ViewportToWorldPoint (new Vector3 ((col + 1) / 6f, 0.51f - row * 0.12f, -2f));
				pos = new Vector3 (pos.x, pos.y, 0);
				itemPosList.Add (pos);
			}
		}
		
		//睡眠場所
		for (int idx = 0; idx < 6; idx++) {
			// Only idx 2, 3 and 4 (x 0.4, 0.6, 0.8) are kept, so each of the two loops adds three
			// spots: first those at y 0.63, then those at y 0.1.
			Vector3 pos = fieldSceneMng.gameCamera.ViewportToWorldPoint (new Vector3 (0.2f * idx, 0.63f, 1f));
			if (idx == 2 || idx == 3 || idx == 4) {
				if (isPosDebug) {
					GameObject obj = pointSp.gameObject.Duplicate ();
					obj.transform.position = pos;
				}
				sleepPosList.Add (pos);
			}
		}
		//睡眠場所
		for (int idx = 0; idx < 6; idx++) {
			Vector3 pos = fieldSceneMng.gameCamera.ViewportToWorldPoint (new Vector3 (0.2f * idx, 0.1f, 1f));
			if (idx == 2 || idx == 3 || idx == 4) {
				if (isPosDebug) {
					GameObject obj = pointSp.gameObject.Duplicate ();
					obj.transform.position = pos;
				}
				sleepPosList.Add (pos);
			}
		}
		
	}
	
	public List<Vector3> SleepPosList () {
		// The choice is read from the current active animal on every call, so the result can
		// change between calls.
		if (SingletonMonoBehaviour<FieldSceneManager>.Instance.animalMng.currentActiveAnimal.generation == FieldSceneManager.GrowthGeneEnum.Bird) {
			return sleepPosList_bird;
		} else {
			return sleepPosList;
		}
	}
	
	public Vector3 RandomSleepPos () {
		// Random.Range with int bounds excludes the maximum, so every index is valid. On an empty
		// list it returns 0 and the indexer throws.
		return SleepPosList () [Random.Range (0, SleepPosList ().Count)];
	}
	
	public Vector3 GetScreenRandomPos () {
		return InScreenPosList_All_Near [Random.Range (0, InScreenPosList_All_Near.Count)];
	}
	
	public Vector3 GetScreenOutRandomPos () {
		return OutOfScreenPosList_All [Random.Range (0, OutOfScreenPosList_All.Count)];
	}

	public Vector3 GetScreenRandomPos_Far () {
		return InScreenPosList_All_Far [Random.Range (0, InScreenPosList_All_Far.Count)];
	}
	
	void Start () {
		// The stored index ranges over sleepPosList's six entries, which is why sleepPosList_bird
		// is kept the same length.
		if (SingletonMonoBehaviour<SuperManager>.Instance.LoadSecondInBackGround () > 60) {
			SingletonMonoBehaviour<SuperManager>.Instance.saveMng.SaveSleepPos (Random.Range (0, sleepPosList.Count));
		}
	}
	
	public List<Vector2> SmallAroundPosList (Vector3 currentPos, float distance) {
		
		List<Vector2> posList = new List<Vector2> ();
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 3; j++) {
				// i moves x left to right and j moves y top to bottom, with i in the outer loop.
				// For example, with centre (0,0) and distance 1, the order is (−1,1), (−1,0),
				// (−1,−1), (0,1) and so on. Index 4 is the centre itself, and z is dropped.
				Vector2 pos = new Vector2 (currentPos.x - distance + i * distance, currentPos.y + distance - j * distance);
				posList.Add (pos);
				if (isPosDebug) {
					GameObject obj = pointSp.gameObject.Duplicate ();
					obj.transform.position = pos;
				}
				
			}
		}
		return posList;
	}
	
	
	void Update () {
	}
	
}
