using UnityEngine;


namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// Shows a field greyed out in the Inspector: a value the code keeps, not one to set by hand.
	/// </summary>
	public class ReadOnlyAttribute : PropertyAttribute
	{
	}
}
