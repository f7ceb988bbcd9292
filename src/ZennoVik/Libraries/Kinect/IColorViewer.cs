namespace ZennoVik.Libraries.Kinect
{
	/// <summary>
	/// Marks the assembly that shows the colour camera picture (ColorManager checks for it).
	/// </summary>
	public interface IColorViewer
	{
	}
}
