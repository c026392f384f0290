// Stand-in for Procedural UI Image (UnityEngine.UI.ProceduralImage, a rounded-corner image plug-in,
// not available here): the modifier base class and its attribute; nothing is drawn. The game writes
// the attribute as [ProceduralImage.ModifierID(...)] inside this namespace, where ProceduralImage
// names the namespace itself, so no type of that name is declared here.
using System;

namespace UnityEngine.UI.ProceduralImage
{
    /// <summary>Names a modifier (shown in the plug-in's Inspector).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModifierIDAttribute : Attribute
    {
        public string Name { get; }

        public ModifierIDAttribute(string name) { Name = name; }
    }

    /// <summary>Gives the corner radii of the image on the same GameObject.</summary>
    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        [NonSerialized] Graphic graphic;

        protected Graphic _Graphic
        {
            get
            {
                if (graphic == null) graphic = GetComponent<Graphic>();
                return graphic;
            }
        }

        /// <summary>The radii of the four corners, in pixels.</summary>
        public abstract Vector4 CalculateRadius(Rect imageRect);
    }
}
