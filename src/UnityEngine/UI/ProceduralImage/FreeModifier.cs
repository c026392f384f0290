/*
 * Procedural image modifier with a separate corner radius in each Vector4 component, returned
 * unchanged whatever the image rect.
 */
namespace UnityEngine.UI.ProceduralImage
{
	[ProceduralImage.ModifierID ("Free")]
	public class FreeModifier : ProceduralImageModifier
	{
		[SerializeField]
		private Vector4 radius;
		public Vector4 Radius
		{
			get { return radius; }
			// Setting the radius marks the graphic's vertices dirty, so the shape is rebuilt.
			set { 
                radius = value;
				_Graphic.SetVerticesDirty ();
			}
		}



        public override Vector4 CalculateRadius (Rect imageRect)
		{
			return radius;
		}

        /// <summary>
        /// Editor validation clamps each corner radius to zero or more.
        /// </summary>
        protected void OnValidate()
        {
			radius.x = Mathf.Max (0, radius.x);
			radius.y = Mathf.Max (0, radius.y);
			radius.z = Mathf.Max (0, radius.z);
			radius.w = Mathf.Max (0, radius.w);
        }

    }
}
