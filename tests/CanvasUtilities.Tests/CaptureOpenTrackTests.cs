using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Example;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace CanvasUtilities.Tests
{
    public class CaptureOpenTrackTests : IDisposable
    {
        private readonly Host _host = new Host(UnitSystem.Millimeters);

        private readonly GH_Component _component;

        private readonly int _port;

        /// <summary> Placed and pointed, through its menu, at a free port on this machine. </summary>
        public CaptureOpenTrackTests()
        {
            // Port 0 lets the system pick a free UDP port; the probe is closed before the
            // component binds that number.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                _port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            }
            _component = _host.Place(new PlaneSyncComponent());
            // Text box 0 takes the address and 1 the port; null means the host reported nothing
            // back.
            Assert.Null(_host.TypeText(_component, 0, "127.0.0.1"));
            Assert.Null(_host.TypeText(_component, 1, _port.ToString()));
        }

        public void Dispose() => _host.Document.RemoveObject(_component, false);

        /// <summary>
        /// Input 4 connects; 3 is auto refresh, 2 follow and 1 swap, as the tests below use them.
        /// </summary>
        private void Connect(bool connect) => _host.SetInput(_component, 4, connect);

        private void Send(byte[] packet)
        {
            using var sender = new UdpClient();
            sender.Send(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, _port));
        }

        /// <summary> Position x, y, z in metres, then yaw, pitch and roll in degrees. </summary>
        private static byte[] Pose(params double[] values) => values.SelectMany(BitConverter.GetBytes).ToArray();

        private Plane Output(int index) => (Plane)_component.Params.Output[index].VolatileData;

        /// <summary> Solves, as a user would by acting, until the output leaves WorldZX or five seconds pass. </summary>
        private Plane AwaitPose(int output)
        {
            // WorldZX counts as no pose yet, so a pose equal to WorldZX would look like a timeout.
            for (var clock = Stopwatch.StartNew(); clock.ElapsedMilliseconds < 5000 && Output(output).Equals(Plane.WorldZX); Thread.Sleep(10))
            {
                _component.ExpireSolution(true);
            }
            return Output(output);
        }

        /// <summary> A socket that does not share its address binds only where no other socket is bound. </summary>
        private void AssertPortIsFree()
        {
            using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // Without address reuse, Bind throws SocketException while the component still holds
            // the port.
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, _port));
        }

        private static void AssertPlane(Point3d origin, Vector3d xAxis, Vector3d yAxis, Plane plane)
        {
            Assert.True(origin.DistanceTo(plane.Origin) < 1e-6, $"origin {plane.Origin}");
            Assert.True((xAxis - plane.XAxis).Length < 1e-6, $"x axis {plane.XAxis}");
            Assert.True((yAxis - plane.YAxis).Length < 1e-6, $"y axis {plane.YAxis}");
        }

        [Fact]
        public void APacketOnTheTypedPortBecomesTheTrackedPlaneInModelUnits()
        {
            Connect(true);
            Assert.EndsWith("127.0.0.1", _component.Message);

            Send(Pose(1, 2, 3, 90, 0, 0));

            // In millimetres x = 1 m becomes -1000 and the offsets 8 and 16 become Z and -Y; a yaw of 90°
            // turns WorldZX about Z by -90° before the flip.
            AssertPlane(new Point3d(-1000, -3000, 2000), -Vector3d.YAxis, Vector3d.ZAxis, AwaitPose(1));
            // Without swap the first output stays at WorldZX.
            Assert.Equal(Plane.WorldZX, Output(0));
        }

        [Fact]
        public void WithAutoRefreshEachNewPacketShowsWithoutAnInputChange()
        {
            _host.SetInput(_component, 3, true);
            Connect(true);
            // The solution that connecting scheduled runs before any packet has come.
            Assert.True(_host.Document.RunScheduledSolution());

            foreach (double x in new[] { 1.0, 2.0 })
            {
                Send(Pose(x, 0, 0, 0, 0, 0));
                var clock = Stopwatch.StartNew();
                // Stops on the expected X (-1000 for 1, -2000 for 2), on timeout, or when nothing
                // is scheduled; the assert tells which.
                while (clock.ElapsedMilliseconds < 5000 && Output(1).Origin.X != -1000 * x && _host.Document.RunScheduledSolution())
                {
                }
                Assert.Equal(-1000 * x, Output(1).Origin.X, 6);
            }
        }

        [Fact]
        public void SwapPutsThePoseIntoTheFirstOutput()
        {
            _host.SetInput(_component, 1, true);
            Connect(true);

            Send(Pose(1, 2, 3, 90, 0, 0));

            // Against the unswapped case the origin x turns from -1000 to 1000 and the x axis from
            // -Y to Y.
            AssertPlane(new Point3d(1000, -3000, 2000), Vector3d.YAxis, Vector3d.ZAxis, AwaitPose(0));
            Assert.Equal(Plane.WorldZX, Output(1));
        }

        [Fact]
        public void PacketsOfAnotherLengthAreIgnored()
        {
            Connect(true);

            // Six doubles make 48 bytes; 40 bytes drops the roll.
            Send(Pose(1, 2, 3, 90, 0, 0).Take(40).ToArray());
            // Gives the short packet time to arrive, so the check sees it ignored rather than not
            // yet received.
            Thread.Sleep(200);
            _component.ExpireSolution(true);
            Assert.Equal(Plane.WorldZX, Output(1));

            Send(Pose(1, 2, 3, 90, 0, 0));
            Assert.NotEqual(Plane.WorldZX, AwaitPose(1));
        }

        [Fact]
        public void TextThatIsNotAnAddressLeavesTheAddressAsItWas()
        {
            Assert.Null(_host.TypeText(_component, 0, "not an address"));

            Connect(true);

            Assert.EndsWith("127.0.0.1", _component.Message);
        }

        [Fact]
        public void DisconnectingOrRemovingTheComponentFreesThePort()
        {
            Connect(true);
            // While connected, new text in either box is refused with a message containing
            // "disabled".
            Assert.Contains("disabled", _host.TypeText(_component, 0, "127.0.0.1"));
            Assert.Contains("disabled", _host.TypeText(_component, 1, "1"));
            string connected = _component.Message;

            Connect(false);

            Assert.NotEqual(connected, _component.Message);
            AssertPortIsFree();
            // Once disconnected, the port can be typed again.
            Assert.Null(_host.TypeText(_component, 1, _port.ToString()));

            Connect(true);
            // Removing a connected component must release its socket as disconnecting does.
            _host.Document.RemoveObject(_component, false);

            AssertPortIsFree();
        }

        [Fact]
        public void FollowPutsTheCameraAtThePlaneLookingAgainstItsNormal()
        {
            _host.SetInput(_component, 2, true);
            Connect(true);

            Send(Pose(1, 2, 3, 30, 20, 10));
            Plane pose = AwaitPose(1);

            Assert.True(pose.Origin.DistanceTo(Host.Viewport.CameraLocation) < 1e-6);
            Assert.True((-pose.Normal - Host.Viewport.CameraDirection).Length < 1e-6);
        }
    }
}
