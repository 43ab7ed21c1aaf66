/*
 * Defines a Unity asset type holding named sheets whose Param entries carry one string per named
 * text: Opening1 to Opening13_3, plus Submit_error and Submit1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class FieldSceneTextObj : ScriptableObject
{
	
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
		/// Fields are saved by name, not by position, so reordering them keeps stored text, but
		/// renaming one drops it.
		/// </summary>
		public string Opening1;// 表記
		public string Opening2;
		public string Opening3;
		public string Opening4;
		public string Opening5;
		public string Submit_error;
		public string Submit1;
		public string Opening6_1;
		public string Opening6_2;
		public string Opening7_1;
		public string Opening7_2;
		public string Opening8_1;
		public string Opening8_2;
		public string Opening9;
		public string Opening10_1;
		public string Opening10_2;
		public string Opening11_1;
		public string Opening11_2;
		public string Opening12_1;
		public string Opening12_2;
		public string Opening12_3;
		public string Opening13_1;
		public string Opening13_2;
		public string Opening13_3;
		
		
	}
}
