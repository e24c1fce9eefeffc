using System.Drawing;
using System.Linq;
using Example;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace CanvasUtilities.Tests
{
    public class PointCloudToMeshTests
    {
        private readonly Host _host = new Host();

        private Mesh Solve(PointCloud cloud, Color? colour = null, Plane? plane = null)
        {
            GH_Component component = _host.Place(new DelaunayMeshComponent());
            if (colour != null)
            {
                _host.SetInput(component, 1, colour.Value);
            }
            if (plane != null)
            {
                _host.SetInput(component, 2, plane.Value);
            }
            // The cloud is set last, after the optional colour and plane, and the output is read
            // right after.
            _host.SetInput(component, 0, cloud);
            return (Mesh)component.Params.Output[0].VolatileData;
        }

        /// <summary> A square in the ZX plane with its centre raised along Y, each point coloured. </summary>
        private static PointCloud Square()
        {
            var cloud = new PointCloud();
            cloud.Add(new Point3d(0, 0, 0), Color.Red);
            cloud.Add(new Point3d(2, 0, 0), Color.Green);
            cloud.Add(new Point3d(0, 0, 2), Color.Blue);
            cloud.Add(new Point3d(2, 0, 2), Color.Yellow);
            // Off the ZX plane by 0.5; vertex 4 is the centre every triangle must use.
            cloud.Add(new Point3d(1, 0.5, 1), Color.White);
            return cloud;
        }

        [Fact]
        public void SquareWithItsCentreBecomesFourTrianglesColouredFromTheCloud()
        {
            Mesh mesh = Solve(Square());

            Assert.Equal(5, mesh.Vertices.Count);
            Assert.Equal(4, mesh.Faces.Count);
            Assert.All(mesh.Faces, face => Assert.True(face.IsTriangle));
            // Every triangle has the centre as a corner, and together they cover the square.
            Assert.All(mesh.Faces, face => Assert.Contains(4, new[] { face.A, face.B, face.C }));
            Assert.Equal(4, mesh.Faces.SelectMany(f => new[] { f.A, f.B, f.C }).Distinct().Count(i => i != 4));
            // Vertices keep the cloud's order, so colours match by index.
            Assert.Equal(new[] { Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.White }.Select(c => c.ToArgb()),
                mesh.VertexColors.Select(c => c.ToArgb()));
        }

        [Fact]
        public void FewerThanThreePointsGiveAnEmptyMesh()
        {
            // Two points give an empty mesh, not an error.
            var cloud = new PointCloud(new[] { new Point3d(0, 0, 0), new Point3d(1, 0, 1) });

            Mesh mesh = Solve(cloud);

            Assert.Empty(mesh.Vertices);
            Assert.Empty(mesh.Faces);
        }

        [Fact]
        public void AColourInputReplacesTheCloudsColours()
        {
            Mesh mesh = Solve(Square(), Color.FromArgb(10, 20, 30));

            Assert.Equal(5, mesh.VertexColors.Count);
            Assert.All(mesh.VertexColors, c => Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), c.ToArgb()));
        }

        [Fact]
        public void VerticesKeepTheirHeightAboveThePlaneAndTheCloudStaysWhereItWas()
        {
            // Heights 0.3, -0.2, 0.7 and 0.1 above WorldXY; four corners give two triangles.
            Point3d[] points = { new Point3d(0, 0, 0.3), new Point3d(3, 0, -0.2), new Point3d(0, 3, 0.7), new Point3d(3, 3, 0.1) };
            var cloud = new PointCloud(points);

            Mesh mesh = Solve(cloud, plane: Plane.WorldXY);

            Assert.Equal(2, mesh.Faces.Count);
            for (int i = 0; i < points.Length; i++)
            {
                Assert.True(points[i].DistanceTo(mesh.Vertices[i]) < 1e-6, $"vertex {i} is at {mesh.Vertices[i]}");
                // The input cloud itself must stay unmoved.
                Assert.Equal(points[i], cloud.PointAt(i));
            }
        }
    }
}
