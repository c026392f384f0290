/*
 * Sizes and places an ad banner, keyed "yuans", behind a chosen panel. The placement is designed
 * for a 1080×1920 layout and then scaled to the real screen. A persistent singleton is reached
 * through Instance, and ShowYuans and CloseYansAd open and close the same key.
 */
using System.Collections.Generic;
using UnityEngine;
using Obdatec;
using Wb.Extend;

public class YuansRect : MonoBehaviour
{
    public enum Mode
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
        Left_Top,
        Right_Top,
        Left_Bottom,
        Right_Bottom
    }

    //用于记录屏幕适配的 
    //Uri适配1080*1920 
    private static float scaleV = 1f;
    private static float scaleH = 1f;
    //计算方式以Uri为基准适配
    //假设图片大小一样 如果横屏高度缩放了 
    //那么宽度肯定超出了屏幕 就需要换算 
    //超出部分  偏移计算  居中
    public static float offsetV = 0;
    public static float offsetH = 0;

    public static YuansRect Instance;
    private int Width = 900;
    private int Height = 650;
    private int UIWidth = 1080;
    private int UIHeight = 1920;
    private Vector2 LeftTop = new Vector2(-450, 260);

    /// <summary>
    /// Each array holds width, height, then the top-left x and y, all relative to the layout
    /// centre; a type missing here shows nothing.
    /// </summary>
    Dictionary<PanelType, int[]> DataDic = new Dictionary<PanelType, int[]>
    {
        { PanelType.ResultPanel, new int[] { 900, 650, -450, -93 } },
        { PanelType.UnLockItemPanel, new int[] { 750, 500, -375, -350 } },
        { PanelType.UnlockSkinPanel, new int[] { 750, 500, -375, -168 } },
        { PanelType.ExitPanel, new int[] { 900, 650, -450, -93 } },
        { PanelType.OfflinePanel, new int[] { 750, 500, -375, -350 } }
    };


    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // The last instance to wake becomes Instance and survives scene loads.
        Instance = this;
    }

    public Mode m_mode = Mode.None;

    public void ShowYuans(PanelType type)
    {


        if (DataDic.ContainsKey(type))
        {
            int[] data = DataDic[type];
            Width = data[0];
            Height = data[1];
            LeftTop = new Vector2(data[2], data[3]);

            // Width and height scale separately: at 720×1280 both are 0.6667, so ResultPanel
            // becomes 600×433 after the int casts truncate.
            float scalex = ((float)Screen.width / UIWidth);
            float scaley = ((float)Screen.height / UIHeight);

            int ShowWidth = (int)(Width * scalex);
            int ShowHeight = (int)(Height * scaley);

            // Tests whether the screen is wider than 9:16. For 1440×1920 the ratio is 1.333, which
            // takes this branch; exactly 1080×1920 gives 1 and takes the else branch.
            if (((float)Screen.width / 9 * 16 / Screen.height) > 1)
            {
                float scaleCur = ((float)Screen.width / 9 * 16 / Screen.height);
                scaleH = scaleCur;

            }
            else
            {
                float scaleCur = ((float)Screen.height / 16 * 9 / Screen.width);
                scaleV = scaleCur;
            }


            // Half the gap between the scaled and design sizes, negative on screens smaller than
            // the layout: at 720×1280, offsetV is -320.
            offsetV = ((UIHeight * scaley) - UIHeight) / 2;
            offsetH = ((UIWidth * scalex) - UIWidth) / 2;

            Vector2 offsetPos = new Vector2(0 , -offsetV);

            // The layout position is scaled as the sizes are: for ResultPanel at 720×1280 the y is
            // -62 + 320 + 960 = 1218, so the top passed below is 702.
            Vector2 RightTop = LeftTop * scaley + offsetPos + new Vector2(UIWidth / 2, UIHeight / 2);


            // Centres the banner horizontally in screen pixels: (720 - 600) / 2 = 60.
            int x = (Screen.width - ShowWidth) / 2;

            // Subtracting from UIHeight turns the upward layout y into a distance measured down
            // from the top.
            ADManager.Instance.OpenAd("yuans", ShowWidth, ShowHeight, x, UIHeight - (int)RightTop.y);
        }

    }


    public void CloseYansAd()
    {
        ADManager.Instance.CloseAd("yuans");
    }



    private void Update()
    {



    }
}
