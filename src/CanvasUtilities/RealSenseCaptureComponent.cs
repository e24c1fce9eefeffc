#region Usings

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Intel.RealSense;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using PointCloud = Rhino.Geometry.PointCloud;
using Rectangle = System.Drawing.Rectangle;

#endregion

namespace CanvasUtilities
{
    /// <summary>
    /// Represents a Grasshopper component for capturing 3D scans using Intel RealSense devices.
    /// </summary>
    public class RealSenseCaptureComponent : GH_Component
    {
        #region Static Lists

        /// <summary>
        /// List of available interpolation options for spatial filtering.
        /// </summary>
        private static List<string> _spatialFilterInterpolationOptions = new()
        {
            ComponentStrings.Get108(),
            ComponentStrings.Get109(),
            ComponentStrings.Get110(),
            ComponentStrings.Get111(),
            ComponentStrings.Get112(),
            ComponentStrings.Get113(),
            ComponentStrings.Get114(),
            ComponentStrings.Get115()
        };

        /// <summary>
        /// List of available weighting options for temporal filtering.
        /// </summary>
        private static List<string> _temporalFilterWeightingOptions = new()
        {
            ComponentStrings.Get116(),
            ComponentStrings.Get117(),
            ComponentStrings.Get118(),
            ComponentStrings.Get119(),
            ComponentStrings.Get120(),
            ComponentStrings.Get121(),
            ComponentStrings.Get122(),
            ComponentStrings.Get123(),
            ComponentStrings.Get124()
        };

        /// <summary>
        /// List of available hole filling options.
        /// </summary>
        private static List<string> _holeFillingFilterOptions = new()
        {
            ComponentStrings.Get125(),
            ComponentStrings.Get126(),
            ComponentStrings.Get127()
        };

        #endregion

        #region Intel Components

        /// <summary>
        /// RealSense context.
        /// </summary>
        private Context? _context = null;

        /// <summary>
        /// Collection of available RealSense devices.
        /// </summary>
        private Device[]? _devices = null;

        /// <summary>
        /// Selected device index.
        /// </summary>
        private int _deviceIndex = 0;

        /// <summary>
        /// Selected RealSense device.
        /// </summary>
        private Device? _selectedDevice = null;

        /// <summary>
        /// RealSense configuration.
        /// </summary>
        private Config _realSenseConfig = new();

        /// <summary>
        /// RealSense pipeline.
        /// </summary>
        private Pipeline? _realSensePipeline = null;

        /// <summary>
        /// RealSense pipeline profile.
        /// </summary>
        private PipelineProfile? _realSenseActiveProfile = null;

        /// <summary>
        /// RealSense depth sensor.
        /// </summary>
        private Sensor? _realSenseDepthSensor = null;

        /// <summary>
        /// RealSense color sensor.
        /// </summary>
        private Sensor? _realSenseColorSensor = null;

        /// <summary>
        /// RealSense depth profiles.
        /// </summary>
        private VideoStreamProfile[] _depthProfiles = Array.Empty<VideoStreamProfile>();

        /// <summary>
        /// RealSense color profiles.
        /// </summary>
        private VideoStreamProfile[] _colorProfiles = Array.Empty<VideoStreamProfile>();

        /// <summary>
        /// Selected depth profile index.
        /// </summary>
        private int _depthProfileIndex = 0;

        /// <summary>
        /// Selected color profile index.
        /// </summary>
        private int _colorProfileIndex = 0;

        /// <summary>
        /// RealSense custom processing block for processing frames.
        /// </summary>
        private CustomProcessingBlock? _realSenseProcessingBlock = null;

        /// <summary>
        /// Flag indicating whether the capture is running.
        /// </summary>
        private bool _setCaptureActive;

        /// <summary>
        /// Flag indicating whether the solution is rescheduled after each capture.
        /// </summary>
        private bool _updateContinuously;

        #endregion

        #region Intel RealSense Filters

        /// <summary>
        /// Threshold filter for limiting depth values based on specified minimum and maximum distances.
        /// </summary>
        private ThresholdFilter _thresholdFilter = new();

        /// <summary>
        /// Minimum and maximum capture distance in model units.
        /// </summary>
        private double _minimumCaptureDistance;
        private double _maximumCaptureDistance;

        /// <summary>
        /// Decimation filter for reducing the resolution of input frames.
        /// </summary>
        private DecimationFilter _decimationFilter = new();

        /// <summary>
        /// Decimation filter magnitude.
        /// </summary>
        private int _decimationMagnitude = 1;

        /// <summary>
        /// Temporal filter for smoothing depth frames over time.
        /// </summary>
        private TemporalFilter _temporalFilter = new();

        /// <summary>
        /// Selected temporal filter weighting index.
        /// </summary>
        private int _temporalWeightingIndex = 3;

        /// <summary>
        /// Temporal filter smoothing alpha and delta values.
        /// </summary>
        private double _filterTemporalSmoothingAlphaValue;
        private double _filterTemporalSmoothingDeltaValue;

        /// <summary>
        /// Flag indicating whether the temporal filter is applied.
        /// </summary>
        private bool _filterTemporalActive = true;

        /// <summary>
        /// RealSense spatial filter.
        /// </summary>
        private SpatialFilter _spatialFilter = new();

        /// <summary>
        /// Selected spatial filter magnitude.
        /// </summary>
        private int _spatialInterpolationIndex = 2;

        /// <summary>
        /// Spatial filter smoothing alpha and delta values.
        /// </summary>
        private double _filterThresholdSpatialMagnitudeValue;
        private double _filterThresholdSpatialEdgeThresholdValue;

