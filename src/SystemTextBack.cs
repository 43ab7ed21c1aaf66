/*
 * Shows and hides a system text panel whose base frame grows or shrinks vertically. Awake
 * collapses the panel to 0.01 x-scale and hides it with its label; Active shows both, and
 * DisAppear tweens the scale back to 0.01 before hiding them and running an optional callback. The
 * size methods tween frame_base's fillAmount and return the tween for the caller to play or chain,
 * while Update moves frame_btm every frame to follow that fill.
 */
using UnityEngine;
using DG.Tweening;

public class SystemTextBack : MonoBehaviour
{

	/////////////////////////////////////////////////////////////////
	// Property values
	/////////////////////////////////////////////////////////////////

	public bool isOpen;

	public UILabel sysTextLbl;		// The TextLabel to display contents.

	public UISprite frame_top;
	public UISprite frame_base;
	public UISprite frame_btm;


	// Private members
	private TypewriterEffect sysTypeWriter;

	/// <summary>
	/// Cached in Start. Update places frame_btm at base_yPos - 2 - base_ySize * fillAmount, so with
	/// a height of 100 and a fill of 0.68 it sits 70 units below the base.
	/// </summary>
	float base_yPos;
	float base_ySize;

	

	/////////////////////////////////////////////////////////////////
	// Main implementation
	/////////////////////////////////////////////////////////////////

	
	// Awake.
	void Awake()
	{
		// Reset scale
		this.transform.localScale = new Vector3(0.01f, 1, 1);
		this.gameObject.SetActive(false);
		sysTextLbl.gameObject.SetActive(false);

		isOpen = false;
		
		// Get TypeWriter from Panel.
		sysTypeWriter = sysTextLbl.GetComponent<TypewriterEffect>();
		sysTypeWriter.enabled = false;

	}


	void Start ()
	{
		base_yPos = frame_base.transform.localPosition.y;
		base_ySize = frame_base.GetComponent<UIWidget>().localSize.y;
		Debug.Log("base_ySize" + base_ySize);
	}



	public void Active()
	{
		this.gameObject.SetActive(true);
		sysTextLbl.gameObject.SetActive(true);
	}


	// Disappear
	public void DisAppear(float duration = 0.6f, System.Action callback = null)
	{
		// Flag off
		isOpen = false;

		// Sequence
		Sequence s = DOTween.Sequence();
		// Shrinking to the same 0.01 scale that Awake sets leaves the panel in its starting state.
		s.Append(this.transform.DOScale(new Vector3(0.01f, 1f, 1f), duration)).AppendCallback(()=>
		                                                                                     {
			Debug.Log("If Dotween Callback Error Here");


			this.gameObject.SetActive(false);
			sysTextLbl.gameObject.SetActive(false);
			if( callback != null )
				callback();
		});
	}
	


	/// <summary>
	/// Changes the SysFrame's size only y
	/// </summary>
	/// <returns>The size tween.</returns>
	public Tween ChangeSysFrameSize_Question( float duration )
	{
		// Starting from the current fill lets a new tween pick up where an interrupted one
		// stopped, with no jump.
		float start = frame_base.fillAmount;

		// Size tween
		return DOVirtual.Float( start, 1f, duration, FrameBaseAmountValue );
	}

	public Tween ChangeSysFrameSize_default( float duration )
	{
		float start = frame_base.fillAmount;
		
		// Size tween
		return DOVirtual.Float( start, 0.68f, duration, FrameBaseAmountValue );
	}

	void FrameBaseAmountValue( float value )
	{
		frame_base.fillAmount = value;
	}




	void Update()
	{
		if( this.gameObject.activeSelf )
		{
			frame_btm.transform.localPosition = new Vector2( frame_base.transform.localPosition.x,
			                                                    base_yPos - 2 - (base_ySize * frame_base.fillAmount));
		}
	}



}
