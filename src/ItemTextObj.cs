/*
 * Defines a Unity asset type holding named sheets whose Param entries carry string fields a0_0
 * through a7_2, three for each prefix from a0 to a7, plus sub_0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ItemTextObj : ScriptableObject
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
		/// The index after each prefix runs from 0 to 2, giving 24 fields before sub_0.
		/// </summary>
		public string a0_0;// 表記
		public string a0_1;
		public string a0_2;
		public string a1_0;
		public string a1_1;
		public string a1_2;
		public string a2_0;
		public string a2_1;
		public string a2_2;
		public string a3_0;
		public string a3_1;
		public string a3_2;
		public string a4_0;
		public string a4_1;
		public string a4_2;
		public string a5_0;
		public string a5_1;
		public string a5_2;
		public string a6_0;
		public string a6_1;
		public string a6_2;
		public string a7_0;
		public string a7_1;
		public string a7_2;
		public string sub_0;
		
		
	}
}
