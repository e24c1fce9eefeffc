// Stand-in for Grasshopper's 2D Delaunay solver (Grasshopper.Kernel.Geometry), which is part of
// Grasshopper and not on this machine. It triangulates for real, by the Bowyer-Watson algorithm.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Geometry
{
    /// <summary> The X and Y of the given points, in their order. </summary>
    public class Node2List
    {
        internal readonly List<Point2d> Nodes;

        public Node2List(IEnumerable<Point3d> points) => Nodes = points.Select(p => new Point2d(p.X, p.Y)).ToList();

        public int Count => Nodes.Count;
    }
}

namespace Grasshopper.Kernel.Geometry.Delaunay
{
    /// <summary> A triangle, by node indices in counter-clockwise order. </summary>
    public class Face
    {
        public Face(int a, int b, int c)
        {
            A = a;
            B = b;
            C = c;
        }

        public int A { get; }

        public int B { get; }

        public int C { get; }
    }

    public static class Solver
    {
        /// <summary>
        /// Triangulates the nodes. Vertex i of the mesh is node i, at Z = 0, for every node; each
        /// Delaunay triangle is one face, and the faces are also put into the given list.
        /// </summary>
        public static Mesh Solve_Mesh(Node2List nodes, double jitter, ref List<Face> faces)
        {
            faces = Triangulate(nodes.Nodes);
            var mesh = new Mesh();
            foreach (Point2d node in nodes.Nodes)
            {
                mesh.Vertices.Add(node.X, node.Y, 0);
            }
            foreach (Face face in faces)
            {
                mesh.Faces.AddFace(face.A, face.B, face.C);
            }
            return mesh;
        }

        private static List<Face> Triangulate(List<Point2d> nodes)
        {
            var points = new List<Point2d>(nodes);
            // A triangle far larger than the nodes' extent holds them all; its corners go last.
            double minX = nodes.Min(p => p.X), maxX = nodes.Max(p => p.X), minY = nodes.Min(p => p.Y), maxY = nodes.Max(p => p.Y);
            double size = Math.Max(Math.Max(maxX - minX, maxY - minY), 1) * 1000, cx = (minX + maxX) / 2, cy = (minY + maxY) / 2;
            int n = nodes.Count;
            points.Add(new Point2d(cx - size, cy - size));
            points.Add(new Point2d(cx + size, cy - size));
            points.Add(new Point2d(cx, cy + size));
            var triangles = new List<Face> { new Face(n, n + 1, n + 2) };

            for (int i = 0; i < n; i++)
            {
                Point2d p = points[i];
                List<Face> bad = triangles.Where(t => InCircumcircle(points[t.A], points[t.B], points[t.C], p)).ToList();
                // The cavity's boundary: the edges of exactly one bad triangle, kept in their
                // counter-clockwise direction.
                var edges = bad.SelectMany(t => new[] { (t.A, t.B), (t.B, t.C), (t.C, t.A) }).ToList();
                var boundary = edges.Where(e => !edges.Contains((e.Item2, e.Item1))).ToList();
                triangles.RemoveAll(bad.Contains);
                triangles.AddRange(boundary.Select(e => new Face(e.Item1, e.Item2, i)));
            }
            return triangles.Where(t => t.A < n && t.B < n && t.C < n).ToList();
        }

        /// <summary> Whether d lies strictly inside the circle through the counter-clockwise a, b, c. </summary>
        private static bool InCircumcircle(Point2d a, Point2d b, Point2d c, Point2d d)
        {
            double ax = a.X - d.X, ay = a.Y - d.Y, bx = b.X - d.X, by = b.Y - d.Y, cx = c.X - d.X, cy = c.Y - d.Y;
            return (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay) > 0;
        }
    }
}
