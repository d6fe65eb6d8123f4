using UnityEngine;
using UnityEngine.UI;

public class LoginView : BaseView
{
    private bool flag;

    /// <summary>
    /// 原型ID
    /// </summary>
    public int PlayerOriginID = 1;

    public void CreatePlayer()
    {
        if (flag)
        {
            return;
        }
        flag = true;
        CommonTool.ClickSoundEffect();
        GameClient.Instance.PlayerData.CreatePlayerByNew(PlayerOriginID);
        CloseSelf();
        GameApp.Instance.UIManager.OpenView<MainView>();
        GameClient.Instance.StoryManager.CheckStory(StroyKey.MainThread);
    }
}
