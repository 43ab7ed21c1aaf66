/*
 * Defines a Unity asset type that keeps a list of named sheets, each holding a list of Param
 * entries with 48 string fields, T0 through T47. Unity saves and loads these fields by their
 * names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class BasicText : ScriptableObject
{
	
	/// <summary>
	/// Starts empty on a new asset; Unity fills it from the saved asset data when the asset loads.
	/// </summary>
	public List<Sheet> sheets = new List<Sheet>();	// スプレッドシートの情報
	// シート
	[System.Serializable]
	public class Sheet
	{
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
		
		
	}
	
	// パラメータ
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// Unity matches saved values by field name, so renaming or removing one of these fields
		/// loses its stored text.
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
		
		
	}
}
