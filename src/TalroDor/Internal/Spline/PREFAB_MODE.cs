namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// Order in which a chain of prefabs is laid along a spline: in list order, back and forth, at
	/// random, or the first prefab at the start, the last at the end and the second in between.
	/// </summary>
	public enum PREFAB_MODE
	{
		ORDER,
		YOYO,
		RANDOM,
		STARTEND
	}
}
