// Stand-in for the Intel RealSense SDK (namespace Intel.RealSense) and for a RealSense depth camera,
// neither of which this machine has. It holds the members the plug-in calls.
//
// The stand-in camera sees a fixed scene. In camera space (x right, y down, z forward, metres) a
// flat wall faces the camera at 1.5 m, and a box 0.4 m wide and 0.3 m tall stands in the middle with
// its front face at 0.8 m. The leftmost sixteenth of the depth image is a strip with no depth (0).
// The colour image is a gradient: blue grows from left to right, green from top to bottom, red
// stays at 128. Mono's GDI+ (libgdiplus) reads a 24-bit bitmap made over a frame's memory at four
// bytes a pixel, so each Bgr8 pixel here is blue, green, red and one unused byte, as Stride says. Both cameras sit at the same point; the colour camera sees 69° x 42° and the depth
// camera 87° x 58°, so points near the edges of the depth image have no texture.
//
// The environment variable REALSENSE_STUB_CAMERAS sets how many cameras are connected (default 1).
//
// The threshold filter, decimation and the point cloud do their real work. The spatial, temporal
// and hole-filling filters pass the frame through unchanged.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace Intel.RealSense
{
    public enum Stream { Depth, Color }

    public enum Format { Z16, Bgr8 }

    public enum CameraInfo { Name, SerialNumber, FirmwareVersion, UsbTypeDescriptor }

    public enum Option { FilterMagnitude, FilterSmoothAlpha, FilterSmoothDelta, HolesFill, MinDistance, MaxDistance }

    public class Context : IDisposable
    {
        public IEnumerable<Device> QueryDevices(bool includePlatformCameras = false)
        {
            string count = Environment.GetEnvironmentVariable("REALSENSE_STUB_CAMERAS");
            return Enumerable.Range(0, string.IsNullOrEmpty(count) ? 1 : int.Parse(count)).Select(i => new Device(i)).ToList();
        }

        public void Dispose() { }
    }

    public class InfoCollection
    {
        private readonly Dictionary<CameraInfo, string> _info;

        internal InfoCollection(Dictionary<CameraInfo, string> info) => _info = info;

        public string GetInfo(CameraInfo info) => _info[info];
    }

    public class Device
    {
        internal const float DepthFovX = 87, DepthFovY = 58, ColorFovX = 69, ColorFovY = 42;

        internal Device(int index)
        {
            Info = new InfoCollection(new Dictionary<CameraInfo, string>
            {
                [CameraInfo.Name] = "Stand-in RealSense camera",
                [CameraInfo.SerialNumber] = "STANDIN" + index,
                [CameraInfo.FirmwareVersion] = "0.0.0",
                [CameraInfo.UsbTypeDescriptor] = "3.2"
            });
        }

        public InfoCollection Info { get; }

        /// <summary> The depth sensor, then the colour sensor. </summary>
        public ReadOnlyCollection<Sensor> QuerySensors()
        {
            return new List<Sensor>
            {
                new Sensor(new VideoStreamProfile(Stream.Depth, Format.Z16, 424, 240, 30, false),
                    new VideoStreamProfile(Stream.Depth, Format.Z16, 640, 480, 30, true),
                    new VideoStreamProfile(Stream.Depth, Format.Z16, 640, 480, 15, false)),
                new Sensor(new VideoStreamProfile(Stream.Color, Format.Bgr8, 424, 240, 30, false),
                    new VideoStreamProfile(Stream.Color, Format.Bgr8, 640, 480, 30, true),
                    new VideoStreamProfile(Stream.Color, Format.Bgr8, 1280, 720, 15, false))
            }.AsReadOnly();
        }
    }

    public class Sensor
    {
        internal Sensor(params StreamProfile[] profiles) => StreamProfiles = Array.AsReadOnly(profiles);

        public ReadOnlyCollection<StreamProfile> StreamProfiles { get; }
    }

    public class StreamProfile
    {
        internal StreamProfile(Stream stream, Format format, int framerate)
        {
            Stream = stream;
            Format = format;
            Framerate = framerate;
        }

        public Stream Stream { get; }

        public Format Format { get; }

        public int Framerate { get; }

        public T As<T>() where T : StreamProfile => (T)this;
    }

    public class VideoStreamProfile : StreamProfile
    {
        internal VideoStreamProfile(Stream stream, Format format, int width, int height, int framerate, bool isDefault)
            : base(stream, format, framerate)
        {
            Width = width;
            Height = height;
            IsDefault = isDefault;
        }

        public int Width { get; }

        public int Height { get; }

        public bool IsDefault { get; }
    }

    public class Config
    {
        internal readonly List<VideoStreamProfile> Requests = new List<VideoStreamProfile>();

        public void EnableStream(Stream stream, int width, int height, Format format, int framerate)
        {
            Requests.Add(new VideoStreamProfile(stream, format, width, height, framerate, false));
        }
    }

    public class PipelineProfile : IDisposable
    {
        internal PipelineProfile() { }

        public void Dispose() { }
    }

    /// <summary> Streams from the first connected camera. </summary>
    public class Pipeline : IDisposable
    {
        private VideoStreamProfile _depth, _color;

        public PipelineProfile Start(Config config)
        {
            Device device = new Context().QueryDevices().FirstOrDefault() ?? throw new Exception("No device connected");
            List<StreamProfile> offered = device.QuerySensors().SelectMany(sensor => sensor.StreamProfiles).ToList();
            VideoStreamProfile Resolve(Stream stream) => offered.OfType<VideoStreamProfile>().FirstOrDefault(p => config.Requests.Any(r =>
                r.Stream == stream && p.Stream == stream && r.Format == p.Format && r.Width == p.Width && r.Height == p.Height && r.Framerate == p.Framerate))
                ?? throw new Exception("Couldn't resolve requests");
            _depth = Resolve(Stream.Depth);
            _color = Resolve(Stream.Color);
            return new PipelineProfile();
        }

        public FrameSet WaitForFrames(uint timeoutMs = 5000)
        {
            if (_depth == null)
            {
                throw new InvalidOperationException("WaitForFrames cannot be called before start()");
            }
            return new FrameSet(Scene.Depth(_depth.Width, _depth.Height), Scene.Color(_color.Width, _color.Height));
        }

        public void Stop()
        {
            if (_depth == null)
            {
                throw new InvalidOperationException("stop() cannot be called before start()");
            }
            _depth = _color = null;
        }

        public void Dispose() { }
    }

    /// <summary> The stand-in camera's scene; see the top of this file. </summary>
    internal static class Scene
    {
        private static readonly Dictionary<int, IntPtr> Gradients = new Dictionary<int, IntPtr>();

        public static DepthFrame Depth(int width, int height)
        {
            var intrinsics = Intrinsics.FromFov(width, height, Device.DepthFovX, Device.DepthFovY);
            var depth = new ushort[width * height];
            for (int v = 0; v < height; v++)
            {
                for (int u = width / 16; u < width; u++)
                {
                    double x = (u - intrinsics.Ppx) / intrinsics.Fx * 0.8, y = (v - intrinsics.Ppy) / intrinsics.Fy * 0.8;
                    depth[v * width + u] = (ushort)(Math.Abs(x) <= 0.2 && Math.Abs(y) <= 0.15 ? 800 : 1500);
                }
            }
            return new DepthFrame(width, height, intrinsics, depth);
        }

        /// <summary> Each size's gradient is made once and kept for the life of the program. </summary>
        public static VideoFrame Color(int width, int height)
        {
            lock (Gradients)
            {
                if (!Gradients.TryGetValue(width * 100000 + height, out IntPtr data))
                {
                    var pixels = new byte[width * height * 4];
                    for (int i = 0; i < width * height; i++)
                    {
                        pixels[i * 4] = (byte)(255 * (i % width) / width);
                        pixels[i * 4 + 1] = (byte)(255 * (i / width) / height);
                        pixels[i * 4 + 2] = 128;
                    }
                    data = Marshal.AllocHGlobal(pixels.Length);
                    Marshal.Copy(pixels, 0, data, pixels.Length);
                    Gradients[width * 100000 + height] = data;
                }
                return new VideoFrame(width, height, Intrinsics.FromFov(width, height, Device.ColorFovX, Device.ColorFovY), data);
            }
        }
    }

    internal struct Intrinsics
    {
        public float Fx, Fy, Ppx, Ppy;

        public static Intrinsics FromFov(int width, int height, float fovX, float fovY) => new Intrinsics
        {
            Fx = (float)(width / 2 / Math.Tan(fovX * Math.PI / 360)),
            Fy = (float)(height / 2 / Math.Tan(fovY * Math.PI / 360)),
            Ppx = width / 2f,
            Ppy = height / 2f
        };
    }

    public interface ICompositeDisposable
    {
        void AddDisposable(IDisposable disposable);
    }

    public static class DisposableExtensions
    {
        public static T DisposeWith<T>(this T disposable, ICompositeDisposable owner) where T : IDisposable
        {
            owner.AddDisposable(disposable);
            return disposable;
        }
    }

    public class FramesReleaser : ICompositeDisposable, IDisposable
    {
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        public void AddDisposable(IDisposable disposable) => _disposables.Add(disposable);

        public void Dispose() => _disposables.ForEach(d => d.Dispose());
    }

    public class Frame : IDisposable
    {
        public T As<T>() where T : Frame => (T)this;

        public Frame ApplyFilter(ProcessingBlock block) => block.Process(this);

        public virtual void Dispose() { }
    }

    public class VideoFrame : Frame
    {
        internal VideoFrame(int width, int height, Intrinsics intrinsics, IntPtr data)
        {
            Width = width;
            Height = height;
            Intrinsics = intrinsics;
            Data = data;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary> Bytes per row; see the top of this file. </summary>
        public int Stride => Width * 4;

        public IntPtr Data { get; }

        internal Intrinsics Intrinsics { get; }
    }

    /// <summary> Depth in millimetres, row by row; 0 where there is none. </summary>
    public class DepthFrame : VideoFrame
    {
        internal DepthFrame(int width, int height, Intrinsics intrinsics, ushort[] depth) : base(width, height, intrinsics, IntPtr.Zero)
        {
            Depth = depth;
        }

        internal ushort[] Depth { get; }
    }

    public class FrameSet : Frame, ICompositeDisposable
    {
        private readonly FramesReleaser _releaser = new FramesReleaser();

        internal FrameSet(DepthFrame depth, VideoFrame color)
        {
            DepthFrame = depth;
            ColorFrame = color;
        }

        public DepthFrame DepthFrame { get; }

        public VideoFrame ColorFrame { get; }

        public void AddDisposable(IDisposable disposable) => _releaser.AddDisposable(disposable);

        public override void Dispose() => _releaser.Dispose();
    }

    /// <summary> Vertices in metres and texture coordinates, one of each per depth pixel. </summary>
    public class Points : Frame
    {
        private readonly float[] _vertices, _textureCoords;

        internal Points(float[] vertices, float[] textureCoords)
        {
            _vertices = vertices;
            _textureCoords = textureCoords;
        }

        public int Count => _vertices.Length / 3;

        /// <summary> Into an array of Count structs of three floats. </summary>
        public void CopyVertices<T>(T[] array) => Copy(_vertices, array);

        /// <summary> Into an array of Count structs of two floats. </summary>
        public void CopyTextureCoords<T>(T[] array) => Copy(_textureCoords, array);

        private static void Copy<T>(float[] source, T[] array)
        {
            GCHandle handle = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                Marshal.Copy(source, 0, handle.AddrOfPinnedObject(), source.Length);
            }
            finally
            {
                handle.Free();
            }
        }
    }

    public class OptionValue
    {
        public float Value { get; set; }
    }

    public class OptionsCollection
    {
        private readonly Dictionary<Option, OptionValue> _options = new Dictionary<Option, OptionValue>();

        internal OptionsCollection(Dictionary<Option, float> defaults)
        {
            foreach (KeyValuePair<Option, float> option in defaults)
            {
                _options[option.Key] = new OptionValue { Value = option.Value };
            }
        }

        public OptionValue this[Option option] => _options[option];
    }

    /// <summary> A filter; on a frame set it filters the depth frame and keeps the colour frame. </summary>
    public abstract class ProcessingBlock : IDisposable
    {
        protected ProcessingBlock(Dictionary<Option, float> options) => Options = new OptionsCollection(options);

        public OptionsCollection Options { get; }

        public virtual Frame Process(Frame frame)
        {
            return frame is FrameSet set ? new FrameSet(Filter(set.DepthFrame), set.ColorFrame) : Filter((DepthFrame)frame);
        }

        internal virtual DepthFrame Filter(DepthFrame depth) => depth;

        public void Dispose() { }
    }

    /// <summary> Drops depth outside [MinDistance, MaxDistance] metres. </summary>
    public class ThresholdFilter : ProcessingBlock
    {
        public ThresholdFilter() : base(new Dictionary<Option, float> { [Option.MinDistance] = 0.1f, [Option.MaxDistance] = 4f }) { }

        internal override DepthFrame Filter(DepthFrame depth)
        {
            float min = Options[Option.MinDistance].Value * 1000, max = Options[Option.MaxDistance].Value * 1000;
            ushort[] kept = depth.Depth.Select(d => d < min || d > max ? (ushort)0 : d).ToArray();
            return new DepthFrame(depth.Width, depth.Height, depth.Intrinsics, kept);
        }
    }

    /// <summary> Turns each n x n block into one pixel, the median of its depths, where n is the magnitude. </summary>
    public class DecimationFilter : ProcessingBlock
    {
        public DecimationFilter() : base(new Dictionary<Option, float> { [Option.FilterMagnitude] = 2 }) { }

        internal override DepthFrame Filter(DepthFrame depth)
        {
            int n = Math.Max(1, (int)Options[Option.FilterMagnitude].Value), width = depth.Width / n, height = depth.Height / n;
            var decimated = new ushort[width * height];
            for (int v = 0; v < height; v++)
            {
                for (int u = 0; u < width; u++)
                {
                    List<ushort> block = Enumerable.Range(0, n * n).Select(i => depth.Depth[(v * n + i / n) * depth.Width + u * n + i % n]).Where(d => d != 0).OrderBy(d => d).ToList();
                    decimated[v * width + u] = block.Count == 0 ? (ushort)0 : block[block.Count / 2];
                }
            }
            Intrinsics intrinsics = depth.Intrinsics;
            intrinsics.Fx /= n;
            intrinsics.Fy /= n;
            intrinsics.Ppx /= n;
            intrinsics.Ppy /= n;
            return new DepthFrame(width, height, intrinsics, decimated);
        }
    }

    public class SpatialFilter : ProcessingBlock
    {
        public SpatialFilter() : base(new Dictionary<Option, float> { [Option.FilterMagnitude] = 2, [Option.FilterSmoothAlpha] = 0.5f, [Option.FilterSmoothDelta] = 20 }) { }
    }

    public class TemporalFilter : ProcessingBlock
    {
        public TemporalFilter() : base(new Dictionary<Option, float> { [Option.FilterSmoothAlpha] = 0.4f, [Option.FilterSmoothDelta] = 20, [Option.HolesFill] = 3 }) { }
    }

    public class HoleFillingFilter : ProcessingBlock
    {
        public HoleFillingFilter() : base(new Dictionary<Option, float> { [Option.HolesFill] = 1 }) { }
    }

    /// <summary> Deprojects depth pixels into points and maps them onto the colour frame. </summary>
    public class PointCloud : ProcessingBlock
    {
        private VideoFrame _texture;

        public PointCloud() : base(new Dictionary<Option, float>()) { }

        public void MapTexture(VideoFrame texture) => _texture = texture;

        /// <summary> x right, y down, z forward, in metres; (0, 0, 0) where there is no depth. </summary>
        public override Frame Process(Frame frame)
        {
            DepthFrame depth = frame as DepthFrame ?? ((FrameSet)frame).DepthFrame;
            Intrinsics d = depth.Intrinsics;
            var vertices = new float[depth.Depth.Length * 3];
            var textureCoords = new float[depth.Depth.Length * 2];
            for (int i = 0; i < depth.Depth.Length; i++)
            {
                float z = depth.Depth[i] / 1000f;
                if (z == 0)
                {
                    continue;
                }
                float x = (i % depth.Width - d.Ppx) / d.Fx * z, y = (i / depth.Width - d.Ppy) / d.Fy * z;
                vertices[i * 3] = x;
                vertices[i * 3 + 1] = y;
                vertices[i * 3 + 2] = z;
                if (_texture != null)
                {
                    Intrinsics c = _texture.Intrinsics;
                    textureCoords[i * 2] = (x / z * c.Fx + c.Ppx) / _texture.Width;
                    textureCoords[i * 2 + 1] = (y / z * c.Fy + c.Ppy) / _texture.Height;
                }
            }
            return new Points(vertices, textureCoords);
        }
    }

    public delegate void FrameProcessorCallback(Frame frame, FrameSource source);

    public delegate void FrameCallback(Frame frame);

    public class FrameSource
    {
        private readonly FrameCallback _callback;

        internal FrameSource(FrameCallback callback) => _callback = callback;

        public void FrameReady(Frame frame) => _callback?.Invoke(frame);
    }

    /// <summary> Passes each frame to its processor, whose results go to the started callback. </summary>
    public class CustomProcessingBlock : IDisposable
    {
        private readonly FrameProcessorCallback _processor;

        private FrameSource _source = new FrameSource(null);

        public CustomProcessingBlock(FrameProcessorCallback processor) => _processor = processor;

        public void Start(FrameCallback callback) => _source = new FrameSource(callback);

        public void Process(Frame frame) => _processor(frame, _source);

        public void Dispose() { }
    }
}
