namespace Obdatec
{
    /// <summary>
    /// One game of the cross-promotion list that PushItem shows: the address of its icon (or video).
    /// </summary>
    [System.Serializable]
    public class XYXItem
    {
        public string icon;
    }
}
