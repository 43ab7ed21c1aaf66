/*
 * Sea background that restores positions and starts six wave tops on looping yoyo jumps, but only
 * when isIphone4 is false. Otherwise nothing is reset or started. The near waves shift 100 units
 * sideways and the far ones 50, with alternating directions, so neighbouring waves move against
 * each other.
 */
using DG.Tweening;
using UnityEngine;


public class BackAnimMng_Sea : BackAnimManager
{

	public SpriteRenderer wavetop1;
	public SpriteRenderer wavetop2;
	public SpriteRenderer wavetop3;
	public SpriteRenderer wavetop1_far;
	public SpriteRenderer wavetop2_far;
	public SpriteRenderer wavetop3_far;
	public SpriteRenderer sky;
	public SpriteRenderer sunmoon;
	public SpriteRenderer cloud1;
	public SpriteRenderer cloud2;
	// Use this for initialization
	void Start ()
	{
	}

	public override void StartAnim()
	{
		if (!SingletonMonoBehaviour<SuperManager>.Instance.isIphone4) 
		{
			base.StartAnim ();

			wavetop1.transform.DOKill();
			// The jump is built from the wave's world position taken at this moment, after
			// base.StartAnim has restored the child local positions.
			Vector2 wavetop1_pos = wavetop1.transform.position;
			// DOJump's second argument is the jump power, here the current y minus 10. A wave at
			// y=200 jumps with power 190 in one jump over 2.5 s, eased InOutQuad, then yoyos back.
			wavetop1.transform.DOJump (new Vector2(wavetop1_pos.x + 100, wavetop1_pos.y), wavetop1_pos.y - 10, 1, 2.5f, false).SetEase (Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);

			wavetop2.transform.DOKill();
			Vector2 wavetop2_pos = wavetop2.transform.position;
			// This wave moves the opposite way, -100 on x, with twice wavetop1's power offset.
			wavetop2.transform.DOJump (new Vector2(wavetop2_pos.x - 100, wavetop2_pos.y), wavetop2_pos.y - 20, 1, 2.5f, false).SetEase (Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);

			wavetop3.transform.DOKill();
			Vector2 wavetop3_pos = wavetop3.transform.position;
			wavetop3.transform.DOJump (new Vector2(wavetop3_pos.x + 100, wavetop3_pos.y), wavetop3_pos.y - 30, 1, 2.5f, false).SetEase (Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);


			wavetop1_far.transform.DOKill();
			Vector2 wavefar1_pos = wavetop1_far.transform.position;
			wavetop1_far.transform.DOJump (new Vector2(wavefar1_pos.x + 50, wavefar1_pos.y), wavefar1_pos.y - 5, 1, 2.5f, false).SetEase (Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);

			wavetop2_far.transform.DOKill();
			Vector2 wavefar2_pos = wavetop2_far.transform.position;
			wavetop2_far.transform.DOJump (new Vector2(wavefar2_pos.x - 50, wavefar2_pos.y), wavefar2_pos.y - 10, 1, 2.5f, false).SetEase (Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);

			wavetop3_far.transform.DOKill();
			Vector2 wavefar3_pos = wavetop3_far.transform.position;
			wavetop3_far.transform.DOJump (new Vector2(wavefar3_pos.x + 50, wavefar3_pos.y), wavefar3_pos.y - 15, 1, 2.5f, false).SetEase (Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);

		}
	}
	// Update is called once per frame
	void Update ()
	{
		
	}
}
