/*
 * Moves one pet model between fixed slots of a rotating team display. Move steps currnetindex
 * forward on direction 1 and backward otherwise, wrapping around teamallcount. It then tweens
 * position and rotation to that slot's entries over 0.25 seconds. Slot 0 is largest, uses animator
 * state 0 and is drawn at full colour; other slots are smaller, use state -1 and are tinted half
 * grey.
 */
using UnityEngine;

public class MainPetMove : MonoBehaviour {

	public int currnetindex ; // 0表示 那个最大的那个完全正对着人的;
	public int teamallcount ;   
	
	public string PetAutoID;
	
	
	public  Vector3[] allpetpos= new Vector3[4];
	public  Quaternion[] allpetquaternion= new Quaternion[4];
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void Move(int direction){
		if(direction ==1)
		{
			
			currnetindex++;
			// With teamallcount 3, stepping forward from 2 gives 3, which wraps to 0. teamallcount
			// must not exceed the four entries in each slot array.
			if(currnetindex == teamallcount)
			{
				currnetindex =0;	
			}
		}
		else{
			currnetindex--;
			if(currnetindex<0)
			{
				currnetindex = teamallcount-1;	
			}	
		}
		
		
		 Debug.Log(currnetindex);
		TweenPosition.Begin(gameObject,0.25f,allpetpos[currnetindex]);
		TweenRotation.Begin(gameObject,0.25f,allpetquaternion[currnetindex]);
		
		if(currnetindex ==0)
		{
			TweenScale.Begin(gameObject,0.25f,new Vector3(5200,5200,5200));
			gameObject.GetComponent<Animator>().SetInteger("state",0);
			
			foreach(Renderer render in gameObject.GetComponentsInChildren<Renderer>())
			{
					render.material.shader = Shader.Find("Unlit/Transparent Cutout 2");
					render.material.SetColor("_Color",new Color(1f,1f,1f));
			}
		}
		else{
			if(currnetindex ==2)
			{
			   TweenScale.Begin(gameObject,0.25f,new Vector3(2800,2800,2800));
			}
			else{
			    TweenScale.Begin(gameObject,0.25f,new Vector3(3500,3500,3500));
			}
			gameObject.GetComponent<Animator>().SetInteger("state",-1);
			
			foreach(Renderer render in gameObject.GetComponentsInChildren<Renderer>())
			{
					render.material.shader = Shader.Find("Unlit/Transparent Cutout 2");
					render.material.SetColor("_Color",new Color(0.5f,0.5f,0.5f));
			}
		}
	}
}
