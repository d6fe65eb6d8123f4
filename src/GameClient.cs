/*
 * Lazily created singleton that holds the shared PlayerData, ExploreManager and StoryManager. Init
 * must run before GameUpdate: it loads every config table, creates any missing managers, and opens
 * the login view. GameUpdate then advances the player's time each call.
 */
using UnityEngine;


public class GameClient {
    private static GameClient m_instance;
    public ExploreManager ExploreManager;
    public PlayerData PlayerData;
    public StoryManager StoryManager;

    public static GameClient Instance
    {
        get {
            if (m_instance == null)
            {
                // Created on first access to Instance, with no other setup; Init has to be called
                // separately.
                m_instance = new GameClient();
            }

            return m_instance;
        }

    }
    
    public void Init()
    {
        PreloadingXml();
        // Members that already exist are kept, so calling Init again only reloads the config
        // tables and reopens the login view.
        if (this.PlayerData == null)
        {
            this.PlayerData = new PlayerData();
        }
        if (this.ExploreManager == null)
        {
            this.ExploreManager = new ExploreManager();
        }
        
        if (this.StoryManager == null)
        {
            this.StoryManager = new StoryManager();
        }
        GameApp.Instance.UIManager.OpenView<LoginView>(null);
    }

    public void GameStart() {
    }

    public void GameUpdate()
    {
        PlayerData.UpdatePlayerTime();
    }

    /// <summary>
    /// Loads each config table that the GetDataByID lookups, such as those in ExploreManager, read
    /// from. It must finish before any of those lookups run.
    /// </summary>
    void PreloadingXml()
    {
        TextConfigInfo.Instance.LoadData();
        AdventureConfigInfo.Instance.LoadData();
        EnemyConfigInfo.Instance.LoadData();
        EquipConfigInfo.Instance.LoadData();
        ItemConfigInfo.Instance.LoadData();
        MapConfigInfo.Instance.LoadData();
        PackConfigInfo.Instance.LoadData();
        PlanConfigInfo.Instance.LoadData();
        PlayerClassConfigInfo.Instance.LoadData();
        PlayerOriginConfigInfo.Instance.LoadData();
        TreasureConfigInfo.Instance.LoadData();
        SkillConfigInfo.Instance.LoadData();
        SupplyConfigInfo.Instance.LoadData();
    }
}
