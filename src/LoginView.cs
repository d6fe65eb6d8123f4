/*
 * On a button press, creates a new player from origin PlayerOriginID, then shows the main view and
 * checks the main story.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginView : BaseView
{
    /// <summary>
    /// Set on the first call, so repeated clicks cannot create the player twice.
    /// </summary>
    private bool m_created;

    /// <summary>
    /// 原型ID
    /// </summary>
    public int PlayerOriginID = 1;

    public void CreatePlayer()
    {
        if (m_created)
        {
            return;
        }
        m_created = true;
        CommonTool.ClickSoundEffect();
        GameClient.Instance.PlayerData.CreatePlayerByNew(PlayerOriginID);
        CloseSelf();
        GameApp.Instance.UIManager.OpenView<MainView>();
        GameClient.Instance.StoryManager.CheckStory(StroyKey.MainThread);
    }
}
