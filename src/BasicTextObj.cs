/*
 * Defines a Unity asset type holding named sheets whose Param entries carry 58 string fields, T0
 * through T57, ten more than BasicText. Its nested Sheet and Param are separate types, so they
 * can't be swapped with BasicText's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class BasicTextObj : ScriptableObject
{
	
	public List<Sheet> sheets = new List<Sheet>();	// スプレッドシートの情報
	// シート
	[System.Serializable]
	public class Sheet
	{
		public string name = string.Empty;
		/// <summary>
		/// Set at construction, so a new Sheet has an empty list rather than null.
		/// </summary>
		public List<Param> list = new List<Param>();
		
		
	}
	
	// パラメータ
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// Stored by field name, so a newly added field keeps its default in older assets, and
		/// renaming one drops its saved value.
		/// </summary>
		public string T0;// 表記
		public string T1;
		public string T2;
		public string T3;
		public string T4;
		public string T5;
		public string T6;
		public string T7;
		public string T8;
		public string T9;
		public string T10;
		public string T11;
		public string T12;
		public string T13;
		public string T14;
		public string T15;
		public string T16;
		public string T17;
		public string T18;
		public string T19;
		public string T20;
		public string T21;
		public string T22;
		public string T23;
		public string T24;
		public string T25;
		public string T26;
		public string T27;
		public string T28;
		public string T29;
		public string T30;
		public string T31;
		public string T32;
		public string T33;
		public string T34;
		public string T35;
		public string T36;
		public string T37;
		public string T38;
		public string T39;
		public string T40;
		public string T41;
		public string T42;
		public string T43;
		public string T44;
		public string T45;
		public string T46;
		public string T47;
		public string T48;
		public string T49;
		public string T50;
		public string T51;
		public string T52;
		public string T53;
		public string T54;
		public string T55;
		public string T56;
		public string T57;
		
		
	}
}
