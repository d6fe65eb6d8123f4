/*
 * The first GameApp to wake becomes Instance and survives scene loads. It builds the loader, save,
 * UI, event and audio managers, reusing any already assigned or attached. It then takes
 * GameClient.Instance, initialises audio and then the client, and forwards every frame's Update to
 * GameClient.GameUpdate.
 */
using UnityEngine;

/// <summary>
/// REMARK 应用入口
/// </summary>

public class GameApp : MonoBehaviour
{
    public static GameApp Instance;
    public GameClient GameClient;
    public SaveManager SaveManager;
    public SteamingAssetsLoader SteamingAssetsLoader;
    public UIManager UIManager;
    public EventManager EventManager;
    public AudioManager AudioManager;

    #region 生命周期
    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(transform.gameObject);
            Init();
        }
        else
        {
            // Only this duplicate component is destroyed; its GameObject and other components
            // remain.
            Destroy(this);
        }
    }
    void Init()
    {
        // The loader is set up first, and the table classes reach it through
        // GameApp.Instance.SteamingAssetsLoader.
        if (!SteamingAssetsLoader)
        {
            SteamingAssetsLoader = GetComponent<SteamingAssetsLoader>();
            if (!SteamingAssetsLoader)
            {
                SteamingAssetsLoader = gameObject.AddComponent<SteamingAssetsLoader>();
            }
        }

        #region 管理器初始化
        //初始化存档管理
        if (SaveManager == null)
        {
            SaveManager = new SaveManager();
        }
        //初始化界面管理
        if (UIManager == null)
        {
            UIManager = new UIManager();
        }
        //初始化事件管理
        if (EventManager == null)
        {
            EventManager = new EventManager();
        }
        //初始化音频管理
        if (!AudioManager)
        {
            AudioManager = GetComponent<AudioManager>();
            if (!AudioManager) {
                AudioManager = gameObject.AddComponent<AudioManager>();
            }
          }
        #endregion

        //客户端初始化
        GameClient = GameClient.Instance;
        //初始化组件
        ComponentInit();
    }

    void ComponentInit()
    {
        AudioManager.Init();
        GameClient.Init();
    }
    void Update () {
        //驱动游戏核心运行
        GameClient.GameUpdate();
    }
    #endregion
}
