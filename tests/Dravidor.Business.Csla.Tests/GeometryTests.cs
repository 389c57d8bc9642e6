/*
 * Tests the geometry business objects: points and vectors built from values and copied, point
 * collections filled from arrays or null and extended, and coordinate systems of an origin plus
 * three axes. Each check reads the comma-separated Display strings or the raw components.
 */
using System.Globalization;
using System.Linq;
using Dravidor.Business.Csla;
using Xunit;

namespace Dravidor.Business.Csla.Tests
{
	public class GeometryTests
	{
		public GeometryTests()
		{
			// xUnit builds a new instance for each test, so this runs before every test and keeps
			// decimal separators in Display strings as ".", whatever the machine's culture.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}

		[Fact]
		public void PointAndVector_AreMadeCopiedAndShown()
		{
			SolvitixPoint point = SolvitixPoint.GetSolvitixPoint(1.5, 2.0, 3.14159);
			// With these inputs, 2.0 shows as "2" and 3.14159 as "3.14".
			Assert.Equal("1.5, 2, 3.14", point.Display);
			Assert.Equal("1.5, 2, 3.14", SolvitixPoint.GetSolvitixPoint(point).Display);
			SolvitixPoint copy = SolvitixPoint.NewSolvitixPoint();
			Assert.Equal("0, 0, 0", copy.Display);
			copy.CopyFrom(point);
			// The copy keeps the full 3.14159, so only Display shortens the value.
			Assert.Equal((1.5, 2.0, 3.14159), (copy.X, copy.Y, copy.Z));

			SolvitixVector vector = SolvitixVector.GetSolvitixVector(0, -1, 0.5);
			Assert.Equal("0, -1, 0.5", vector.Display);
			SolvitixVector vectorCopy = SolvitixVector.NewSolvitixVector();
			Assert.Equal("0, 0, 0", vectorCopy.Display);
			vectorCopy.CopyFrom(vector);
			Assert.Equal((0.0, -1.0, 0.5), (vectorCopy.X, vectorCopy.Y, vectorCopy.Z));
		}

		[Fact]
		public void Points_AreFilledCopiedAndAdded()
		{
			SolvitixPoints points = SolvitixPoints.GetPoints(new[] { SolvitixPoint.GetSolvitixPoint(1, 2, 3), SolvitixPoint.GetSolvitixPoint(4, 5, 6) });
			Assert.Equal(new[] { "1, 2, 3", "4, 5, 6" }, points.Select(p => p.Display));
			Assert.Empty(SolvitixPoints.GetPoints(null));

			var copies = points.ToList<SolvitixPoint>();
			copies[0].X = 9;
			// Setting X on a listed item must leave the collection's first point at 1.
			Assert.Equal(1, points[0].X);
			Assert.Equal("4, 5, 6", copies[1].Display);

			SolvitixPoints added = SolvitixPoints.NewPoints();
			Assert.Empty(added);
			SolvitixPoint point = added.AddNew();
			Assert.Same(point, Assert.Single(added));
			Assert.Equal("0, 0, 0", point.Display);
		}

		[Fact]
		public void Coordinates_AreMadeShownAndCopied()
		{
			SolvitixCoordinates empty = SolvitixCoordinates.NewSolvitixCoordinates();
			Assert.Equal("0, 0, 0", empty.OriginDisplay);
			Assert.Equal("0, 0, 0", empty.ZAxisDisplay);

			// The twelve numbers are read in threes: origin, then the X, Y and Z axes.
			SolvitixCoordinates coordinates = SolvitixCoordinates.GetSolvitixCoordinates(1, 2, 3, 1, 0, 0, 0, 1, 0, 0, 0, 1);
			Assert.Equal(new[] { "1, 2, 3", "1, 0, 0", "0, 1, 0", "0, 0, 1" },
				new[] { coordinates.OriginDisplay, coordinates.XAxisDisplay, coordinates.YAxisDisplay, coordinates.ZAxisDisplay });

			SolvitixPoint origin = empty.Origin;
			SolvitixVector yAxis = empty.YAxis;
			empty.CopyFrom(coordinates);
			// CopyFrom writes values into the existing origin and axes and keeps the same objects,
			// so references taken earlier stay valid.
			Assert.Same(origin, empty.Origin);
			Assert.Same(yAxis, empty.YAxis);
			Assert.Equal(new[] { "1, 2, 3", "1, 0, 0", "0, 1, 0", "0, 0, 1" },
				new[] { empty.OriginDisplay, empty.XAxisDisplay, empty.YAxisDisplay, empty.ZAxisDisplay });
		}
	}
}
