namespace Dravidor.Business.Geometry
{
	/// <summary>
	/// A vector in 3-D space.
	/// </summary>
	public interface IVector3d
	{
		double X { get; set; }
		double Y { get; set; }
		double Z { get; set; }
	}
}
