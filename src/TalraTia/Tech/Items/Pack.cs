using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// A set of items with their amounts, shown with its own image and colour.
    /// </summary>
    [CreateAssetMenu(fileName = "Pack", menuName = "TalraTia/Items/Pack/Pack")]
    public class Pack : ScriptableObject
    {
        public int id;
        public string packName;
        public Sprite image;
        public Color color = Color.white;
        public List<PackContent> contents = new List<PackContent>();
    }
}
