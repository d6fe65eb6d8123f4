/*
 * Swaps the sprite shown by Img at runtime: pressing A or S loads a different sprite from
 * Resources by path, logs whether the load returned null, and sets it as the Image's override
 * sprite.
 */
using UnityEngine;
using System;//引用文本  
using System.Text;//UTF8编码  
using System.IO;//实现文件输出管理  
using UnityEngine.UI;

public class TT : MonoBehaviour
{
    public Image Img;
    public Sprite spr1;
    public Sprite spr2;
    public Sprite sp3;

    public void Start()
    {

    }

    public string[] value;

    public enum MyEnum
    {
        Own = 1,
        You,
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            // The as-cast yields null if the asset is missing or not a Sprite, and that null is
            // still assigned.
            sp3 = Resources.Load("UI/Stage/Stage_Castle_01", typeof(Sprite)) as Sprite;
            Debug.Log(sp3 == null);
            Img.overrideSprite = sp3;

        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            sp3 = Resources.Load("UI/Stage/Stage_Village_01", typeof(Sprite)) as Sprite;
            Debug.Log(sp3 == null);
            Img.overrideSprite = sp3;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {

        }



    }


}
