/*
 * Plays a timed close-up attack scene. Start spawns the pet and one enemy per name in
 * EnemyModelNameQueue under UIParent, and loads an animator controller for each from Resources.
 * After readyTime, init schedules two parallel chains of Invoke calls whose delays are running
 * sums of the t array. One chain drives the animators' integer "state" parameter and the repeating
 * light effects. The other moves and rotates the UIParent container. The container's last rotation
 * tween calls end, which half a second later stops the music, fires callback and destroys this
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill005 : CloseUp {
	private const float readyTime = 0.5f;//进场时长
	private const float attackTime1 = 1.8f;//第一次攻击时长
	private const float poseTime = 1.4f;//顿下时长
	private const float attackTime2 = 1.5f;//第二次攻击时长
	private const float backTime = 1.8f;//后退时长
	
	public Transform mCamera;
	public GameObject UIParent;//卡片父对象

	private Transform pet;
	private Transform enemy;
	protected Animator petAnim;
	protected Animator enemyAnim;

	private List<GameObject> _enemyModelList;
	private GameObject _enemyModel;
	private GameObject _petModel;

	//重复使用过的的对象暂存
	private Transform _leftLight;
	private Transform _rightLight;

	//VFX特效前缀
	private string _modePath = "Prefabs/Pet/pet_alone/";
	//动画路径
	protected string animatorPath = "animator/CloseUp_Storm";
	protected string animatorBeatenPath = "animator/CloseUp_Beaten"; 
	//敌人动画状态机路径
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";

	//摄像机位置角度
	protected Vector3[] cameraEulers = new Vector3[]{
		//closup
		new Vector3(0, 337, 0),
		//attack2
		new Vector3(0, 360, 0),
		//kneel
		new Vector3(0, 90, 0),
		//attack4
		new Vector3(0, 225, 0),
		//back
		new Vector3(0, 270, 0),
	};
	//容器的位置，角度数组
	//Front是个空物体，摄像机在Front的下面，Front的位置就是摄像机的位置
	//备注：不论摄像机怎么动，Front永远不动
	private Vector3[] _containerPosArr = new Vector3[] {
		// 进场
		new Vector3(-1.47f, 5f, -10.95f),
		//开始攻击
		new Vector3(0.1f, 5.1f, -15.48f),
		//突脸
		new Vector3(1.675f, 5.1f, -11.5f),
	};

	private Vector3[] _containerAngleArr = new Vector3[] {
		//先看地板
		new Vector3(0f, 25.80f, 0f),
		//看向天空
		new Vector3(0f,-87.3f,-25.71f),
		//准备冲刺
		new Vector3(0f,124.26f,0.1f),
		//退场
		new Vector3(0f,90.4f,0.1f),
	};

	/// <summary>
	/// Indexed by each enemy's position in EnemyModelNameQueue, so the queue may hold at most four
	/// names.
	/// </summary>
	private Vector3[] _enemyPosArr = new Vector3[]{
		new Vector3(-20.0f, 0f, 0f),
		new Vector3(-20.585585f, 0f, -2.090071f),
		new Vector3(-21.406324f, 0f, 1.952184f),
		new Vector3(-22.252981f, 0f, 0f),
	};

	/// <summary>
	/// The leading 0 makes phase n start at the sum of t[0..n]. For example, poseCloseup fires at 0
	/// + 0.5 + 1.8 = 2.3 s after init, which is 2.8 s after Start.
	/// </summary>
	private float[] t = new float[] {0f, readyTime, attackTime1, poseTime, attackTime2, backTime};

	void Start(){

		// Default model names, used when none were supplied before Start runs.
		if(string.IsNullOrEmpty(PetModelName)){
			PetModelName = "YZ_ZD_005_GSP";
		}

		if(string.IsNullOrEmpty (EnemyModelName)){
			EnemyModelName = "YZ_ZD_022_GSP";
		}

		GameObject petModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
		_petModel = GameObject.Instantiate(petModelPrefab) as GameObject;
		// Passing true also moves inactive children to layer 16, so effect objects that are
		// enabled later render under the same layer.
		foreach(Transform mesh in _petModel.GetComponentsInChildren<Transform>(true))
		{
			mesh.gameObject.layer = 16;
		}
		_petModel.transform.parent = UIParent.transform;
		_petModel.transform.localPosition = new Vector3(2.0f, 0f, 0f);
		//转向摄像机
		_petModel.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
		// Pet and enemies share the 55x scale, so the position tables are in UIParent's local
		// units.
		_petModel.transform.localScale = Vector3.one * 55f;

		RuntimeAnimatorController petModelAnimator = Resources.Load(animatorPath) as RuntimeAnimatorController;
		petAnim = _petModel.GetComponent<Animator>();
		petAnim.runtimeAnimatorController = petModelAnimator;
		// Root motion is off, so clips never move the model; only localPosition and the iTween
		// calls place it.
		petAnim.applyRootMotion = false;
		foreach(Transform mesh in _petModel.GetComponentsInChildren<Transform>())
		{
			mesh.gameObject.layer = 16;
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

		// The whole timeline is offset by readyTime (0.5 s), while the effects start at once.
		Invoke("init",readyTime);

		playEffects();
	}

	void playEffects()
	{
		// Needs an EffectsManager on this same GameObject; without one, GetComponent returns null
		// and this call throws.
		GetComponent<EffectsManager>().playEffects(_petModel);
	}

	void Control(){

		Invoke("leftCloseup", t[0]);
		Invoke("leftAttack", t[0] + t[1]);//进场的时间，进场+攻击1的时间总和
		Invoke("poseCloseup", t[0] + t[1] + t[2]);//怒气窗口前镜头固定的时间
		// delayXuli fires 3.7 s after init and plays state 7, then calls rightAttack 1.2 s later.
		Invoke("delayXuli", t[0] + t[1] + t[2] + t[3]);//顿下之后怒气前改变镜头角度
	}

	void CameraControl(){
		Invoke("cameraReady", t[0]);//进场时向下倾斜
		Invoke("leftCamera", t[0] + t[1]);//镜头回正,进场跟攻击1时间总和
		Invoke("poseCamera", t[0] + t[1] + t[2]);//攻击完成后镜头上翘
		Invoke("rightCamera", t[0] + t[1] + t[2] + t[3]);//顿下后镜头开始向右移动
		// Fires at 3.7 + 1.5 = 5.2 s after init; the tween this starts is the only route to end
		// and teardown.
		Invoke("backCamera", t[0] + t[1] + t[2] + t[3] + t[4]);//回到初始位置
	}

	protected void init(){
		Control();
		CameraControl();
	}

	private void leftCloseup(){
		petAnim.SetInteger("state", 2);
	}

	private void attack(){
		Invoke("setEnemyVisible", 0.7f);
		petAnim.SetInteger("state", 3);
		setEnemyState(4);
		
		CancelInvoke("showLeftLight");
		CancelInvoke("showRightLight");
		// Both repeats are cancelled first so a second call cannot stack duplicates. The right
		// light fires at 0.2 s and the left at 0.8 s, then each fires every 1 s, so they alternate
		// until poseCloseup cancels them.
		InvokeRepeating("showRightLight", 0.2f, 1f);
		InvokeRepeating("showLeftLight", 0.8f, 1f);
	}

	private void leftAttack(){
		petAnim.SetInteger("state", 3);
		//敌人动
		setEnemyState(4);
		//敌人动
		
		CancelInvoke("showLeftLight");
		CancelInvoke("showRightLight");
		InvokeRepeating("showRightLight", 0.2f, 1f);
		InvokeRepeating("showLeftLight", 0.8f, 1f);
	}

	private void delayXuli(){
		petAnim.SetInteger("state", 7);
		Invoke("rightAttack",1.2f);
	}

	private void rightAttack(){
		petAnim.SetInteger("state", 8);

		// A 0.2 s lunge of +2 along local x. oncompletetarget sends enemyHit to this script rather
		// than to _petModel, which has no such method.
		iTween.MoveTo(_petModel,iTween.Hash("x",_petModel.transform.localPosition.x + 2f,"time",0.2,"islocal",true,"easetype",iTween.EaseType.easeOutExpo, "oncomplete", "enemyHit", "oncompletetarget", gameObject));
		iTween.RotateTo(_petModel,iTween.Hash("x",-14.5,"time",0.2,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
	}

	private void enemyHit(){
		setEnemyState(2);
	}

	private void poseCloseup(){
		petAnim.SetInteger("state", 1);
		//敌人A起
		setEnemyState(0);
		//敌人A起

		CancelInvoke("showLeftLight");
		CancelInvoke("showRightLight");
	}

	private void backCloseup(){
		petAnim.SetInteger("state", 6);
		//敌人A倒
		setEnemyState(6);
		//敌人A倒

		CancelInvoke("showLeftLight");
		CancelInvoke("showRightLight");
	}

	//摄像机控制
	private void cameraReady(){

		// Snaps the container to its first pose; this is instant, not tweened.
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
	}
	
	private void leftCamera(){
	}
	
	private void poseCamera(){
		UIParent.transform.localPosition = _containerPosArr[1];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[1]);
	}
	
	private void rightCamera(){
		// A 0.5 s eased move and turn to pose 2, ending at 4.2 s, before backCamera starts at 5.2
		// s.
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[2],"time",0.5,"islocal",true,"easetype",iTween.EaseType.easeInExpo));
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[2],"time",0.5,"islocal",true,"easetype",iTween.EaseType.easeInExpo));
	}
	
	private void backCamera(){
		// Rotation only: _containerPosArr has no fourth entry, so the position stays at pose 2.
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[3],"time",0.3,"islocal",true,"oncomplete","end","oncompletetarget",gameObject));
	}

	
	private void end(){
		Invoke("destroyAll", 0.5f);
	}

	private void destroyAll(){
		MusicController.Instance.Stop();

		// callback runs before Destroy, while this object still exists.
		if (callback != null) {
			callback();
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// 闪电特效走到可重用通用化方法
	/// </summary>
	private Transform leftLight{
		get {
			// Searched once under the pet's hierarchy and then cached. Unity's overloaded == also
			// treats a destroyed Transform as null, which triggers a new search.
			if(_leftLight == null){
				_leftLight = GameBase.sim.deepSearchChildWithTag(petAnim.transform, "CloseupPE");
			}
			return _leftLight;
		}
	}
	private Transform rightLight{
		get {
			if(_rightLight == null){
				_rightLight = GameBase.sim.deepSearchChildWithTag(petAnim.transform, "AttackVFX");
			}
			return _rightLight;
		}
	}

	private void showLeftLight() {
		// Run once a second by InvokeRepeating; it switches the effect off and then on again on
		// each tick.
		GameBase.sim.disable(leftLight);
		GameBase.sim.enable(leftLight);
	}
	private void showRightLight() {
		GameBase.sim.disable(rightLight);
		GameBase.sim.enable(rightLight);
	}

	private void setEnemyState(int state){
		// Every enemy gets the same state; the Animator is fetched on each call instead of being
		// stored.
		foreach(GameObject enemyModel in _enemyModelList) {
			Animator enemyModelAnimtor = enemyModel.GetComponent<Animator>();
			enemyModelAnimtor.SetInteger("state", state);
		}
	}
}
