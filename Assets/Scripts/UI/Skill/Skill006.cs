/*
 * Plays a second close-up scene whose steps mostly hand off through iTween "oncomplete" callbacks
 * and short Invoke delays instead of a fixed timetable. Start places the camera and the UIParent
 * container at their first poses, spawns the enemies and then the pet under UIParent, starts the
 * effects, and begins the chain 0.2 s later. Each step tweens or snaps UIParent to the next pair
 * of entries in _containerPosArr and _containerAngleArr. Along the way it sets the pet's animator
 * "state" and sets every enemy together through setEnemyState. finalAtk closes the chain by
 * scheduling destroyAll, which stops the music, fires callback and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill006 : CloseUp {
	//宠物模型动画
	private Animator _petModelAnimator;

	public GameObject UIParent;//卡片ui
	public Camera MyCamera;//显示卡片的小摄像机

	private GameObject _petModel;

	private List<GameObject> _enemyModelList;

	private string _modePath = "Prefabs/Pet/pet_alone/";
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
	private string _animatorPetPath = "animator/YZ_ZD_006_packet_skill";

	//摄像机位置
	private Vector3[] _cameraPosArr = new Vector3[] {
		new Vector3(0, 2.466892f ,-14.23244f),//进场
		new Vector3(-7.874518f, -0.1314499f ,6.57809f),//跪地
		new Vector3(-5.42076f, -0.7242829f ,11.24317f),//开始攻击
		new Vector3(-3.4f, 2.34f ,-16.67f),//结束全部
		new Vector3(-7.525f, 6.243f, -13.9f),//结束敌人倒地
	};

	//摄像机角度变化
	private Vector3[] _cameraAngleArr = new Vector3[] {
		new Vector3(0, 0, 0),//进场
		new Vector3(4.088092f, 41.38035f, 10.31352f),//跪地
		new Vector3(8.021508f, 16.7833f, 7.67735f),//开始攻击
		new Vector3(6.26f, 80.89f, -2.77f),//结束全部
		new Vector3(13.051f, 28.518f, -6.416f),//结束敌人倒地
	};

	//容器的位置，角度数组
	//Front是个空物体，摄像机在Front的下面，Front的位置就是摄像机的位置
	//备注：不论摄像机怎么动，Front永远不动
	private Vector3[] _containerPosArr = new Vector3[] {
		// 进场
		new Vector3(-10.68196f, 2.225314f, -5.920631f),
		//空中停顿
		new Vector3(3.795944f, 0.4864819f, 7.824273f),
		//下落伊始
		new Vector3(12.60609f, 2.155188f, -0.8877554f),
		//空中回头
		new Vector3(9.271902f, 5.883541f, -18.15685f),
		//回进
		new Vector3(10.03174f, 0.4732548f, 6.412952f),
		//跪地
		new Vector3(0.09876251f, -0.2201417f, 8.22986f),
		//起
		new Vector3(-4.328365f, -0.883765f, 10.02607f),
		//第一扑
		new Vector3(-9.491106f, -1.996518f, 10.26261f),
		//空中
		new Vector3(-5.414388f, -4.20405f, 20.16221f),
		//落
		new Vector3(-4.391456f, -1.398237f, 6.623113f),
		//回到镜头前
		new Vector3(-1.749924f, -3.64926f, 23.36073f),
	};

	/// <summary>
	/// Paired by index with _containerPosArr. The steps use indices 1 to 9 in order, backFx snaps
	/// to 10, and rotateContainer10 returns to 5.
	/// </summary>
	private Vector3[] _containerAngleArr = new Vector3[] {
		//进场
		new Vector3(10.12689f, -8.608765f, 0.4069386f),
		//空中停
		new Vector3(-5.216461f, 109.7906f, 8.701495f),
		//下落伊始
		new Vector3(-9.865936f, 155.7124f, 2.331293f),
		//空中回头
		new Vector3(-6.72345f, -128.3225f, -10.77338f),
		//回进
		new Vector3(-10.08392f, 135.5163f, 7.724597f),
		//跪地
		new Vector3(1.136056f, 78.22397f, 12.62803f),
		//起
		new Vector3(-7.798035f, 120.7814f, 10.02748f),
		//第一扑
		new Vector3(-12.19412f, 157.1469f, 3.496595f),
		//空中
		new Vector3(3.473659f, -96.67603f, -11.80136f),
		//落
		new Vector3(-5.276276f, 92.22254f, 11.1211f),
		//回到镜头前
		new Vector3(-3.876343f, 100.8109f, 12.08032f),

	};

	/// <summary>
	/// Index 0 is the spawn pose, 1 is used by back, 2 by rushToEnemy and 3 by finalAtk.
	/// </summary>
	private Vector3[] _petPosArr = new Vector3[]{
		new Vector3(10f, 0, 0),//突脸进场
		new Vector3(14.46158f, -2.43223f, 0.06023026f),//舔舐之后挠脸，scene里面偏离太多了所以这里做个调整
		new Vector3(-3.036922f, -0.02543384f, 0.1153896f),
		new Vector3(1.800768f, -0.02543351f, 0.1153903f),//扑脸结束
	};

	private Vector3[] _petAngleArr = new Vector3[]{
		new Vector3(0, -90f, 0),//突脸进场
		new Vector3(0, -90f, 0),
		new Vector3(0, -90f, 0),//冲到宠物身边挠脸
		new Vector3(0, -90f, 0),//扑脸结束
	};
	
	/// <summary>
	/// One slot per queued enemy, so at most four enemy names can be placed.
	/// </summary>
	private Vector3[] _enemyPosArr = new Vector3[]{
		new Vector3(-10f, 0f, 0f),
		new Vector3(-10f, 0f, 2f),
		new Vector3(-10f, 0f, -2f),
		new Vector3(-12f, 0f, 0f),
	};

	void Start(){
		 
		//摄像机初始位置
		MyCamera.transform.localPosition = _cameraPosArr[0];
		// Camera and container are reset before any model spawns, so the first frame already shows
		// the entry pose.
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
		//容器初始位置
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

		//敌人模型		
		if(string.IsNullOrEmpty (EnemyModelName)){
			EnemyModelName = "YZ_ZD_008_GSQ";
		} 

		_enemyModelList = new List<GameObject>();
		List<string> list = EnemyModelNameQueue;
		for(int i=0; i<list.Count; i++){
			string enemyName = list[i];
			GameObject enemyModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(enemyName);
			
			GameObject enemyModel = GameObject.Instantiate(enemyModelPrefab) as GameObject;
			
			//改层
			foreach(Transform mesh in enemyModel.GetComponentsInChildren<Transform>())
			{
				mesh.gameObject.layer = 16;
			}
			
			enemyModel.transform.parent = UIParent.transform;
			enemyModel.transform.localPosition = _enemyPosArr[i];
			enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
			enemyModel.transform.localScale = Vector3.one * 55f;
			
			RuntimeAnimatorController enemyModelAnimator = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
			Animator enemyModelAnimtor = enemyModel.GetComponent<Animator>();
			enemyModelAnimtor.runtimeAnimatorController = enemyModelAnimator;
			enemyModelAnimtor.applyRootMotion = false;

			_enemyModelList.Add(enemyModel);
		}

		//宠物模型
		if(string.IsNullOrEmpty(PetModelName)){
			PetModelName = "YZ_ZD_006_GSP";
		}

		GameObject petModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);

		_petModel = GameObject.Instantiate(petModelPrefab) as GameObject;
		//改层
		foreach(Transform mesh in _petModel.GetComponentsInChildren<Transform>(true))
		{
			mesh.gameObject.layer = 16;
		}

		_petModel.transform.parent = UIParent.transform;
		_petModel.transform.localPosition = _petPosArr[0];
		_petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
		//放大
		_petModel.transform.localScale = Vector3.one * 55f;
		
		RuntimeAnimatorController petModelAnimator = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
		_petModelAnimator = _petModel.GetComponent<Animator>();
		_petModelAnimator.runtimeAnimatorController = petModelAnimator;
		_petModelAnimator.applyRootMotion = false;
		// State 1 starts the pet's entry animation in the same frame the pet spawns.
		_petModelAnimator.SetInteger("state", 1);

		playEffects();

		Invoke("rorateContainer1", 0.2f);
	}

	void playEffects()
	{
		// Needs an EffectsManager on this GameObject; otherwise GetComponent returns null and this
		// call throws.
		GetComponent<EffectsManager>().playEffects(_petModel);
	}

	/// <summary>
	/// Every call schedules its own reset to state 0. If a second hit starts before the first reset
	/// fires, that earlier reset cuts the second hit short.
	/// </summary>
	private void enemyHit(float time){
		//敌人动
		setEnemyState(1);
		Invoke("resetEnemyState", time);
		//敌人动
	}
	
	private void resetEnemyState(){
		setEnemyState(0);
	}

	//第一组容器
	private void rorateContainer1(){
		//敌人动
		enemyHit(1.3f);
		//敌人动
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[1],"time",1.5f,"islocal",true));
		// The tween lasts 1.5 s, but back is invoked at 1.3 s, so the pet's next move overlaps the
		// end of the camera move. The 1.3 s enemy hit lines up with back.
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[1],"time",1.5f,"islocal",true));
		//容器不可放在这里，放在这里摄像机没对象，会报warining LoaclPosition的target天了null
		Invoke("back",1.3f);
	}
	
	private void back(){
		_petModelAnimator.SetInteger("state", 2);//进场-舔舐
		iTween.MoveTo(_petModel,iTween.Hash("position", _petPosArr[1], "time",0.3f,"easetype",iTween.EaseType.linear,"islocal",true));
		// The pet's 0.3 s move finishes before rotateContainer2 starts at 0.5 s.
		Invoke("rotateContainer2",0.5f);
	}
	//第二组容器

	private void rotateContainer2(){
		pao();
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[2],"time",0.3f,"islocal",true));
		// oncompletetarget routes the callback to this script, since UIParent has no
		// rotateContainer3. The chain advances when the 0.3 s rotation ends.
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[2],"time",0.3f,"islocal",true,"oncomplete","rotateContainer3","oncompletetarget",gameObject));
	}
	

	//第三组容器
	private void rotateContainer3(){
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[3],"time",0.5f,"islocal",true));
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[3],"time",0.5f,"islocal",true));
		// Invoked at 0.8 s after a 0.5 s tween, which leaves a 0.3 s hold on pose 3.
		Invoke("rotateContainer4",0.8f);
	}
	
	private void pao(){
		_petModelAnimator.SetInteger("state", 3);//进场-舔舐
	}

	//第四组容器
	private void rotateContainer4(){
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[4],"time",0.5f,"islocal",true));
		// Chains to rotateContainer5 when this 0.5 s rotation ends.
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[4],"time",0.5f,"islocal",true,"oncomplete","rotateContainer5","oncompletetarget",gameObject));
		//容器不可放在这里，放在这里摄像机没对象，会报warining LoaclPosition的target天了null
	}
	
	//第五组容器
	private void rotateContainer5(){
		_petModelAnimator.SetInteger("state", 4);//进场-飞扑
		//敌人动
		enemyHit(1);
		//敌人动
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[5],"time",1f,"islocal",true));
		// The 1 s rotation's completion triggers backFx.
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[5],"time",1f,"islocal",true,"oncomplete","backFx",	"oncompletetarget",gameObject));
	}
	
	//第6组，回跳效果，回跳名称采用修改坐标调节坐标方式
	private void backFx(){
		// Zeroing local y undoes the -2.43 height from _petPosArr[1], while x and z stay wherever
		// the tweens left them.
		_petModel.transform.localPosition = new Vector3(_petModel.transform.localPosition.x,0,_petModel.transform.localPosition.z);

		//摄像机回归原点
		UIParent.transform.localPosition = _containerPosArr [10]; 
		// Both container and camera are snapped rather than tweened, giving a hard cut to pose 10
		// and camera pose 1.
		UIParent.transform.localRotation = Quaternion.Euler (_containerAngleArr [10]); 

		MyCamera.transform.localPosition = _cameraPosArr[1];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);

		_petModelAnimator.SetInteger("state", 5);//进场-跪地
		Invoke("rotateContainer10",1f);
	}
	
	//error否则和移除对象的时间不符	
	//第6组，摄像机拉近，然后往容器后面运动
	private void rotateContainer10(){
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[5],"time",1f,"islocal",true));
		//下面这句话有问题，迅速拉近以后宠物容易被挡住
		iTween.RotateTo (UIParent, iTween.Hash ("rotation", _containerAngleArr [5], "time", 1f, "islocal", true, "oncomplete", "rotateContainer6", "oncompletetarget", gameObject)); 
		// The pet's dash starts in the same frame as the container's 1 s move back to pose 5.
		rushToEnemy ();
	}
	
	private void rushToEnemy(){
		_petModelAnimator.SetInteger("state", 6);//冲刺
		// A linear 0.5 s dash to _petPosArr[2].
		iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[2], "time",0.5f,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete","rotateContainer6","oncompletetarget",gameObject));
	}
	
	private void rotateContainer6(){
	  	_petModelAnimator.SetInteger("state", 7);//进场-攻击2
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[6],"time",0.5f,"islocal",true));
		// The chain advances to rotateContainer7 when this 0.5 s rotation ends.
		iTween.RotateTo (UIParent, iTween.Hash ("rotation", _containerAngleArr [6], "time", 0.5f, "islocal", true, "oncomplete", "rotateContainer7", "oncompletetarget", gameObject)); 
	}
	
	private void rotateContainer7(){
		// Counted from here, the enemy hit begins at 0.2 s and its reset lands at 2.2 s. finalAtk
		// sets state 5 at 0.5 + 1.3 + 0.5 = 2.3 s, so these delays must keep the reset ahead of
		// it.
		Invoke("enemyHit2", 0.2f);
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[7],"time",0.5f,"islocal",true));
		iTween.RotateTo (UIParent, iTween.Hash ("rotation", _containerAngleArr [7], "time", 0.5f, "islocal", true, "oncomplete", "rotateContainer8", "oncompletetarget", gameObject)); 
	}

	private void enemyHit2(){
		//敌人动
		enemyHit(2);
		//敌人动
	}

	
	private void rotateContainer8(){
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[8],"time",0.6f,"islocal",true));
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[8],"time",0.6f,"islocal",true));
		 
		// Invoked 1.3 s after a 0.6 s tween, which holds pose 8 for 0.7 s.
		Invoke("rotateContainer9",1.3f);
	}

	//终结一击
	private void rotateContainer9(){ 
		// Snapped instantly rather than tweened, as a cut before the final strike.
		UIParent.transform.localPosition = _containerPosArr [9];
		UIParent.transform.localRotation = Quaternion.Euler (_containerAngleArr [9]);
		Invoke("finalAtk",0.5f);
	}

	private void finalAtk(){
		//第8组，终结一击
		_petModelAnimator.SetInteger("state", 8);
		//敌人动
		setEnemyState(5);
		//敌人动
		iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[3], "time",0.3f,"easetype",iTween.EaseType.linear,"islocal",true));
	
		// 1.2 s leaves the pet's 0.3 s move time to finish before teardown.
		Invoke("destroyAll",1.2f);
	}

	private void setEnemyState(int state){
		foreach(GameObject enemyModel in _enemyModelList) {
			Animator enemyModelAnimtor = enemyModel.GetComponent<Animator>();
			enemyModelAnimtor.SetInteger("state", state);
		}
	}

	private void destroyAll(){
		MusicController.Instance.Stop();

		// callback runs before Destroy, while this object still exists.
		if (callback != null) {
			callback();
		}
		Destroy(gameObject);
	}
	
	private void Update(){
	}
}
