using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Example;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace CanvasUtilities.Tests
{
    public class CaptureRealSenseTests
    {
        /// <summary>
        /// Input indices of the capture component; input 1 is the clipping box.
        /// </summary>
        private const int Near = 2, Far = 3, LiveUpdate = 8, Capture = 9;

        private readonly Host _host = new Host(UnitSystem.Millimeters);

        private GH_Component Place() => _host.Place(new RealSenseCaptureComponent());

        private static PointCloud Cloud(GH_Component component) => (PointCloud)component.Params.Output[0].VolatileData;

        /// <summary> Switches capture on, then solves once more to take a frame. </summary>
        private PointCloud CaptureFrame(GH_Component component)
        {
            _host.SetInput(component, Capture, true);
            component.ExpireSolution(true);
            return Cloud(component);
        }

        /// <summary> Runs the action with no stand-in camera connected. </summary>
        private static void WithoutCamera(Action action)
        {
            // The variable is process-wide; finally removes it even when the action throws.
            Environment.SetEnvironmentVariable("REALSENSE_STUB_CAMERAS", "0");
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("REALSENSE_STUB_CAMERAS", null);
            }
        }

        /// <summary> The texts of the menu items at the positions (separators and text boxes not counted), joined by '/'. </summary>
        private static string MenuPath(GH_Component component, params int[] positions) => Host.WithMenu(component, menu =>
        {
            ToolStripItemCollection items = menu.Items;
            string path = null;
            foreach (int position in positions)
            {
                // Counts only menu items, and throws if the position is past them.
                ToolStripMenuItem item = items.OfType<ToolStripMenuItem>().ElementAt(position);
                path = path == null ? item.Text : path + "/" + item.Text;
                items = item.DropDownItems;
            }
            return path;
        });

        // Top-level menu items with a camera and no runtime messages.
        private const int DepthProfiles = 3, Decimation = 5, ColourPoints = 12, CropToColoured = 13;

        [Fact]
        public void WithLiveUpdateEachScheduledSolutionCapturesPointsBetweenNearAndFar()
        {
            GH_Component component = Place();
            _host.SetInput(component, Near, 1000);
            _host.SetInput(component, LiveUpdate, true);
            _host.SetInput(component, Capture, true);

            // The second call succeeding shows live update scheduled another solution by itself.
            Assert.True(_host.Document.RunScheduledSolution());
            PointCloud first = Cloud(component);
            Assert.True(_host.Document.RunScheduledSolution());

            Assert.NotSame(first, Cloud(component));
            // The camera looks along the preview plane's normal, here -Y; only the wall at 1.5 m is left.
            Assert.NotEqual(0, first.Count);
            // Near is 1000 mm and the far limit keeps its default, so depth along -Y must fall in
            // 1000 to 2000.
            Assert.All(first.GetPoints(), p => Assert.InRange(-p.Y, 1000, 2000));
        }

        [Fact]
        public void AClippingBoxKeepsOnlyThePointsInsideIt()
        {
            GH_Component component = Place();
            // Spans x and z from -300 to 300 and y from -1000 to 0, in millimetres.
            var box = new Box(new BoundingBox(-300, -1000, -300, 300, 0, 300));
            _host.SetInput(component, 1, box);

            PointCloud cloud = CaptureFrame(component);

            Assert.NotEqual(0, cloud.Count);
            Assert.All(cloud.GetPoints(), p => Assert.True(box.Contains(p), $"{p} is outside the box"));
        }

        [Fact]
        public void DecimationByFourLeavesAQuarterOfThePointsOfDecimationByTwo()
        {
            GH_Component component = Place();
            int byTwo = CaptureFrame(component).Count;

            Assert.Null(_host.ClickMenu(component, MenuPath(component, Decimation, 3)));
            component.ExpireSolution(true);

            // Exact: integer division, so 1000 points by two must become 250.
            Assert.Equal(byTwo / 4, Cloud(component).Count);
        }

        [Fact]
        public void ColourPointsColoursThemAndCroppingDropsThoseWithoutColour()
        {
            GH_Component component = Place();
            int all = CaptureFrame(component).Count;
            Assert.False(Cloud(component).ContainsColors);

            Assert.Null(_host.ClickMenu(component, MenuPath(component, ColourPoints)));
            component.ExpireSolution(true);
            Color[] colours = Cloud(component).GetColors();
            Assert.Equal(all, colours.Length);
            Assert.Contains(colours, c => c.ToArgb() == Color.DarkOrange.ToArgb());
            // Both colourings occur before cropping; afterwards only the R = 128 points remain.
            Assert.Contains(colours, c => c.R == 128);

            Assert.Null(_host.ClickMenu(component, MenuPath(component, CropToColoured)));
            component.ExpireSolution(true);
            colours = Cloud(component).GetColors();
            // Cropping must drop at least one point and keep at least one.
            Assert.InRange(colours.Length, 1, all - 1);
            Assert.All(colours, c => Assert.Equal(128, c.R));
        }

        [Fact]
        public void WithoutACameraItWarnsAndItsMenuOnlyDetectsAgain() => WithoutCamera(() =>
        {
            GH_Component component = Place();

            Assert.Single(component.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
            // Without a camera the menu holds a single item.
            Assert.Equal(1, Host.WithMenu(component, menu => menu.Items.Count));
        });

        [Fact]
        public void AStartWithTheCameraGoneIsReportedAndTriedAgainOnTheNextSolve()
        {
            GH_Component component = Place();
            WithoutCamera(() =>
            {
                _host.SetInput(component, Capture, true);

                Assert.Single(component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            });

            // Same component, no new placement: the next solve after the variable is removed
            // captures again.
            Assert.NotEqual(0, CaptureFrame(component).Count);
        }

        [Fact]
        public void CaptureOffStopsThePipelineSoTheNextStartTakesTheNewProfile()
        {
            GH_Component component = Place();
            int defaultProfile = CaptureFrame(component).Count;
            // While capturing, picking a profile is refused with a message containing "disabled".
            Assert.Contains("disabled", _host.ClickMenu(component, MenuPath(component, DepthProfiles, 1)));

            _host.SetInput(component, Capture, false);
            // The depth profiles run 15 fps 640x480, 30 fps 424x240, 30 fps 640x480.
            Assert.Null(_host.ClickMenu(component, MenuPath(component, DepthProfiles, 1)));

            // 424 x 240 is 101,760 pixels, a third of 640 x 480's 307,200, so the count drops
            // under half.
            Assert.True(CaptureFrame(component).Count < defaultProfile / 2);
        }
    }
}
