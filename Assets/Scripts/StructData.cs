/*
 * Declares two plain value types, Gem for an item entry and Daily for a daily task entry, whose
 * fields hold display strings and, in Daily, an is_full flag.
 */
using UnityEngine;

public class StructData {
	
	//道具
	public struct Gem{
		public string title;
		public string type;
		public string usableProperty;
		public string jiniangLimit;
		public string propertyAddition;//属性加成
		public string sprite_Icon;
	}
	
	//日常任务
	public struct Daily{
		public string title;
		public string lab_Progress;
		public string lab_ProgressValue;
		public string content;
		public string sprite_Icon;
		public string sprite_Hint;
		public bool is_full;
	}
}
