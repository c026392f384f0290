using System;
using System.Collections.Generic;
using TalroDor.Internal.Spline;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// One arm skin: the segment prefabs laid along the drawn spline and their order, the
    /// materials and colours given to them in turn, and the arm's scale.
    /// </summary>
    [Serializable]
    public class ElementSkinUpgrade
    {
        public List<GameObject> armsGameObjects = new List<GameObject>();
        public PREFAB_MODE prefabOrder;
        public List<Material> armsMaterials = new List<Material>();
        public List<Color> armsColors = new List<Color>();
        public Vector3 armScale = Vector3.one;
    }
}
