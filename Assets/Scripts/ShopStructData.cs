/*
 * Holds Gem, a value type that carries one shop entry's three display strings and an is_TuiJian
 * flag.
 */
using UnityEngine;

public class ShopStructData {
	//宝石
	public struct Gem{
		public string Label_baoshiCount;
		public string Label_info;
		public string Label_price;
		public bool is_TuiJian;
	}
}
