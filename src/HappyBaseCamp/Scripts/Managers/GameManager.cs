/*
 * Persistent singleton that drives the lifecycle of ResourcesManager, AudioManager and
 * HttpMessage: it initializes them, refreshes them every frame from Update, and disposes them when
 * destroyed. In Debug mode initialization happens in Start; otherwise Start asks the Android side
 * for credentials, and OnInit runs only when SDKSend_GetAuthTokenAndUserID receives them. It also
 * lends its coroutine runner to code that is not a MonoBehaviour and loads scenes by enum name. It
 * wraps Android requests in coroutines and, in Debug mode, maps keys to guide steps, scene jumps
 * and test popups.
 */
using System.Collections;
using Candy;
using UnityEngine.SceneManagement;
using UnityEngine;
using Debug = Candy.Debug;

/// <summary> 游戏主管理器 </summary>
public class GameManager : MonoSingleton<GameManager>
{

	// 创建
	public override void OnCreate()
	{
		base.OnCreate();
	}

	// 初始化
	public override void OnInit()
	{
		base.OnInit();

		// The template singleton is fetched first and the result discarded, so it exists before
		// the other managers initialize.
		ReadTemplate.getInstance();

		Singleton<ResourcesManager>.Instance.OnInit();
		Singleton<AudioManager>.Instance.OnInit();
		Singleton<HttpMessage>.Instance.OnInit();
	}

	// 刷新
	public override void OnRefresh()
	{
		base.OnRefresh();

		Singleton<ResourcesManager>.Instance.OnRefresh();
		Singleton<AudioManager>.Instance.OnRefresh();
		Singleton<HttpMessage>.Instance.OnRefresh();
	}

	// 销毁
	public override void OnDispose()
	{
		Singleton<AudioManager>.Instance.OnDispose();
		Singleton<ResourcesManager>.Instance.OnDispose();
		Singleton<HttpMessage>.Instance.OnDispose();

		base.OnDispose();
	}

	private void Awake()
	{
		// 编辑器设置
		this.name = "GameManager";

		// Keeps this object, and with it the per-frame refresh, alive across the scene loads
		// started by LoadingScene.
		DontDestroyOnLoad(this);
	}

	void Start()
	{
		if(GlobalDefine.MODE_ENVIRONMENT == EEnvironmentMode.Debug)
        {
			this.OnInit();
        }else
        {
			SDKAndroid.Request_GetAuthTokenAndUserID();
        }

	}

	void Update()
	{
		// OnRefresh runs every frame from the first Update, including frames before OnInit has run
		// on the SDK path.
		this.OnRefresh();

		if (GlobalDefine.MODE_ENVIRONMENT == EEnvironmentMode.Debug)
		{
			// 更多引导
			if (Input.GetKeyDown(KeyCode.LeftControl))
            {
				Singleton<HttpMessage>.Instance.NewStep(ENoviceGuidanceStep.S9_Shopping);
			}

			if (Input.GetKeyDown(KeyCode.Space))
            {
				Singleton<HttpMessage>.Instance.NewStep(ENoviceGuidanceStep.Finished);
			}

			if (Input.GetKeyDown(KeyCode.LeftShift))
            {
				Singleton<HttpMessage>.Instance.NewStep(ENoviceGuidanceStep.Unfinished);
			}

			if (Input.GetKeyDown(KeyCode.RightShift))
            {
				Singleton<HttpMessage>.Instance.NewStep(ENoviceGuidanceStep.S14_ToBaseCamp);
			}

			// 返回起始场景
			if (Input.GetKeyDown(KeyCode.UpArrow))
            {
				MonoSingleton<GameManager>.Instance.StartInnerCoroutine(MonoSingleton<GameManager>.Instance.LoadingScene(EScene.Splash));
            }

			// 跳转场景进入主场景
			if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				if (MonoSingleton<GameManager>.Instance != null)
				{
					MonoSingleton<GameManager>.Instance.StartInnerCoroutine(MonoSingleton<GameManager>.Instance.LoadingScene(EScene.Main));
				}
			}

			// 测试播放音频
			if (Input.GetKeyDown(KeyCode.S))
			{
				Singleton<ResourcesManager>.Instance.Loading<AudioClip>($"Audio/GameSounds/sou_ClickBuilding",
					(o) =>
					{
							Singleton<AudioManager>.Instance.PlayMultipleSound(o);
    				});
			}

			// 测试购买消息弹框
			if (Input.GetKeyDown(KeyCode.M))
            {
				MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true, string.Format(ETipsContent.BuyLockBuilding.GetContent(), 100), ETipsType.Error, 2.0f, () =>
				{
					Debug.Log("回调完成！");
				});
			}
			