        /// <summary>
        /// Flag indicating whether the spatial filter is applied.
        /// </summary>
        private bool _filterSpatialActive;

        /// <summary>
        /// The hole filling filter used to fill small holes in the depth data.
        /// </summary>
        private HoleFillingFilter _holeFillingFilter = new();

        /// <summary>
        /// The selected hole filling filter index.
        /// </summary>
        private int _holeFillingIndex = 1;

        /// <summary>
        /// Flag indicating whether the hole filling filter is applied.
        /// </summary>
        private bool _filterHoleFillingActive;

        /// <summary>
        /// Flags controlling color capture and discarding of points without texture.
        /// </summary>
        private bool _filterCaptureColors;
        private bool _filterDiscardTexturelessPoints;

        #endregion

        #region Geometries

        /// <summary>
        /// The RealSense point cloud. 
        /// </summary>
        private PointCloud _cloud = new();

        /// <summary>
        /// Bitmap to use to process color frame.
        /// </summary>
        private Bitmap? _bitmap;

        /// <summary>
        /// MemoryBitmap to use to process color samples.
        /// </summary>
        private GH_MemoryBitmap? _memoryBitmap;

        /// <summary>
        /// VideoFrame from RealSense.
        /// </summary>
        private VideoFrame? _videoFrame;

        /// <summary>
        /// Array of Vector2f to use for processing texture.
        /// </summary>
        private Vector2f[]? _vectors;

        /// <summary>
        /// The RealSense color used for points without color values.
        /// </summary>
        private readonly Color _noColor = Color.DarkOrange;

        /// <summary>
        /// Plane for transforming material from right to left handed.
        /// </summary>
        private Plane _leftHanded = new(new Point3d(0, 0, 0), new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0));

