// Stand-in for the DisplayMetricsAndroid script (the Android display size in pixels), which is not
// in this repository: the stand-in screen's size.
using UnityEngine;

public static class DisplayMetricsAndroid
{
    public static int HeightPixels { get { return Screen.height; } }
    public static int WidthPixels { get { return Screen.width; } }
}
