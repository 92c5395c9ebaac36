/*
 * Holds references to title, gold, experience and level labels, a target object, a list and a
 * last-entry flag; Start is empty.
 */
using UnityEngine;
using System.Collections;
using SystemStruct;
using PlayerStruct;

public class RushPrefabScript : MonoBehaviour {
	public UILabel lblTitle;
	public UILabel lblGold;
	public UILabel lblExp;
	public UILabel lblLV;
	public GameObject getTraget;

	public ArrayList GetList;

	public bool isLast;

	void Start () {
	
	}
	
}
