namespace TalroDor.Internal.Spline
{
	/// <summary>
	/// The kind of change a ListChangedEventArgs describes.
	/// </summary>
	public enum ListChangeType
	{
		Add,
		Remove
	}
}
