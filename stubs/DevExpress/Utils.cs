// Stand-in for DevExpress Reporting (written for this project; not the vendor's code).
using System.Drawing;

namespace DevExpress.Utils
{
	/// <summary>
	/// A point with float coordinates, used for control locations.
	/// </summary>
	public struct PointFloat
	{
		public PointFloat(float aX, float aY)
		{
			X = aX;
			Y = aY;
		}

		public PointFloat(PointF aPoint) : this(aPoint.X, aPoint.Y)
		{
		}

		public float X { get; set; }

		public float Y { get; set; }
	}
}