			// 测试视频播放错误弹框
			if (Input.GetKeyDown(KeyCode.N))
            {
				MonoSingleton<UISystemMain>.Instance.UIMessageBox.Show(true,
				EMessageBoxType.eVideoPlayingError.GetTitle(),
				EMessageBoxType.eVideoPlayingError.GetContent(),
				EMessageBoxType.eVideoPlayingError.GetButtonName(),
				() =>
				{
					MonoSingleton<GameManager>.Instance.StartInnerCoroutine(MonoSingleton<GameManager>.Instance.SDKRequest_QuitUnity());
				});
			}

		}
	}

	void OnDestroy()
	{
		this.OnDispose();
	}

	public Coroutine StartInnerCoroutine(IEnumerator e)
	{
		// Returns null for a null enumerator, so callers can still yield on the result, which then
		// waits one frame.
		if (e != null)
		{
			return StartCoroutine(e);
		}

		return null;
	}

	public void StopInnerCoroutine(IEnumerator e)
	{
		if (e != null)
		{
			// StopCoroutine with an enumerator only stops it if it is the same instance that was
			// passed to StartInnerCoroutine.
			StopCoroutine(e);
		}
	}

	public IEnumerator LoadingScene(EScene scene)
	{
		// The enum name is the scene name. Main loads after one frame, Selecting after one second
		// and Splash at once; any other value loads nothing.
		if (scene == EScene.Main)
		{
			// 直接加载配置文件中的场景
			yield return null;
			SceneManager.LoadScene(scene.ToString());
		}
		else if (scene == EScene.Selecting)
		{
			// 通过 Level 加载对应场景
			yield return new WaitForSeconds(1.0f);
			SceneManager.LoadScene(scene.ToString());
		}
		else if (scene == EScene.Splash)
        {
			SceneManager.LoadScene(scene.ToString());
		}
	}
	
	// 请求退出Unity
	public IEnumerator SDKRequest_QuitUnity()
	{
		if (Singleton<AudioManager>.Instance != null)
		{
			Singleton<AudioManager>.Instance.Clear();
		}

		//先加载场景防止草地，生成闪烁
		if (MonoSingleton<GameManager>.Instance != null)
		{
			// The Splash branch has no yield, so the started coroutine calls LoadScene
			// immediately, before resources are unloaded.
			MonoSingleton<GameManager>.Instance.StartInnerCoroutine(MonoSingleton<GameManager>.Instance.LoadingScene(EScene.Splash));
		}
		if (Singleton<ResourcesManager>.Instance != null)
		{
			Singleton<ResourcesManager>.Instance.Unloading();
		}
		// WaitForSeconds uses scaled time, so the 0.1 s before the Java quit call stretches if
		// Time.timeScale is lowered.
		yield return new WaitForSeconds(0.1f);
		SDKAndroid.Request_UnityQuit();
	}

	// 请求加载宠物太空项目
	public IEnumerator SDKRequest_LoadPetSpaceProject()
	{
		// Each SDK request waits one frame before calling into Java.
		yield return null;
		SDKAndroid.Request_LoadPetSpaceProject();
	}
	
	// 请求跳转至H5活动页面
	public IEnumerator SDKRequest_JumpToHM5Activity(string url)
	{
		yield return null;
		SDKAndroid.Request_JumpToHM5Activity(url);
		yield break;
	}
	
	// 请求打开商店
	public IEnumerator SDKRequest_ShowShop()
	{
		yield return null;
		SDKAndroid.Request_ShowShop();
		yield break;
	}
	
	// 发送进入Unity场景
	public void SDKSend_UnityEnterScene(string msg)
	{
		Debug.Log(">>>>>>>>>>>>>>进入Unity场景。msg:" + msg);
	}
	
	// 发送Unity进入后台
	public void SDKSend_UnityEnterBackground(string msg)
	{
		Debug.Log(">>>>>>>>>>>>>>Unity进入后台。msg:" + msg);
	}
	
	// 发送Unity进入前台
	public void SDKSend_UnityEnterForeground(string msg)
	{
		Debug.Log(">>>>>>>>>>>>>>Unity进入前台。msg:" + msg);
	}
	
	// 发送打开商店
	public void SDKSend_ShowShop(string msg)
	{
		Debug.Log(">>>>>>>>>>>>>>Unity打开商店。msg:" + msg);
		// The shop is fetched and shown only when HttpMessage, UISystemMain and its UIShop all
		// exist.
		if (Singleton<HttpMessage>.Instance != null && Candy.MonoSingleton<UISystemMain>.Instance != null && Candy.MonoSingleton<UISystemMain>.Instance.UIShop != null)
        {
			Singleton<HttpMessage>.Instance.GetBuildShop();
			Candy.MonoSingleton<UISystemMain>.Instance.UIShop.Show(true);
		}
	}
	
	// 发送用户信息
	public void SDKSend_GetAuthTokenAndUserID(string info)
	{
		Debug.Log(">>>>>>>>>>>>>>获取玩家信息。");
		SDKAndroid.Send_GetAuthTokenAndUserID(info);
		// OnInit runs even when Send_GetAuthTokenAndUserID rejected the string, in which case
		// CommData keeps its previous values.
		OnInit();
	}
}
