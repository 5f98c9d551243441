/*
 * Checks Scavenger.Tools.Mesh, which gathers vertices, triangle indices, colours and UVs and
 * copies them into a Unity Mesh. Equal corners reuse one vertex unless shareVertices is off, a
 * repeated triangle can be recoloured in place, 2D points map onto the XZ plane with triangles put
 * in clockwise order, and a point becomes a small coloured triangle.
 */
using UnityEngine;
using Xunit;

public class MeshTests {

	[Fact]
	public void TrianglesShareVerticesAndCopyIntoAUnityMesh () {
		var mesh = new Scavenger.Tools.Mesh();
		Vector3 a = new Vector3(0, 0, 0), b = new Vector3(1, 0, 0), c = new Vector3(0, 0, 1), d = new Vector3(1, 0, 1);
		Assert.Equal(0, mesh.DrawTriangle(a, c, b));
		Assert.Equal(1, mesh.DrawTriangle(b, c, d, Color.red, Color.red, Color.red));
		// b and c are shared by both triangles, so four corners give four vertices.
		Assert.Equal(4, mesh.vertices.Count);
		Assert.Equal(new[] { 0, 1, 2, 2, 1, 3 }, mesh.triangles);
		// An existing triangle, named by its corners in any order, is only recoloured.
		Assert.Equal(0, mesh.DrawTriangle(b, a, c, Color.green, Color.green, Color.green, true));
		Assert.Equal(6, mesh.triangles.Count);
		Assert.Equal(new[] { Color.green, Color.green, Color.green, Color.red }, mesh.colors);
		mesh.SetUVsByVertex();
		var unityMesh = new Mesh();
		mesh.ApplyToMesh(unityMesh);
		Assert.Equal(mesh.vertices, unityMesh.vertices);
		Assert.Equal(mesh.triangles, unityMesh.triangles);
		// The UV at d, (1, 0, 1), is expected to be (1, 1).
		Assert.Equal(new Vector2(1, 1), unityMesh.uv[3]);
		Assert.Equal(4, unityMesh.colors.Length);
	}

	[Fact]
	public void TwoDimensionalTrianglesAreDrawnClockwise () {
		var mesh = new Scavenger.Tools.Mesh();
		Vector2 p1 = new Vector2(0, 0), p2 = new Vector2(1, 0), p3 = new Vector2(0, 1);
		Assert.False(mesh.IsClockWise(new[] { p1, p2, p3 }));
		mesh.Draw2DTriangle(p1, p2, p3);
		mesh.Draw2DTriangle(p1, p3, p2);
		Assert.Equal(new[] { 0, 1, 2, 0, 1, 2 }, mesh.triangles);
		// Both calls give indices 0, 1, 2 and vertex 1 is p3 on the XZ plane, so the first
		// triangle was reordered to run clockwise.
		Assert.Equal(new Vector3(0, 0, 1), mesh.vertices[1]);
		Assert.True(mesh.IsClockWise(new[] { p1, p3, p2 }));
	}

	[Fact]
	public void PointsAreSmallColouredTrianglesAndUnsharedVerticesRepeat () {
		var mesh = new Scavenger.Tools.Mesh();
		mesh.shareVertices = false;
		Assert.Equal(0, mesh.DrawPoint(new Vector2(5, 5), Color.red, false, 1f));
		Assert.Equal(new Vector3(5, 0, 6), mesh.vertices[0]);
		Assert.Equal(new[] { Color.red, Color.red, Color.red }, mesh.colors);
		mesh.DrawTriangle(mesh.vertices[0], mesh.vertices[1], mesh.vertices[2]);
		// With sharing off, redrawing three existing corners adds three new vertices.
		Assert.Equal(6, mesh.vertices.Count);
		mesh.FakeUVs();
		Assert.Equal(6, mesh.uvs.Count);
	}
}
