/*
 * Holds the Inspector settings for an ad icon: its placement, size, title style and error
 * handling. Start and Update are empty, so the component stores these values and does nothing
 * else. The two origin enums pick one of nine anchor points, and the two distance fields offset
 * the icon from that anchor. The nested ErrorHandlers class groups three enum choices into one
 * serializable block, so they appear together in the Inspector.
 */
using UnityEngine;

public class IconObjectManager : MonoBehaviour
{
	//icon object's cordinate origin position on x axis. LEFT: left of the screen. CENTER: center of the screen. RIGHT: right of the screen. 
	//This variable and CoordinateOriginPositionY jointly determine where in the coordinate system icon object displayed.
	[SerializeField]
	public OriginX CoordinateOriginPositionX;
	//icon object's cordinate origin position on y axis. TOP: top of the screen. Middle: middle of the screen. BOTTOM: bottom of the screen. 
	//This variable and CoordinateOriginPositionX jointly determine where in the coordinate system icon object displayed.
	[SerializeField]
	public OriginY CoordinateOriginPositionY;
	//icon object's distance on x axis to the  cordinate origin position.
	public int DistanceToCoordinateOriginX;
	//icon object's distance on y axis to the  cordinate origin position.
	public int DistanceToCoordinateOriginY;
	//icon object's width. Note: the icon must have a same width to ad picture that returned from server. Otherwise, icon can't get the picture.
	public int IconObjectWidth;
	//icon object's height. Note: the icon must have a same height to ad picture that returned from server. Otherwise, icon can't get the picture.
	public int IconObjectHeight;
	//title text's size.
	public float TitleTextSize;
	//title text's color.
	public Color TitleTextColor;
	//title text's shadow color. Note, if ShouldDrawShadow is true, then shadow will be drawn.
	public Color TitleShadowColor;
	//if ShouldDrawTitle is true then title text will be drawn.
	public bool ShouldDrawTitle;
	//if ShouldDrawAnimation is true then animation will be drawn.
	public bool ShouldDrawAnimation;
	//if ShouldDrawShadow is true then shadow will be drawn.
	public bool ShouldDrawShadow;
	//title text's horizonal position to the icon.
	public int TitlePositionX;
	//title text's vertical position to the icon.
	public int TitlePositionY;
	//the rect of icon.
	public Rect IconRect;
	//title text's align. This determine that title text will be displayed left, center or right of the icon
	[SerializeField]
	public TextAlign TitleTextAlign;
	//icon object's error handler class contains the handlers that implement how to do while icon object meets an error
	[SerializeField]
	public ErrorHandlers ErrorHandler;
	
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
	}

	//icon object's error handler class contains the handlers that implement how to do while icon object meets an error
	[System.Serializable]
	public class ErrorHandlers
	{
		/// <summary>
		/// Each handler starts as its enum's first member, Transparency, until it is changed in the
		/// Inspector.
		/// </summary>
		[SerializeField]
		public AdsNOTacquired AdsNotAcquired;
		[SerializeField]
		public ErrorWhileAcquireAds ErrorWhileAcquireAds;
		[SerializeField]
		public TabAdsWhenError TabAdsWhenError;
	}

	/// <summary>
	/// AdsNOTacquired and ErrorWhileAcquireAds have identical members but are separate types. A
	/// value of one cannot be assigned to the other without a cast.
	/// </summary>
	public enum AdsNOTacquired
	{
		Transparency,
		DisplayAnAlternativeImage
	};

	public enum ErrorWhileAcquireAds
	{
		Transparency,
		DisplayAnAlternativeImage
	};

	/// <summary>
	/// No member has an explicit value, so the first member is 0. Unity saves enum fields as these
	/// integers, so reordering members silently changes saved choices.
	/// </summary>
	public enum OriginX
	{
		LEFT,
		CENTER,
		RIGHT}
	;

	public enum OriginY
	{
		TOP,
		MIDDLE,
		BOTTOM}
	;

	/// <summary>
	/// Only this handler has a third option, OpenAUrl, which has the value 2.
	/// </summary>
	public enum TabAdsWhenError
	{
		Transparency,
		TabItemsBehindAds,
		OpenAUrl
	};

	/// <summary>
	/// CENTER comes first here, so it is 0, but it is 1 in OriginX. Never convert between these two
	/// enums by integer.
	/// </summary>
	public enum TextAlign
	{
		CENTER,
		LEFT,
		RIGHT}
	;


}