        /// <summary>
        /// Planes used to orient the component preview.
        /// </summary>
        private Plane _previewPlane = new(new Point3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1));

        /// <summary>
        /// Color of the preview visualization box.
        /// </summary>
        private Color _gridColor = Color.OrangeRed;

        /// <summary>
        /// Name of the selected device shown in the preview.
        /// </summary>
        private string _deviceName = ComponentStrings.Get44();

        /// <summary>
        /// Box for enclosing preview.
        /// </summary>
        private Box _previewVisualizationBox;

        /// <summary>
        /// Surface for representing minimum and maximum capture ranges.
        /// </summary>
        private PlaneSurface _minimumCaptureSurface;

        /// <summary>
        /// Clipping box used for filtering points.
        /// </summary>
        private Box _modelClipBox;

        /// <summary>
        /// Flag indicating whether a clipping box was supplied.
        /// </summary>
        private bool _clipActive;

        /// <summary>
        /// Color for the preview bounding box.
        /// </summary>
        private readonly Color _previewBoundingBoxColor = Color.Green;

        /// <summary>
        /// Color for capture surfaces.
        /// </summary>
        private readonly Color _captureSurfaceColor = Color.White;

        /// <summary>
        /// Intervals for creating the capture surfaces.
        /// </summary>
        private Interval _captureSurfaceIntervals = new(-1.0f * SharedHelpers.GetUnitScale(), 1.0f * SharedHelpers.GetUnitScale());

        /// <summary>
        /// Transformation used to update points captured in Rhino.
        /// </summary>
        private Transform _updateOrientationToRhinoModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the component.
        /// </summary>
        public RealSenseCaptureComponent() : base(
            ComponentStrings.Get45(),
            ComponentStrings.Get45(),
            ComponentStrings.Get46(),
            ComponentStrings.Get32(),
            ComponentStrings.Get47())
        {
            // The unit scale is read from the active model so that distances and points match its
            // units.
            SharedHelpers.SetDocument(RhinoDoc.ActiveDoc);
        }

        #endregion

        #region Component Inputs/Outputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter(ComponentStrings.Get48(), ComponentStrings.Get49(), ComponentStrings.Get48(), GH_ParamAccess.item, _previewPlane); //0
            pManager.AddBoxParameter(ComponentStrings.Get50(), ComponentStrings.Get51(), ComponentStrings.Get52(), GH_ParamAccess.item); //1
            // The default capture range is 0.2 m to 2 m, converted to model units.
            pManager.AddNumberParameter(ComponentStrings.Get53(), ComponentStrings.Get54(), ComponentStrings.Get55(), GH_ParamAccess.item, 0.2f * SharedHelpers.GetUnitScale()); //2
            pManager.AddNumberParameter(ComponentStrings.Get56(), ComponentStrings.Get57(), ComponentStrings.Get58(), GH_ParamAccess.item, 2.0f * SharedHelpers.GetUnitScale()); //3
            pManager.AddNumberParameter(ComponentStrings.Get59(), ComponentStrings.Get60(), ComponentStrings.Get61(), GH_ParamAccess.item, 0.5); //4
            pManager.AddNumberParameter(ComponentStrings.Get62(), ComponentStrings.Get63(), ComponentStrings.Get64(), GH_ParamAccess.item, 20); //5
            pManager.AddNumberParameter(ComponentStrings.Get65(), ComponentStrings.Get66(), ComponentStrings.Get67(), GH_ParamAccess.item, 0.4f); //6
            pManager.AddNumberParameter(ComponentStrings.Get68(), ComponentStrings.Get69(), ComponentStrings.Get70(), GH_ParamAccess.item, 20.0f); //7
            pManager.AddBooleanParameter(ComponentStrings.Get47(), ComponentStrings.Get38(), ComponentStrings.Get71(), GH_ParamAccess.item, false); //8
            pManager.AddBooleanParameter(ComponentStrings.Get72(), ComponentStrings.Get73(), ComponentStrings.Get74(), GH_ParamAccess.item, false); //9
            // Only the clipping box and live update may be left unconnected.
            pManager[1].Optional = true;
            pManager[8].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ComponentStrings.Get34(), ComponentStrings.Get35(), ComponentStrings.Get34(), GH_ParamAccess.item); //0
            pManager.AddPlaneParameter(ComponentStrings.Get48(), ComponentStrings.Get49(), ComponentStrings.Get48(), GH_ParamAccess.item); //1
        }

        #endregion

        #region Solve Instance

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Stop if no device is selected.
            if (_selectedDevice == null) { return; }

            // Plane to use to preview orientation.
            DA.GetData(0, ref _previewPlane);

            // Clipping box to use for filtering points.
            _clipActive = DA.GetData(1, ref _modelClipBox);

            // Minimum and maximum capture distance.
            DA.GetData(2, ref _minimumCaptureDistance);
            DA.GetData(3, ref _maximumCaptureDistance);

            DA.GetData(4, ref _filterThresholdSpatialMagnitudeValue);
            DA.GetData(5, ref _filterThresholdSpatialEdgeThresholdValue);

            DA.GetData(6, ref _filterTemporalSmoothingAlphaValue);
            DA.GetData(7, ref _filterTemporalSmoothingDeltaValue);

            // Should the solution be rescheduled after each capture?
            DA.GetData(8, ref _updateContinuously);

            // Should the capture run?
            DA.GetData(9, ref _setCaptureActive);

            // The first active solve only starts the pipeline; frames are read from the next solve
            // onward.
            if (_setCaptureActive)
            {
                // Initialize RealSense.
                if (_realSensePipeline == null)
                {
                    try
                    {
                        _realSensePipeline = new Pipeline();
                        _realSenseConfig = new Config();
                        // Z16 depth and Bgr8 color match the formats SelectDevice filters profiles
                        // by, so the stored indices refer to streams that can be enabled.
                        _realSenseConfig.EnableStream(Stream.Depth, _depthProfiles[_depthProfileIndex].Width, _depthProfiles[_depthProfileIndex].Height, Format.Z16, _depthProfiles[_depthProfileIndex].Framerate);
                        _realSenseConfig.EnableStream(Stream.Color, _colorProfiles[_colorProfileIndex].Width, _colorProfiles[_colorProfileIndex].Height, Format.Bgr8, _colorProfiles[_colorProfileIndex].Framerate);
                        _realSenseActiveProfile = _realSensePipeline.Start(_realSenseConfig);

                        // Frames go through a custom block: ProcessFrames applies the filters, and
                        // HandleProcessedFrame builds the cloud from the result.
                        _realSenseProcessingBlock = new CustomProcessingBlock(ProcessFrames);
                        _realSenseProcessingBlock.Start(HandleProcessedFrame);

                        // Scheduling right after start makes the first frame arrive without
                        // another input change.
                        if (_updateContinuously)
                        {
                            UpdateWithDelay();
                        }
                    }
                    catch (Exception e)
                    {
                        // A pipeline that failed to start is dropped, so the next active solve
                        // starts again.
                        _realSensePipeline?.Dispose();
                        _realSensePipeline = null;
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                    }
                }
                else
                {
                    // Retrieve and process depth and color frames.
                    try
                    {
                        using FrameSet frames = _realSensePipeline.WaitForFrames(5000);

                        // Pass frames into the processing block.
                        _realSenseProcessingBlock.Process(frames);
                    }
                    catch (Exception) { }

                    // Release previous data from memory.
                    if (_memoryBitmap != null) { _memoryBitmap.Release(false); }

                    // Update point cloud with delay.
                    if (_updateContinuously)
                    {
                        // Rescheduling after every frame turns solving into a polling loop; when
                        // live update is off, one frame is taken per solve.
                        UpdateWithDelay();
                    }
                }
            }
            else
            {
                // Turning capture off stops the pipeline, so the next activation builds a new one
                // with the profiles selected at that time.
                DestroyDevices();
            }

            // Set output.
            DA.SetData(0, _cloud);

            // Set output plane.
            DA.SetData(1, _previewPlane);
        }

        /// <summary>
        /// Queries the available RealSense devices and selects the current one.
        /// </summary>
        private void DetectDevices()
        {
            // The context is created once and reused for later detections.
            _context ??= new Context();

            _devices = _context.QueryDevices(false).ToArray();

            SelectDevice(_deviceIndex);
        }

        /// <summary>
        /// Selects a device and reads its depth and color profiles.
        /// </summary>
        /// <param name="devIndex">Index of the device to select.</param>
        private void SelectDevice(int devIndex)
        {
            // With no camera found, a warning is shown and the previous selection and profiles
            // stay unchanged.
            if (_devices.Length == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ComponentStrings.Get75());
                return;
            }

            try
            {
                // An out-of-range index falls back to the first device, but _deviceIndex keeps its
                // old value.
                if (devIndex > _devices.Length - 1)
                {
                    devIndex = 0;
                }

                // Get selected device
                _selectedDevice = _devices[devIndex];

                _deviceName = _selectedDevice.Info.GetInfo(CameraInfo.Name);

                // Get Sensors
                ReadOnlyCollection<Sensor> sensors = _selectedDevice.QuerySensors();

                // The code takes the first sensor as the depth sensor and the second as the color
                // sensor.
                _realSenseDepthSensor = sensors[0];
                _realSenseColorSensor = sensors[1];

                // Profiles are sorted by framerate, and the menu indices are positions in this
                // sorted array.
                _depthProfiles = _realSenseDepthSensor.StreamProfiles
                    .Where(p => p.Stream == Stream.Depth && p.As<VideoStreamProfile>().Format == Format.Z16)
                    .OrderBy(p => p.Framerate)
                    .Select(p => p.As<VideoStreamProfile>())
                    .ToArray();

                _colorProfiles = _realSenseColorSensor.StreamProfiles
                    .Where(p => p.Stream == Stream.Color && p.As<VideoStreamProfile>().Format == Format.Bgr8)
                    .OrderBy(p => p.Framerate)
                    .Select(p => p.As<VideoStreamProfile>())
                    .ToArray();

                // The device's default profile becomes the selection; if none is marked default,
                // the previous index stays.
                for (int i = 0; i < _depthProfiles.Length; i++)
                {
                    if (_depthProfiles[i].IsDefault)
                    {
                        _depthProfileIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < _colorProfiles.Length; i++)
                {
                    if (_colorProfiles[i].IsDefault)
                    {
                        _colorProfileIndex = i;
                        break;
                    }
                }

                // A new solve is requested so the selected device and its name show up in the
                // preview.
                UpdateWithDelay();
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
            }
        }

        /// <summary>
        /// Destroys the pipeline and profile for the RealSense device.
        /// </summary>
        private void DestroyDevices()
        {
            if (_realSensePipeline != null)
            {
                try
                {
                    // The pipeline is stopped before it is disposed, and the field is cleared so
                    // the next active solve starts again; the processing block and profile it was
                    // started with are released too.
                    _realSensePipeline.Stop();
                    _realSensePipeline.Dispose();
                    _realSensePipeline = null;
                    _realSenseProcessingBlock.Dispose();
                    _realSenseActiveProfile.Dispose();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Applies the selected filters to incoming frames.
        /// </summary>
        /// <param name="frame">The incoming frame.</param>
        /// <param name="source">The source that receives the filtered frames.</param>
        private void ProcessFrames(Frame frame, FrameSource source)
        {
            using FramesReleaser releaser = new();

            // Decimation magnitude is the menu index plus one, so index 0 means no reduction and
            // the default index 1 sets magnitude 2, which halves width and height.
            _decimationFilter.Options[Option.FilterMagnitude].Value = _decimationMagnitude + 1;
            // The threshold filter works in metres, so model-unit distances are divided by the
            // unit scale; with a scale of 1000, an input of 200 becomes 0.2.
            _thresholdFilter.Options[Option.MinDistance].Value = (float)_minimumCaptureDistance / SharedHelpers.GetUnitScale();
            _thresholdFilter.Options[Option.MaxDistance].Value = (float)_maximumCaptureDistance / SharedHelpers.GetUnitScale();
            // The spatial magnitude is the list position of the chosen item; the spatial menu only
            // offers positions 1 to 5.
            _spatialFilter.Options[Option.FilterMagnitude].Value = _spatialInterpolationIndex;
            _spatialFilter.Options[Option.FilterSmoothAlpha].Value = (float)_filterThresholdSpatialMagnitudeValue;
            _spatialFilter.Options[Option.FilterSmoothDelta].Value = (float)_filterThresholdSpatialEdgeThresholdValue;
            _temporalFilter.Options[Option.FilterSmoothAlpha].Value = (float)_filterTemporalSmoothingAlphaValue;
            _temporalFilter.Options[Option.FilterSmoothDelta].Value = (float)_filterTemporalSmoothingDeltaValue;
            _temporalFilter.Options[Option.HolesFill].Value = _temporalWeightingIndex;
            _holeFillingFilter.Options[Option.HolesFill].Value = _holeFillingIndex;

            // Decimation runs first so every later filter works on the smaller frame, and
            // thresholding comes before the smoothing filters so they never see points outside the
            // range.
            frame = frame.ApplyFilter(_decimationFilter).DisposeWith(releaser);
            frame = frame.ApplyFilter(_thresholdFilter).DisposeWith(releaser);

            if (_filterSpatialActive)
            {
                frame = frame.ApplyFilter(_spatialFilter).DisposeWith(releaser);
            }

            if (_filterTemporalActive)
            {
                frame = frame.ApplyFilter(_temporalFilter).DisposeWith(releaser);
            }

            if (_filterHoleFillingActive)
            {
                frame = frame.ApplyFilter(_holeFillingFilter).DisposeWith(releaser);
            }

            // The result goes back as a frame set, because HandleProcessedFrame reads both the
            // depth and the color frame from it.
            source.FrameReady(frame.As<FrameSet>().DisposeWith(releaser));
        }

        /// <summary>
        /// Converts filtered frames into the point cloud.
        /// </summary>
        /// <param name="frame">The filtered frame set.</param>
        private void HandleProcessedFrame(Frame frame)
        {
            using FrameSet frames = frame.As<FrameSet>();

            // A new cloud is built for every frame set, so each output holds only the latest
            // capture.
            _cloud = new PointCloud();
            // This maps the camera's left-handed frame onto the preview plane; the inverse of the
            // same transform is used to bring the clipping box into camera space.
            _updateOrientationToRhinoModel = Transform.PlaneToPlane(_leftHanded, _previewPlane);

            try
            {
                Frame depthFrame = frames.DepthFrame.DisposeWith(frames);

                using Intel.RealSense.PointCloud pointCloud = new();

                if (_filterCaptureColors)
                {
                    _videoFrame = frames.ColorFrame.DisposeWith(frames);
                    // The bitmap wraps the frame's pixel buffer without copying it; GDI 24-bit
                    // pixels are stored in BGR order, which matches the Bgr8 stream. The previous
                    // frame's bitmap is released first.
                    _bitmap?.Dispose();
                    _bitmap = new Bitmap(_videoFrame.Width, _videoFrame.Height, _videoFrame.Stride, PixelFormat.Format24bppRgb, _videoFrame.Data);
                    _memoryBitmap = new GH_MemoryBitmap(_bitmap);
                    pointCloud.MapTexture(_videoFrame);
                }

                using Points points = pointCloud.Process(depthFrame).As<Points>();

                if (points.Count > 0)
                {
                    Point3f[] vertices = new Point3f[points.Count];
                    points.CopyVertices(vertices);

                    if (_filterCaptureColors)
                    {
                        _vectors = new Vector2f[points.Count];
                        points.CopyTextureCoords(_vectors);
                    }

                    // Points are tested in camera space, scaled to model units but not yet moved,
                    // so the clipping box is moved into that space instead of transforming every
                    // point first.
                    if (_updateOrientationToRhinoModel.TryGetInverse(out Transform inverse))
                    {
                        _modelClipBox.Transform(inverse);
                    }

                    for (int i = 0; i < vertices.Length; i++)
                    {
                        if (_filterCaptureColors)
                        {
                            // Texture coordinates outside 0 to 1 mean the point has no matching
                            // pixel in the color image.
                            bool outsideTexture = _vectors[i].X < 0f || _vectors[i].X > 1f || _vectors[i].Y < 0f || _vectors[i].Y > 1f;

                            // A point is dropped only when discarding is on and it has no texture;
                            // otherwise, a point with no texture gets the fallback color.
                            if (!(_filterDiscardTexturelessPoints & outsideTexture))
                            {
                                // RealSense vertices are in metres; multiplying by the unit scale
                                // gives model units.
                                Point3f point = vertices[i] * SharedHelpers.GetUnitScale();

                                // A Z of zero means the camera had no depth for that pixel, so
                                // such points are never added.
                                if ((_clipActive && _modelClipBox.Contains(point) || !_clipActive) && point.Z != 0f)
                                {
                                    // Normalized coordinates become pixel indices; for example, u
                                    // = 0.5 on a 640-wide image reads column 320, and u = 1 the
                                    // last column.
                                    Color color = outsideTexture
                                        ? _noColor
                                        : _memoryBitmap.Colour(Math.Min((int)(_vectors[i].X * _videoFrame.Width), _videoFrame.Width - 1), Math.Min((int)(_vectors[i].Y * _videoFrame.Height), _videoFrame.Height - 1));
                                    _cloud.Add(point, color);
                                }
                            }
                        }
                        else
                        {
                            Point3f point = vertices[i] * SharedHelpers.GetUnitScale();

                            if (_clipActive && _modelClipBox.Contains(point) || !_clipActive)
                            {
                                if (point.Z != 0f)
                                {
                                    _cloud.Add(point);
                                }
                            }
                        }
                    }

                    // The cloud is moved onto the preview plane only after clipping and filtering,
                    // so the clipping test uses camera-space coordinates.
                    _cloud.Transform(_updateOrientationToRhinoModel);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Schedules a new solution of the document.
        /// </summary>
        private void UpdateWithDelay()
        {
            // This asks for a new solution 1 ms later with a callback that expires this component;
            // the next SolveInstance then pulls another frame, which keeps the capture loop
            // running while live update is on.
            Instances.ActiveCanvas.Document.ScheduleSolution(1, ExpireDocument);
        }
        #endregion

        #region Context Menu

        /// <inheritdoc/>
        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            if (_selectedDevice == null)
            {
                var nodevice = Menu_AppendItem(menu, ComponentStrings.Get76());
                nodevice.Image = ComponentIcons.RestartIcon();
                nodevice.ToolTipText = ComponentStrings.Get76();
                nodevice.Click += Dev_Reset;

            }
            else
            {
                base.Menu_AppendRuntimeMessages(menu);
                base.Menu_AppendPreviewItem(menu);
                base.Menu_AppendEnableItem(menu);

                Menu_AppendSeparator(menu);

                var deviceList = Menu_AppendItem(menu, ComponentStrings.Get77());
                // Device and resolution choices are only read when the pipeline starts, so they
                // are disabled while capture runs.
                deviceList.Enabled = !_setCaptureActive;
                deviceList.Image = ComponentIcons.RestartIcon();
                deviceList.ToolTipText = ComponentStrings.Get78();

                for (int i = 0; i < _devices.Length; i++)
                {
                    var device = new ToolStripMenuItem($"{_devices[i].Info.GetInfo(CameraInfo.Name)}{ComponentStrings.Get79()}{_devices[i].Info.GetInfo(CameraInfo.FirmwareVersion)}{ComponentStrings.Get80()}{_devices[i].Info.GetInfo(CameraInfo.SerialNumber)}{ComponentStrings.Get81()}{_devices[i].Info.GetInfo(CameraInfo.UsbTypeDescriptor)}")
                    {
                        CheckOnClick = true,
                        Checked = i == _deviceIndex,
                        Name = i.ToString()
                    };
                    device.CheckedChanged += Device_CheckChanged;
                    deviceList.DropDownItems.Add(device);
                }

                Menu_AppendSeparator(menu);

                var depthProfileList = Menu_AppendItem(menu, ComponentStrings.Get82());
                depthProfileList.Enabled = !_setCaptureActive;
                depthProfileList.Image = ComponentIcons.ResolutionIcon();
                depthProfileList.ToolTipText = ComponentStrings.Get83();

                for (int i = 0; i < _depthProfiles.Length; i++)
                {
                    var depthProfile = new ToolStripMenuItem($"{_depthProfiles[i].Framerate}{ComponentStrings.Get84()}{_depthProfiles[i].Width}{ComponentStrings.Get85()}{_depthProfiles[i].Height}")
                    {
                        CheckOnClick = true,
                        Checked = i == _depthProfileIndex,
                        Name = i.ToString()
                    };
                    depthProfile.CheckedChanged += DepthProfile_CheckChanged;
                    depthProfileList.DropDownItems.Add(depthProfile);
                }

                var colorProfileList = Menu_AppendItem(menu, ComponentStrings.Get86());
                colorProfileList.Enabled = !_setCaptureActive;
                colorProfileList.Image = ComponentIcons.ResolutionIcon();
                colorProfileList.ToolTipText = ComponentStrings.Get87();

                for (int i = 0; i < _colorProfiles.Length; i++)
                {
                    var colorProfile = new ToolStripMenuItem($"{_colorProfiles[i].Framerate}{ComponentStrings.Get84()}{_colorProfiles[i].Width}{ComponentStrings.Get85()}{_colorProfiles[i].Height}")
                    {
                        CheckOnClick = true,
                        Checked = i == _colorProfileIndex,
                        Name = i.ToString()
                    };
                    colorProfile.CheckedChanged += ColorProfile_CheckChanged;
                    colorProfileList.DropDownItems.Add(colorProfile);
                }

                Menu_AppendSeparator(menu);

                // The decimation items reuse the spatial option strings as labels and names; the
                // chosen index is later turned into a magnitude by adding one.
                var decimationMag = Menu_AppendItem(menu, ComponentStrings.Get88());
                decimationMag.Image = ComponentIcons.DecimationIcon();
                decimationMag.ToolTipText = ComponentStrings.Get89();

                for (int i = 0; i < _spatialFilterInterpolationOptions.Count; i++)
                {
                    var decimationMagItem = new ToolStripMenuItem(_spatialFilterInterpolationOptions[i])
                    {
                        CheckOnClick = true,
                        Checked = i == _decimationMagnitude,
                        Name = _spatialFilterInterpolationOptions[i]
                    };
                    decimationMagItem.CheckedChanged += DecimationMagnitude_CheckChanged;
                    decimationMag.DropDownItems.Add(decimationMagItem);
                }

                Menu_AppendSeparator(menu);

                var spatialDropdownSetting = Menu_AppendItem(menu, ComponentStrings.Get90());
                spatialDropdownSetting.ToolTipText = ComponentStrings.Get91();
                spatialDropdownSetting.CheckOnClick = true;
                spatialDropdownSetting.Image = ComponentIcons.SpatialFilterIcon();
                spatialDropdownSetting.Checked = _filterSpatialActive;
                spatialDropdownSetting.CheckedChanged += (sender, e) => { _filterSpatialActive = spatialDropdownSetting.Checked; };

                var spatialMagnitude = Menu_AppendItem(menu, ComponentStrings.Get92());
                spatialMagnitude.Image = ComponentIcons.SpatialMagnitudeIcon();
                spatialMagnitude.ToolTipText = ComponentStrings.Get93();

                // Only magnitudes 1 to 5 are offered, and each item's name is the option string at
                // that position so that IndexOf returns i.
                for (int i = 1; i < 6; i++)
                {
                    var magnitudeItem = new ToolStripMenuItem(ComponentStrings.Get94() + i.ToString())
                    {
                        CheckOnClick = true,
                        Checked = i == _spatialInterpolationIndex,
                        Name = _spatialFilterInterpolationOptions[i]
                    };
                    magnitudeItem.CheckedChanged += SpatialMagnitude_CheckChanged;
                    spatialMagnitude.DropDownItems.Add(magnitudeItem);
                }

                Menu_AppendSeparator(menu);

                var temporalDropdownSetting = Menu_AppendItem(menu, ComponentStrings.Get95());
                temporalDropdownSetting.ToolTipText = ComponentStrings.Get96();
                temporalDropdownSetting.CheckOnClick = true;
                temporalDropdownSetting.Image = ComponentIcons.TemporalFilterIcon();
                temporalDropdownSetting.Checked = _filterTemporalActive;
                temporalDropdownSetting.CheckedChanged += (sender, e) => { _filterTemporalActive = temporalDropdownSetting.Checked; };

                var temporalWeighting = Menu_AppendItem(menu, ComponentStrings.Get97());
                temporalWeighting.Image = ComponentIcons.TemporalWeightingIcon();
                temporalWeighting.ToolTipText = ComponentStrings.Get98();

                for (int i = 0; i < _temporalFilterWeightingOptions.Count; i++)
                {
                    var weightingItem = new ToolStripMenuItem(_temporalFilterWeightingOptions[i])
                    {
                        CheckOnClick = true,
                        Checked = i == _temporalWeightingIndex,
                        Name = _temporalFilterWeightingOptions[i]
                    };
                    weightingItem.CheckedChanged += TemporalWeighting_CheckChanged;
                    temporalWeighting.DropDownItems.Add(weightingItem);
                }

                Menu_AppendSeparator(menu);

                var holeFillingDropdownSetting = Menu_AppendItem(menu, ComponentStrings.Get99());
                holeFillingDropdownSetting.ToolTipText = ComponentStrings.Get100();
                holeFillingDropdownSetting.CheckOnClick = true;
                holeFillingDropdownSetting.Image = ComponentIcons.HoleFillIcon();
                holeFillingDropdownSetting.Checked = _filterHoleFillingActive;
                holeFillingDropdownSetting.CheckedChanged += (sender, e) => { _filterHoleFillingActive = holeFillingDropdownSetting.Checked; };

                var holeFillingDropdown = Menu_AppendItem(menu, ComponentStrings.Get101());
                holeFillingDropdown.Image = ComponentIcons.HoleFillingOptionsIcon();
                holeFillingDropdown.ToolTipText = ComponentStrings.Get102();

                for (int i = 0; i < _holeFillingFilterOptions.Count; i++)
                {
                    var holeFillingItem = new ToolStripMenuItem(_holeFillingFilterOptions[i])
                    {
                        CheckOnClick = true,
                        Checked = i == _holeFillingIndex,
                        Name = _holeFillingFilterOptions[i]
                    };
                    holeFillingItem.CheckedChanged += HoleFillingWeighting_CheckChanged;
                    holeFillingDropdown.DropDownItems.Add(holeFillingItem);
                }

                Menu_AppendSeparator(menu);

                ToolStripMenuItem? discardNoColor = null;

                var colorCameraSetting = Menu_AppendItem(menu, ComponentStrings.Get103());
                colorCameraSetting.ToolTipText = ComponentStrings.Get103();
                colorCameraSetting.CheckOnClick = true;
                colorCameraSetting.Image = ComponentIcons.ColorCameraIcon();
                colorCameraSetting.Checked = _filterCaptureColors;
                colorCameraSetting.CheckedChanged += (sender, e) =>
                {
                    _filterCaptureColors = colorCameraSetting.Checked;
                    // discardNoColor is assigned below before the menu can raise this event, so it
                    // is set when the handler runs.
                    discardNoColor!.Enabled = colorCameraSetting.Checked;
                };

                discardNoColor = Menu_AppendItem(menu, ComponentStrings.Get104());
                discardNoColor.ToolTipText = ComponentStrings.Get104();
                discardNoColor.CheckOnClick = true;
                discardNoColor.Image = ComponentIcons.FilterTextureIcon();
                discardNoColor.Checked = _filterDiscardTexturelessPoints;
                // Discarding textureless points only matters when colors are captured.
                discardNoColor.Enabled = colorCameraSetting.Checked;
                discardNoColor.CheckedChanged += (sender, e) => { _filterDiscardTexturelessPoints = discardNoColor.Checked; };

            }

            return true;

        }

        /// <summary>
        /// Event handlers for context menu actions.
        /// </summary>
        private void Dev_Reset(object? sender, EventArgs e)
        {
            DetectDevices();
        }

        private void Device_CheckChanged(object? sender, EventArgs e)
        {
            // Each item's Name holds its array index as text.
            _deviceIndex = int.Parse(((ToolStripMenuItem)sender).Name);
            SelectDevice(_deviceIndex);
        }

        private void DepthProfile_CheckChanged(object? sender, EventArgs e)
        {
            _depthProfileIndex = int.Parse(((ToolStripMenuItem)sender).Name);
        }

        private void ColorProfile_CheckChanged(object? sender, EventArgs e)
        {
            _colorProfileIndex = int.Parse(((ToolStripMenuItem)sender).Name);
        }

        private void DecimationMagnitude_CheckChanged(object? sender, EventArgs e)
        {
            _decimationMagnitude = _spatialFilterInterpolationOptions.IndexOf(((ToolStripMenuItem)sender).Name);
        }

        private void SpatialMagnitude_CheckChanged(object? sender, EventArgs e)
        {
            _spatialInterpolationIndex = _spatialFilterInterpolationOptions.IndexOf(((ToolStripMenuItem)sender).Name);
        }

        private void TemporalWeighting_CheckChanged(object? sender, EventArgs e)
        {
            _temporalWeightingIndex = _temporalFilterWeightingOptions.IndexOf(((ToolStripMenuItem)sender).Name);
        }

        private void HoleFillingWeighting_CheckChanged(object? sender, EventArgs e)
        {
            _holeFillingIndex = _holeFillingFilterOptions.IndexOf(((ToolStripMenuItem)sender).Name);
        }

        private void ExpireDocument(GH_Document doc)
        {
            // The solution is not recomputed here because the scheduled solution that calls this
            // callback runs the recompute itself.
            ExpireSolution(false);
        }

        // Adjust preview visualization boxes
        private void UpdatePreviewBoxes()
        {

            // The camera marker is a box 0.05 m square and 0.05 m deep behind the preview plane,
            // scaled to model units.
            Interval previewBoxIntervals = new(-0.025f * SharedHelpers.GetUnitScale(), 0.025f * SharedHelpers.GetUnitScale());
            _previewVisualizationBox = new Box(_previewPlane, previewBoxIntervals, previewBoxIntervals, new Interval(-0.05f * SharedHelpers.GetUnitScale(), 0.0));
            // The capture range surfaces are 2 m by 2 m, centred on the plane.
            _captureSurfaceIntervals = new Interval(-1.0f * SharedHelpers.GetUnitScale(), 1.0f * SharedHelpers.GetUnitScale());
            _minimumCaptureSurface = new PlaneSurface(_previewPlane, _captureSurfaceIntervals, _captureSurfaceIntervals);
        }
        #endregion

        #region Add/Remove from Document

        /// <inheritdoc/>
        public override void AddedToDocument(GH_Document document)
        {

            // Get the model multiplier from the current document(Rhino Doc)
            SharedHelpers.SetDocument(RhinoDoc.ActiveDoc);

            // Subscribe to document index events
            RhinoDoc.DocumentPropertiesChanged += DocumentPropertiesChanged;
            RhinoDoc.EndOpenDocument += ModelOpened;

            // Sliders are attached to the inputs when the component is placed; the distance
            // sliders are scaled to model units, for example a 5 m maximum.
            SharedHelpers.AddNumberSlider(Params, Attributes, 2, (decimal)(5.0f * SharedHelpers.GetUnitScale()), (decimal)(0.01 * SharedHelpers.GetUnitScale()),
                2, (decimal)(0.3 * SharedHelpers.GetUnitScale()));
            SharedHelpers.AddNumberSlider(Params, Attributes, 3, (decimal)(5.0f * SharedHelpers.GetUnitScale()), (decimal)(0.01 * SharedHelpers.GetUnitScale()),
                2, (decimal)(2.0 * SharedHelpers.GetUnitScale()));

            SharedHelpers.AddNumberSlider(Params, Attributes, 4, decimal.One, 0.25M, 2, 0.5M);
            SharedHelpers.AddNumberSlider(Params, Attributes, 5, new decimal(50), decimal.One, 0, new decimal(20));

            SharedHelpers.AddNumberSlider(Params, Attributes, 6, decimal.One, decimal.Zero, 2, 0.4M);
            SharedHelpers.AddNumberSlider(Params, Attributes, 7, new decimal(100), decimal.One, 0, new decimal(20));

            SharedHelpers.AddBooleanToggle(Params, Attributes, 8);
            SharedHelpers.AddBooleanToggle(Params, Attributes, 9);

            UpdatePreviewBoxes();
            DetectDevices();
        }

        /// <summary>
        /// Event Handler: Document Opened.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModelOpened(object? sender, Rhino.DocumentOpenEventArgs e)
        {
            // Get the model multiplier from the current document(Rhino Doc)
            SharedHelpers.SetDocument(RhinoDoc.ActiveDoc);
            UpdatePreviewBoxes();
            // A unit change updates the preview sizes and triggers a new solve with the new scale.
            UpdateWithDelay();
        }

        private void DocumentPropertiesChanged(object? sender, DocumentEventArgs e)
        {
            // Get the model multiplier from the current document(Rhino Doc)
            SharedHelpers.SetDocument(RhinoDoc.ActiveDoc);
            UpdatePreviewBoxes();
            UpdateWithDelay();
        }

        // Cleanup when removed from document
        public override void RemovedFromDocument(GH_Document document)
        {
            DestroyDevices();
            // The context is released only when the component leaves the document; DetectDevices
            // creates a new one if needed.
            _context.Dispose();
            _context = null;

            // Unsubscribe from document changes
            RhinoDoc.DocumentPropertiesChanged -= DocumentPropertiesChanged;
            RhinoDoc.EndOpenDocument -= ModelOpened;
        }
        #endregion

        #region Viewport Preview

        /// <summary>
        /// Indicates whether the component's preview can be shown.
        /// </summary>
        public override bool IsPreviewCapable => true;

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Draw components point cloud
            args.Display.DrawPointCloud(_cloud, args.Display.DisplayPipelineAttributes.PointRadius);

            // Draw bounding box for point cloud
            args.Display.DrawBox(_cloud.GetBoundingBox(false), _previewBoundingBoxColor);

            // Draw bounding box and preview surface
            _previewVisualizationBox.Plane = _previewPlane;
            args.Display.DrawBox(_previewVisualizationBox, _gridColor);
            // The surface is rebuilt on every draw because the translations below change it in
            // place.
            _minimumCaptureSurface = new PlaneSurface(_previewPlane, _captureSurfaceIntervals, _captureSurfaceIntervals);
            args.Display.DrawSurface(_minimumCaptureSurface, _captureSurfaceColor, 1);
            args.Display.DrawDot(_previewVisualizationBox.Center, _deviceName);

            // The translations add up: the surface first moves to the minimum distance, then by
            // the difference; for example, min 0.2 and max 2 give a second move of 1.8.
            _minimumCaptureSurface.Translate(_previewPlane.Normal * _minimumCaptureDistance);
            args.Display.DrawSurface(_minimumCaptureSurface, _captureSurfaceColor, 1);
            args.Display.DrawDot(_minimumCaptureSurface.PointAt(0, 0), ComponentStrings.Get105());
            _minimumCaptureSurface.Translate(_previewPlane.Normal * (_maximumCaptureDistance - _minimumCaptureDistance));
            args.Display.DrawSurface(_minimumCaptureSurface, _captureSurfaceColor, 1);
            args.Display.DrawDot(_minimumCaptureSurface.PointAt(0, 0), ComponentStrings.Get106());
        }

        /// <summary>
        /// Adds preview geometry to clippingBox.
        /// </summary>
        public override BoundingBox ClippingBox
        {
            get
            {
                // Create bounding box
                var totalClipping = _previewVisualizationBox.BoundingBox;
                // The clipping box must include all preview geometry, or viewports would clip the
                // range surfaces and the cloud.
                totalClipping.Union(_minimumCaptureSurface.GetBoundingBox(false));
                totalClipping.Union(_cloud.GetBoundingBox(false));

                return totalClipping;
            }
        }
        #endregion
        #region Icon and GUID

        // Load component icon
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon => ComponentIcons.ComponentIcon();

        /// <summary>
        /// Gets the unique ID for this component.Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new(ComponentStrings.Get107());

        #endregion
    }
}
