using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// A pack sold in the shop.
    /// </summary>
    [CreateAssetMenu(fileName = "Bundle", menuName = "TalraTia/Items/Pack/Bundle")]
    public class Bundle : Pack
    {
    }
}
