// Stand-in for Poly2Tri (a triangulation library that no registry serves): the polygon, hole and
// triangle classes the fog calls. The triangulation is handed on to NetTopologySuite's
// ConstrainedDelaunayTriangulator, with the holes as inner rings.
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.Polygon;

namespace Poly2Tri
{
	public class PolygonPoint
	{
		public double X, Y;

		public PolygonPoint(double x, double y) { X = x; Y = y; }
	}

	public class DelaunayTriangle
	{
		public PolygonPoint[] Points;
	}

	public class Polygon
	{
		internal List<PolygonPoint> points;
		internal List<Polygon> holes = new List<Polygon>();
		public List<DelaunayTriangle> Triangles = new List<DelaunayTriangle>();

		public Polygon(IList<PolygonPoint> points) { this.points = points.ToList(); }

		public void AddHole(Polygon hole) { holes.Add(hole); }
	}

	public static class P2T
	{
		static readonly GeometryFactory factory = new GeometryFactory();

		public static void Triangulate(Polygon polygon)
		{
			var shape = factory.CreatePolygon(Ring(polygon.points), polygon.holes.Select(h => Ring(h.points)).ToArray());
			Geometry result = ConstrainedDelaunayTriangulator.Triangulate(shape);
			polygon.Triangles = Enumerable.Range(0, result.NumGeometries)
				.Select(i => new DelaunayTriangle { Points = result.GetGeometryN(i).Coordinates.Take(3).Select(c => new PolygonPoint(c.X, c.Y)).ToArray() })
				.ToList();
		}

		// Consecutive points closer than 0.001 are one point: the fog's outlines give a turning
		// corner twice, once off by float noise.
		static LinearRing Ring(List<PolygonPoint> points)
		{
			var coordinates = new List<Coordinate>();
			foreach (PolygonPoint p in points)
			{
				var c = new Coordinate(p.X, p.Y);
				if (coordinates.Count == 0 || coordinates[coordinates.Count - 1].Distance(c) >= 0.001) coordinates.Add(c);
			}
			while (coordinates.Count > 1 && coordinates[coordinates.Count - 1].Distance(coordinates[0]) < 0.001) coordinates.RemoveAt(coordinates.Count - 1);
			coordinates.Add(coordinates[0]);
			return factory.CreateLinearRing(coordinates.ToArray());
		}
	}
}
