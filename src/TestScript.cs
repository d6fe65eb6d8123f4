using UnityEngine;
using System;//引用文本  
using System.Text;//UTF8编码  
using System.IO;//实现文件输出管理  

using UnityEngine.Events;

public class TestScript : MonoBehaviour 
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }

    public void ShowPlayerLog()
    {
    }

    public void Reset()
    {
        GameClient.Instance.PlayerData.CreatePlayerByNew(1);

    }

    public void Explore()
    {
        GameClient.Instance.PlayerData.GoToExplore(100);
        GameClient.Instance.PlayerData.GetExploreReward();
    }
}
