namespace Dravidor.Business.Geometry
{
	/// <summary>
	/// A point in 3-D space.
	/// </summary>
	public interface IPoint3d
	{
		double X { get; set; }
		double Y { get; set; }
		double Z { get; set; }
	}
}
