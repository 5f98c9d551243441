using System.Collections.Generic;

using UnityEngine;

//! \brief Class providing easy access to meshes
namespace Scavenger.Tools
{
    /// <summary>
    /// Builds flat meshes as plain lists, then copies them into a Unity mesh with ApplyToMesh.
    /// Triangle points lie in the XZ plane with y set to 0.
    /// </summary>
    public class Mesh
    {
        public List<Vector3> vertices;
        public Dictionary<Vector3, int> verticesTable;
        public List<Vector3> normals;
        public List<int> triangles;
        public List<Color> colors;
        public List<Vector2> uvs;
        public bool shareVertices = true;
        /// <summary>
        /// Maps each triangle's centroid to its triangle index, so that DrawTriangle with
        /// triangleExists can find that triangle again from its three corners.
        /// </summary>
        public Dictionary<Vector3, int> triangleCenters;

        public Mesh()
        {
            vertices         = new List<Vector3>();
            verticesTable    = new Dictionary<Vector3, int>();
            normals          = new List<Vector3>();
            triangles        = new List<int>();
            colors           = new List<Color>();
            uvs              = new List<Vector2>();
            triangleCenters  = new Dictionary<Vector3, int>();
        }

        public void FakeUVs()
        {
            for (int _i = 0; _i < vertices.Count; _i++)
                uvs.Add(Vector2.zero);
        }

        public void SetUVsByVertex()
        {
            for (int _i = 0; _i < vertices.Count; _i++)
                uvs.Add(new Vector2(vertices[_i].x, vertices[_i].z));
        }

        /// <summary>
        /// Sums the sign of the cross product at each corner of the polygon. A negative sum means
        /// clockwise, and a sum of zero, as with collinear points, is also reported as clockwise.
        /// </summary>
        public bool IsClockWise(Vector2[] p)
        {
            int i, j, k;
            int count = 0;
            double z;
            int N = p.Length;

            for (i = 0; i < N; i++)
            {
                j = (i + 1) % N;
                k = (i + 2) % N;
                z = ((p[j].x - p[i].x) * (p[k].y - p[j].y));
                z -= ((p[j].y - p[i].y) * (p[k].x - p[j].x));
                if (z < 0)
                    count--;
                else if (z > 0)
                    count++;
            }
            // A positive count means counter-clockwise. Example: (0,0),(1,0),(0,1) gives +1 at
            // each corner, so the result is false.
            if (count > 0) return false;
            else if (count < 0) return true;
            else return true;
        }

        //! \brief Copies mesh data to a Unity 3D's mesh
        //!
        //! Practically everything how about to mesh is passed to its
        //! vertices, triangles, colors and uv's.
        public void ApplyToMesh(UnityEngine.Mesh m)
        {
            // Clear comes first so that a shorter vertex array can't leave stale triangles
            // pointing past its end.
            m.Clear();
            m.vertices  = vertices.ToArray();
            m.normals   = normals.ToArray();
            m.triangles = triangles.ToArray();
            m.colors    = colors.ToArray();
            m.uv        = uvs.ToArray();
            // Any normals added to the list are overwritten here.
            m.RecalculateNormals();
            m.RecalculateBounds();
        }

        //! \brief Shares common vertex instance in a mesh
        //!
        //! When stream is created to a mesh, each vertex in the stream occupies its
        //! slot in the vertices array list. This does not exactly produce an expected result,
        //! particularly regarding consumption of memory when vertex really have near neighbors
        //! forming a lot of triangles.
        //!
        //! In this function, the existence of a vertex in a mesh is checked, by using
        //! any kind of search container. If the vertex does not exist, it's created;
        //! otherwise, its instance is obtained from the search container.
        public int AddVertex(Vector3 vertex)
        {
            // -1 marks "not found". When sharing is off, every call appends a new vertex.
            int newVertexID = -1;
            if (shareVertices)
            {
                int tableIndex;
                // Lookup uses exact Vector3 equality, so points that differ by rounding are not
                // merged.
                if (verticesTable.TryGetValue(vertex, out tableIndex))
                    newVertexID = tableIndex;
            }
            if (newVertexID == -1)
            {
                vertices.Add(vertex);
                newVertexID = vertices.Count - 1;
                if (shareVertices)
                    verticesTable.Add(vertex, newVertexID);
            }
            return newVertexID;
        }

