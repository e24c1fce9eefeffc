/*
 * Builds a Delaunay triangle mesh from a point cloud as a Grasshopper component. Each solve reads
 * the cloud, an optional colour and a plane, and moves the points so that plane lies on world XY.
 * It then triangulates the points by their X and Y, colours the vertices and moves the mesh back
 * onto the plane. The plane and face list are fields kept between solves, and the plane is reset
 * at the start of each solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Rhino.Geometry;
using Delaunay = Grasshopper.Kernel.Geometry.Delaunay;

namespace CanvasUtilities {
    public class DelaunayMeshComponent : GH_Component {
        private Plane plane = Plane.WorldZX;
        /// <summary>
        /// Filled by reference by the solver on each triangulation; no other code in this class
        /// reads it.
        /// </summary>
        private List<Delaunay.Face> faces = new List<Delaunay.Face>();

        public DelaunayMeshComponent()
          : base(ComponentStrings.Get30(),
            ComponentStrings.Get30(),
                 ComponentStrings.Get31(),
                 ComponentStrings.Get32(),
                 ComponentStrings.Get33()) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddGenericParameter(ComponentStrings.Get34(), ComponentStrings.Get35(), ComponentStrings.Get36(), GH_ParamAccess.item);
            pManager.AddColourParameter(ComponentStrings.Get37(), ComponentStrings.Get38(), ComponentStrings.Get37(), GH_ParamAccess.item);
            pManager.AddPlaneParameter(ComponentStrings.Get39(), ComponentStrings.Get40(), ComponentStrings.Get39(), GH_ParamAccess.item, plane);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddMeshParameter(ComponentStrings.Get41(), ComponentStrings.Get42(), ComponentStrings.Get41(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            var color = Color.OrangeRed;
            var cloud = new PointCloud();
            var mesh = new Mesh();

            // Reset so that a solve whose plane input gives no data uses WorldZX, not the plane
            // left over from the previous solve.
            plane = Plane.WorldZX;

            if (!DA.GetData(0, ref cloud)) {
                return;
            }

            // hasColor picks the vertex colour source below.
            var hasColor = DA.GetData(1, ref color);
            DA.GetData(2, ref plane);

            if (cloud.IsValid) {
                var localCloud = (PointCloud)cloud.DuplicateShallow();
                // Moving the plane onto world XY puts each point's in-plane coordinates in X and
                // Y, the only values Node2List keeps for the 2D triangulation.
                var toWorld = Transform.PlaneToPlane(plane, Plane.WorldXY);
                localCloud.Transform(toWorld);

                var nodes = new Node2List(localCloud.GetPoints());
                // Fewer than three points can't form a triangle, so the output stays the empty
                // mesh.
                if (nodes.Count >= 3) {
                    mesh = Delaunay.Solver.Solve_Mesh(nodes, 0, ref faces);
                    // The cloud's own colours are used only when it has them and no colour was
                    // given. Otherwise every vertex gets color, which is OrangeRed when input 1 is
                    // empty: five uncoloured points give five OrangeRed entries.
                    if (localCloud.ContainsColors && !hasColor) {
                        mesh.VertexColors.SetColors(
                          localCloud.GetColors());
                    }
                    else {
                        mesh.VertexColors.SetColors(
                          Enumerable.Repeat(0, localCloud.Count)
                            .Select(
                              index => color).ToArray());
                    }

                    // Vertex i is set to cloud point i, which restores each point's offset from
                    // the plane that the 2D solve dropped.
                    for (int i = 0; i < mesh.Vertices.Count; i++) {
                        mesh.Vertices.SetVertex(i, localCloud.PointAt(i));
                    }

                    // Maps the mesh back onto the input plane; if the inverse fails, the mesh
                    // stays in the world XY frame.
                    if (toWorld.TryGetInverse(out var fromWorld)) {
                        mesh.Transform(fromWorld);
                    }
                }
            }

            DA.SetData(0, mesh);
        }

        protected override Bitmap Icon {
            get {
                return ComponentIcons.DelaunayMeshIcon();
            }
        }

        public override Guid ComponentGuid {
            get {
                return new(ComponentStrings.Get43());
            }
        }
    }
}
