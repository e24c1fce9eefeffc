// Stand-in for the Rhino application around the plug-in: the active document with its unit system
// and events, its active viewport's camera and the display that previews draw into. Rhino is not on
// this machine; its geometry types come from the real Rhino3dm package, which this file builds on.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino
{
    public class DocumentEventArgs : EventArgs { }

    public class DocumentOpenEventArgs : DocumentEventArgs { }

    public class RhinoDoc
    {
        private UnitSystem _modelUnitSystem = UnitSystem.Meters;

        /// <summary> There is always a document, in metres until the host opens another. </summary>
        public static RhinoDoc ActiveDoc { get; private set; } = new RhinoDoc();

        public static event EventHandler<DocumentEventArgs> DocumentPropertiesChanged;

        public static event EventHandler<DocumentOpenEventArgs> EndOpenDocument;

        /// <summary> Host side: opens a new document in the given units as the active one. </summary>
        public static RhinoDoc Open(UnitSystem units)
        {
            ActiveDoc = new RhinoDoc { _modelUnitSystem = units };
            EndOpenDocument?.Invoke(null, new DocumentOpenEventArgs());
            return ActiveDoc;
        }

        public UnitSystem ModelUnitSystem
        {
            get => _modelUnitSystem;
            set
            {
                if (_modelUnitSystem != value)
                {
                    _modelUnitSystem = value;
                    DocumentPropertiesChanged?.Invoke(this, new DocumentEventArgs());
                }
            }
        }

        public ViewTable Views { get; } = new ViewTable();
    }
}

namespace Rhino.Display
{
    public class ViewTable
    {
        public RhinoView ActiveView { get; } = new RhinoView();
    }

    public class RhinoView
    {
        public RhinoViewport ActiveViewport { get; } = new RhinoViewport();
    }

    /// <summary> A perspective viewport with a 50 mm lens whose camera is kept by Rhino3dm's ViewportInfo. </summary>
    public class RhinoViewport
    {
        private readonly ViewportInfo _camera = new ViewportInfo();

        public RhinoViewport() => _camera.ChangeToPerspectiveProjection(100, true, 50);

        public Point3d CameraLocation => _camera.CameraLocation;

        public Vector3d CameraDirection => _camera.CameraDirection;

        public Vector3d CameraUp => _camera.CameraUp;

        public Vector3d CameraX => _camera.CameraX;

        public bool SetCameraLocation(Point3d cameraLocation, bool updateTargetLocation) => _camera.SetCameraLocation(cameraLocation);

        /// <summary> Turns the camera about its location to look along the direction; its up turns with it. </summary>
        public void SetCameraDirection(Vector3d cameraDirection, bool updateTargetLocation)
        {
            _camera.TransformCamera(Transform.Rotation(CameraDirection, cameraDirection, CameraLocation));
        }

        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
        {
            return _camera.RotateCamera(angleRadians, rotationAxis, rotationCenter);
        }

        public bool GetCameraAngle(out double halfDiagonalAngle, out double halfVerticalAngle, out double halfHorizontalAngle)
        {
            return _camera.GetCameraAngles(out halfDiagonalAngle, out halfVerticalAngle, out halfHorizontalAngle);
        }
    }

    public class DisplayMaterial
    {
        public DisplayMaterial(Color diffuse) => Diffuse = diffuse;

        public Color Diffuse { get; set; }
    }

    public class DisplayPipelineAttributes
    {
        public float PointRadius { get; set; } = 2;
    }

    /// <summary> Records each draw call as a line of text, so the host can print what a preview drew. </summary>
    public class DisplayPipeline
    {
        public List<string> Drawn { get; } = new List<string>();

        public DisplayPipelineAttributes DisplayPipelineAttributes { get; } = new DisplayPipelineAttributes();

        public void DrawBox(Box box, Color color) => Drawn.Add($"box {box.Plane.Origin} {box.X} {box.Y} {box.Z} {color.Name}");

        public void DrawBox(BoundingBox box, Color color) => Drawn.Add($"bounding box {box.Min} to {box.Max} {color.Name}");

        public void DrawSurface(Surface surface, Color wireColor, int wireDensity)
        {
            Drawn.Add($"surface {surface.PointAt(surface.Domain(0).Min, surface.Domain(1).Min)} to {surface.PointAt(surface.Domain(0).Max, surface.Domain(1).Max)} {wireColor.Name}");
        }

        public void DrawDot(Point3d location, string text) => Drawn.Add($"dot {location} \"{text}\"");

        public void DrawPointCloud(PointCloud cloud, float size) => Drawn.Add($"point cloud of {cloud.Count} points, size {size}");
    }
}