        //! \brief Draws a sample triangle
        public int DrawPoint(Vector2 point, Color color, bool triangleExists = false,
            float size = 200.0f)
        {
            int v1 = AddVertex(new Vector3(point.x, 0, point.y + size));
            int v2 = AddVertex(new Vector3(point.x + size, 0, point.y - size));
            int v3 = AddVertex(new Vector3(point.x - size, 0, point.y - size));
            if (!triangleExists)
            {
                triangles.Add(v1);
                triangles.Add(v2);
                triangles.Add(v3);
            }
            // A color is assigned by position. This assumes each new vertex index equals
            // colors.Count, which holds only while colors and vertices grow together.
            if (colors.Count > v1) colors[v1] = color; else colors.Add(color);
            if (colors.Count > v2) colors[v2] = color; else colors.Add(color);
            if (colors.Count > v3) colors[v3] = color; else colors.Add(color);
            // Returns the index of the last triangle in the list. If triangleExists is set and no
            // triangle was ever added, this is -1.
            return (triangles.Count - 3) / 3;
        }

        //! \brief Draws a 2D triangle
        //!
        //! Check if triangle is clockwise or counter-clockwise,
        //! then infer if we should take counter-clockwise or clockwise order
        //! from the triangle.
        public int Draw2DTriangle(Vector2 p1, Vector2 p2, Vector2 p3)
        {
            return Draw2DTriangle(p1, p2, p3, Color.black, Color.black, Color.black);
        }

        //! \brief Draws a 2D triangle
        //!
        //! Check if triangle is clockwise or counter-clockwise,
        //! then infer if we should take counter-clockwise or clockwise order
        //! from the triangle.
        public int Draw2DTriangle(Vector2 p1, Vector2 p2, Vector2 p3, Color color1,
            Color color2, Color color3, bool triangleExists = false)
        {
            // check orientation
            if (!IsClockWise(new Vector2[] { p1, p2, p3 }))
                return DrawTriangle(
                    new Vector3(p1.x, 0, p1.y),
                    new Vector3(p3.x, 0, p3.y),
                    new Vector3(p2.x, 0, p2.y),
                    color1, color3, color2, triangleExists
                );
            else
                return DrawTriangle(
                    new Vector3(p1.x, 0, p1.y),
                    new Vector3(p2.x, 0, p2.y),
                    new Vector3(p3.x, 0, p3.y),
                    color1, color2, color3, triangleExists
                );
        }

        //! \brief Draws a triangle
        public int DrawTriangle(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            return DrawTriangle(p1, p2, p3, Color.black, Color.black, Color.black);
        }

        /// <summary>
        /// Returns the triangle index. If triangleExists is set, the triangle must already be in
        /// triangleCenters, or the dictionary lookup throws KeyNotFoundException.
        /// </summary>
        public int DrawTriangle(Vector3 p1, Vector3 p2, Vector3 p3, Color color1,
            Color color2, Color color3, bool triangleExists = false)
        {
            int v1, v2, v3;
            int triangleCenter;
            if (triangleExists)
            {
                // Exact float centroid key. The points must be given as they were when first
                // added, in any order, since the sum is the same.
                triangleCenter = triangleCenters[(p1 + p2 + p3) / 3.0f];
                v1 = triangles[triangleCenter * 3];
                v2 = triangles[triangleCenter * 3 + 1];
                v3 = triangles[triangleCenter * 3 + 2];
            }
            else
            {
                v1 = AddVertex(p1);
                v2 = AddVertex(p2);
                v3 = AddVertex(p3);
                triangles.Add(v1);
                triangles.Add(v2);
                triangles.Add(v3);
                // A later triangle with the same centroid overwrites the earlier entry.
                triangleCenter = (triangles.Count - 3) / 3;
                if (!triangleExists)
                    triangleCenters[(p1 + p2 + p3) / 3.0f] = triangleCenter;
            }

            // Grows colors by at most one slot per vertex. This relies on new vertex IDs arriving
            // in order, as AddVertex appends them.
            if (colors.Count <= v1) colors.Add(color1);
            if (colors.Count <= v2) colors.Add(color2);
            if (colors.Count <= v3) colors.Add(color3);
            colors[v1] = color1;
            colors[v2] = color2;
            colors[v3] = color3;
            return triangleCenter;
        }
    }
}
