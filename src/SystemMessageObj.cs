#define DKA1260

using UnityEngine;
using System.Collections.Generic;

#if DKA1260


/// <summary>
/// システムメッセージObject
/// </summary>
[System.Serializable]
public class SystemMessageObj
{
	public enum InputStyle
	{
		Nothing, TypingArea, YesNoBtns, OKBtn, ChoiceBtns
	}
	
	public int msgNum;
	
	[Multiline]
	public string text;
	
	public List<System.Action> actionsList = new List<System.Action>();
	
	public InputStyle inputStyle;
	
	public int nextMsgNum;
}



#endif
