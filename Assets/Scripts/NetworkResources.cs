using UnityEngine;
using System.Collections;
using System.IO;

public class NetworkResources : MonoBehaviour
{
	
	private static NetworkResources instance;
	
	/// <summary>
	/// Cache versions for LoadFromCacheOrDownload. A cached bundle is reused only if it was stored
	/// under the same number, so raising one makes that bundle download again.
	/// </summary>
	public static int modeVersion = 1;
	public static int musicVersion = 1;
	public static int uiVersion = 1;
	public static int SceneVersion = 1;
	
	
	/// <summary>
	/// Reports progress from 0 to 1, or 0 before the download starts. The other three progress
	/// properties work the same way for their bundles.
	/// </summary>
	public float modelBundProgress
	{
		get {
			if(modelBundleWWW != null)
			{
				return modelBundleWWW.progress;	
			}
			return 0;
		}
	}
	
	public float musicBundProgress
	{
		get {
			if(musicBundleWWW != null)
			{
				return musicBundleWWW.progress;	
			}
			return 0;
		}
	}
	
	public float uiBundProgress
	{
		get {
			if(uiBundleWWW != null)
			{
				return uiBundleWWW.progress;	
			}
			return 0;
		}
	}
	
	public float sceneBundProgress
	{
		get {
			if(sceneBundleWWW != null)
			{
				return sceneBundleWWW.progress;	
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Filled in by the matching download coroutine. getPetModelPrefab and getPrefab call Load on
	/// these without a null check, so the bundle must be downloaded first.
	/// </summary>
	public AssetBundle ModelBundle; //model bundle
	
	public AssetBundle MusicBundle; //music bundle
	
	public AssetBundle UIBundle;//ui bundle;
	
	public AssetBundle SceneBundle;//scene bundle
	
	
	
	private string modelRes = "Model.assetbundle";
	
	private string musicRes = "Music.assetbundle";
	
	private string uiRes = "UI.assetbundle";
	
	private string sceneRes = "Scenes.unity3d";
	
	public string loadRes1Path;
	public string loadRes2Path;
	
	private WWW modelBundleWWW, musicBundleWWW, uiBundleWWW, sceneBundleWWW;
	
	
	void Awake()
	{
		instance = this;
		
		// The model and music bundles come from the first domain, and the UI and scene bundles
		// come from the second.
		loadRes1Path = BasicConfig.Res1VersionDomain;
		loadRes2Path = BasicConfig.Res2VersionDomain;
		
	}
	
	public static NetworkResources GetInstance()
	{
		if(instance == null)
		{
			instance = new NetworkResources();	
		}
		return instance;
	}
	
	/// <summary>
	/// Unload(false) frees each bundle but keeps the assets already loaded from it. After instance
	/// is set to null, GetInstance no longer returns this object.
	/// </summary>
	public static void Clear()
	{
		if(instance != null)
		{
			if(instance.ModelBundle != null)
			{
				instance.ModelBundle.Unload(false);
			}
			if(instance.MusicBundle != null)
			{
				instance.MusicBundle.Unload(false);
			}
			if(instance.UIBundle != null)
			{
				instance.UIBundle.Unload(false);
			}
			if(instance.SceneBundle != null)
			{
				instance.SceneBundle.Unload(false);
			}
			instance = null;	
		}
	}
	
	
	
	//model
	
	public void startDownloadModelRes()
	{
		StartCoroutine("downloadModelRes");
		
		
		
	}
	
	
	/// <summary>
	/// Path.Combine adds a separator only if loadRes1Path lacks a trailing one. The music, scene
	/// and UI coroutines follow this pattern with steps 2, 4 and 5, and this one uses step 3.
	/// </summary>
	public IEnumerator downloadModelRes()
	{
		string path = Path.Combine(loadRes1Path, modelRes);
		
		Debug.Log(path);
		
		Debug.Log(modeVersion);
		Debug.Log("========");
		modelBundleWWW = WWW.LoadFromCacheOrDownload(path, modeVersion);
		
		
		// Yielding the WWW suspends the coroutine until the download or cache read ends.
		yield return modelBundleWWW;
		
		Debug.Log("download petres complete");
		
		ModelBundle = modelBundleWWW.assetBundle;
		
		if(modelBundleWWW.error == null)
		{
			InitSystemData.startDownStep = 3;
			InitSystemData.startDown = false;
		}
		else
		{
			HttpClass.ShowRetry(this, "downloadModelRes");
		}
		
		
	}
	
	
	//get pet model 
	public GameObject getPetModelPrefab(string modelId)
	{
		Debug.Log("model id : " + modelId);
		
		return ModelBundle.Load(modelId, typeof(GameObject)) as GameObject;
	}
	
	
	
	public void startDownloadMusic()
	{
		StartCoroutine("downloadMusic");
	}
	
	
	public IEnumerator downloadMusic()
	{
		string path = Path.Combine(loadRes1Path, musicRes);
		
		Debug.Log(path);
		
		Debug.Log(musicVersion);
		Debug.Log("========");
		
		musicBundleWWW = WWW.LoadFromCacheOrDownload(path, musicVersion);
		
		
		yield return musicBundleWWW;
		
		
		MusicBundle = musicBundleWWW.assetBundle;
		
		
		if(musicBundleWWW.error == null)
		{
			InitSystemData.startDownStep = 2;
			InitSystemData.startDown = false;
		}
		else
		{
			HttpClass.ShowRetry(this, "downloadMusic");
		}
		
		
	}
	
	
	//Load ui 
	public void startDownloaUI()
	{
		StartCoroutine("downloadUI");
		
	}
	
	public IEnumerator downloadUI()
	{
		string path = Path.Combine(loadRes2Path, uiRes);
		
		string pf = Application.platform == RuntimePlatform.IPhonePlayer ? "iPhone" : "Android";
		//包内的UI资源包只在手机上读取，其他平台从配置的地址下载
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = "file://" + Application.streamingAssetsPath + "/" + uiRes;
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			path = "jar:file://" + Application.dataPath + "!/assets/Android/" + uiRes;
		}
			
		
		Debug.Log(path);
		Debug.Log(uiVersion);
		Debug.Log("========");
		
		
		uiBundleWWW = WWW.LoadFromCacheOrDownload(path, uiVersion);
		
		yield return uiBundleWWW;
		
		Debug.Log("download ui complete");
		
		Debug.Log(uiBundleWWW.isDone);
		UIBundle = uiBundleWWW.assetBundle;
		
		if(uiBundleWWW.error == null)
		{
			InitSystemData.startDownStep = 5;
			// Only the UI download also sets startStep.
			InitSystemData.startStep = 1;
			InitSystemData.startDown = false;	
		}
		else
		{
			HttpClass.ShowRetry(this, "downloadUI");
		}
		
	}
	
	
	public GameObject getPrefab(string modelId)
	{
		Debug.Log("model id : " + modelId);
		
		return UIBundle.Load(modelId, typeof(GameObject)) as GameObject;
	}
	
	
	
	public void startDownloaScene()
	{
		StartCoroutine("downloadScene");
		
	}
	
	public IEnumerator downloadScene()
	{
		string path = Path.Combine(loadRes2Path, sceneRes);
		
		
		Debug.Log(path);
		Debug.Log(SceneVersion);
		Debug.Log("========");
		
		sceneBundleWWW = WWW.LoadFromCacheOrDownload(path, SceneVersion);
		
		yield return sceneBundleWWW;
		
		Debug.Log("download scene complete");
		
		SceneBundle = sceneBundleWWW.assetBundle;
		
		if(sceneBundleWWW.error == null)
		{
			InitSystemData.startDownStep = 4;
			InitSystemData.startDown = false;	
		}
		else
		{
			HttpClass.ShowRetry(this, "downloadScene");
		}
	}
	
	
	//model renderer
	
	void resetMaterials(GameObject prefab)
	{
		Debug.Log(prefab.name);
		foreach(Transform tf in prefab.transform.GetComponentsInChildren<Transform>())
		{
			Debug.Log("tf  " + tf.name);
			
			foreach(Material mat in tf.renderer.materials)
			{
				Debug.Log(mat.shader.name);
				
				// Reassigns the shader found by the material's own shader name, so the material
				// uses the shader available at runtime.
				mat.shader = Shader.Find(mat.shader.name);
			}
		}
	}
	public IEnumerator resetMaterial(GameObject prefab)
	{
		Renderer[] renders = prefab.transform.GetComponentsInChildren<Renderer>();
		foreach(Renderer renderer in renders)
		{
			foreach(Material mat in renderer.materials)
			{
				mat.shader = Shader.Find(mat.shader.name);
			}
		}
		// Ends in its first step, so all materials are reset before the coroutine yields control.
		yield break;
	}
}
