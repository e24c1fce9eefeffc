/*
 * Drives the plug-in the way a user would, with no Grasshopper window. The static constructor
 * loads the library once and keeps its component types. Each instance opens a Rhino document and a
 * Grasshopper document. Place adds a component with update on, so the document solves it.
 * SetInput, ClickMenu and TypeText change a component and then start a new solution.
 * FormatOutputs, FormatState and FormatCamera turn the results into text, with Format rendering
 * planes, meshes and point clouds, and ParseInput turns text into input values by each input's
 * declared type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace Example
{
    /// <summary>
    /// Grasshopper's part, as a user drives it: loads the plug-in, opens a document, places a
    /// component, gives its inputs values, clicks its menu, runs solutions and formats what it gives.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Resolved against the application base directory, so the .gha must sit beside the running
        /// program.
        /// </summary>
        public static readonly string LibraryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CanvasUtilities.gha");

        /// <summary>
        /// Runs once, before Host is first used; if loading fails, every later use of Host throws a
        /// TypeInitializationException.
        /// </summary>
        static Host()
        {
            Info = GH_ComponentServer.LoadGHA(LibraryPath, out List<Type> components);
            ComponentTypes = components;
        }

        /// <summary> Opens a Rhino document in the units and a Grasshopper document on the canvas. </summary>
        public Host(UnitSystem units = UnitSystem.Meters)
        {
            RhinoDoc.Open(units);
            // The canvas and this host share one document, so code that reaches the document
            // through Instances.ActiveCanvas sees the one the host solves.
            Instances.ActiveCanvas.Document = Document = new GH_Document();
        }

        public static GH_AssemblyInfo Info { get; }

        public static List<Type> ComponentTypes { get; }

        public GH_Document Document { get; }

        /// <summary>
        /// Read afresh on each access, so it follows whichever view is active at the time.
        /// </summary>
        public static RhinoViewport Viewport => RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport;

        /// <summary> Places a new component of the plug-in, found by name or nickname, and solves. </summary>
        public GH_Component Place(string name)
        {
            // Select is lazy, so types are instantiated in ComponentTypes order only up to the
            // first match. Names are compared ordinally, ignoring case, so "mesh" matches a
            // component named "Mesh".
            GH_Component component = ComponentTypes.Select(t => (GH_Component)Activator.CreateInstance(t))
                .FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(c.NickName, name, StringComparison.OrdinalIgnoreCase));
            return component == null ? throw new ArgumentException("The plug-in has no component " + name) : Place(component);
        }

        public GH_Component Place(GH_Component component)
        {
            // Every component is placed at the same pivot, so several placed components overlap on
            // the canvas.
            component.Attributes.Pivot = new PointF(400, 200);
            // With update true, the document solves right away, so the outputs are filled when
            // Place returns.
            Document.AddObject(component, true);
            return component;
        }

        /// <summary> Gives an input a value, through the slider or toggle on it where there is one, and solves. </summary>
        public void SetInput(GH_Component component, int index, object value)
        {
            // An index past the inputs throws ArgumentOutOfRangeException.
            GH_Param input = component.Params.Input[index];
            // Only the first source counts, as it does for InputData.
            GH_Param source = input.Sources.FirstOrDefault();
            if (source is GH_NumberSlider slider)
            {
                // The value is parsed with the invariant culture and then rounded and clamped by
                // the slider. For example, 0.46 on a slider from 0 to 1 with one decimal place
                // becomes 0.5.
                slider.SetSliderValue(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            }
            else if (source is GH_BooleanToggle toggle)
            {
                // Throws InvalidCastException unless the value is a boxed bool.
                toggle.Value = (bool)value;
            }
            else
            {
                // With no source, the value replaces the input's persistent data, including the
                // default registered for it.
                input.PersistentData = value;
            }
            // Clears the outputs and messages, then solves every expired component in the
            // document.
            component.ExpireSolution(true);
        }

        /// <summary> Reads a value for an input from text, by the input's type. </summary>
        public static object ParseInput(GH_Param input, string text)
        {
            if (input.Type == typeof(bool)) return bool.Parse(text);
            // A generic input takes its text as the path of a point file.
            if (input.Type == typeof(object)) return ReadPoints(text);
            // Reached only for non-bool, non-generic inputs. The text is split on commas and
            // parsed with the invariant culture, so "1.5,2,3" gives three numbers.
            double[] n = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (input.Type == typeof(double)) return n[0];
            // "255,0,0" gives red. Fractions are truncated by the cast, and FromArgb throws for
            // values outside 0 to 255.
            if (input.Type == typeof(Color)) return Color.FromArgb((int)n[0], (int)n[1], (int)n[2]);
            // Nine numbers: the origin, then the X axis, then the Y axis.
            if (input.Type == typeof(Plane)) return new Plane(new Point3d(n[0], n[1], n[2]), new Vector3d(n[3], n[4], n[5]), new Vector3d(n[6], n[7], n[8]));
            // Every other type is read as a box from six numbers, min X, Y, Z then max X, Y, Z.
            // Fewer numbers than a case needs throw IndexOutOfRangeException.
            return new Box(new BoundingBox(n[0], n[1], n[2], n[3], n[4], n[5]));
        }

        /// <summary> A point cloud from a text file of lines "x y z" or "x y z r g b". </summary>
        public static PointCloud ReadPoints(string path)
        {
            var cloud = new PointCloud();
            // Only a '#' in the first column marks a comment line, since the untrimmed line is
            // tested.
            foreach (string line in File.ReadAllLines(path).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                // A null separator splits on any whitespace, and empty entries are dropped, so
                // tabs and runs of spaces both work.
                double[] n = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                if (n.Length >= 6)
                {
                    // "1 2 3 255 0 0" gives a red point at (1, 2, 3). Numbers after the sixth are
                    // ignored, and fewer than three throw.
                    cloud.Add(new Point3d(n[0], n[1], n[2]), Color.FromArgb((int)n[3], (int)n[4], (int)n[5]));
                }
                else
                {
                    cloud.Add(new Point3d(n[0], n[1], n[2]));
                }
            }
            return cloud;
        }

        /// <summary> Opens the component's context menu afresh and hands it to the action. </summary>
        public static T WithMenu<T>(GH_Component component, Func<ToolStripDropDown, T> action)
        {
            // A fresh menu on each call shows the component's current state; it is disposed once
            // the action returns.
            using var menu = new ContextMenuStrip();
            component.AppendMenuItems(menu);
            return action(menu);
        }

        /// <summary> Clicks the item at the path of item texts joined by '/'; null when done, else what stopped it. </summary>
        public string ClickMenu(GH_Component component, string path)
        {
            // The click itself does not solve, so this solves whatever the menu action expired.
            string result = WithMenu(component, menu => Click(menu.Items, path, path));
            Document.NewSolution(false);
            return result;
        }

        private static string Click(ToolStripItemCollection items, string path, string fullPath)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                // The path "Mode/Fast" matches an item "Mode", and the search then continues with
                // "Fast" in its drop-down.
                if (path == item.Text || path.StartsWith(item.Text + "/"))
                {
                    // A disabled item stops the search at any level, even when it is only part of
                    // the path.
                    if (!item.Enabled)
                    {
                        return $"menu item \"{item.Text}\" is disabled";
                    }
                    if (path == item.Text)
                    {
                        item.PerformClick();
                        return null;
                    }
                    return Click(item.DropDownItems, path.Substring(item.Text.Length + 1), fullPath);
                }
            }
            // Lists only this level's items, while the message quotes the full path. Separators
            // and text boxes are not listed.
            string offered = string.Join(" | ", items.OfType<ToolStripMenuItem>().Select(i => i.Text));
            return $"no menu item \"{fullPath}\"; there: {offered}";
        }

        /// <summary> Types the text into the menu's text box at the index; null when done, else what stopped it. </summary>
        public string TypeText(GH_Component component, int index, string text)
        {
            string result = WithMenu(component, menu =>
            {
                // The index counts only text boxes, not other items; past the last one, the box is
                // null.
                ToolStripTextBox box = menu.Items.OfType<ToolStripTextBox>().ElementAtOrDefault(index);
                if (box == null || !box.Enabled)
                {
                    return box == null ? $"the menu has no text box {index}" : $"menu text box {index} is disabled";
                }
                // Setting Text raises TextChanged, which reaches a handler given to
                // GH_MenuTextBox; no KeyDown is raised, so handlers waiting for a key do not run.
                box.Text = text;
                return null;
            });
            Document.NewSolution(false);
            return result;
        }

        /// <summary> The outputs as text, one line or block each. </summary>
        public static string FormatOutputs(GH_Component component)
        {
            var text = new StringBuilder();
            foreach (GH_Param output in component.Params.Output)
            {
                // An output with no data prints "(no data)".
                text.AppendLine($"output {output.NickName}: {Format(output.VolatileData)}");
            }
            return text.ToString();
        }

        public static string Format(object data)
        {
            switch (data)
            {
                case null:
                    return "(no data)";
                case Plane p:
                    return $"plane origin {Format(p.Origin)} x {Format(p.XAxis)} y {Format(p.YAxis)} z {Format(p.ZAxis)}";
                case Mesh mesh:
                    var m = new StringBuilder($"mesh of {mesh.Vertices.Count} vertices, {mesh.Faces.Count} faces");
                    for (int i = 0; i < mesh.Vertices.Count; i++)
                    {
                        // A vertex gets a colour only when the mesh has a colour at that index.
                        string color = i < mesh.VertexColors.Count ? " colour " + Format(mesh.VertexColors[i]) : string.Empty;
                        m.Append($"\n  vertex {i}: {Format((Point3d)mesh.Vertices[i])}{color}");
                    }
                    for (int i = 0; i < mesh.Faces.Count; i++)
                    {
                        // Only corners A, B and C are printed, so a quad's fourth corner is not
                        // shown.
                        m.Append($"\n  face {i}: {mesh.Faces[i].A} {mesh.Faces[i].B} {mesh.Faces[i].C}");
                    }
                    return m.ToString();
                case PointCloud cloud:
                    BoundingBox box = cloud.GetBoundingBox(true);
                    var c = new StringBuilder($"point cloud of {cloud.Count} points");
                    // The bounding box is left out for an empty cloud.
                    c.Append(cloud.Count == 0 ? string.Empty : $", bounding box {Format(box.Min)} to {Format(box.Max)}");
                    // At most the first five points are listed.
                    for (int i = 0; i < Math.Min(5, cloud.Count); i++)
                    {
                        c.Append($"\n  point {i}: {Format(cloud[i].Location)}{(cloud.ContainsColors ? " colour " + Format(cloud[i].Color) : string.Empty)}");
                    }
                    return c.ToString();
                default:
                    return data.ToString();
            }
        }

        /// <summary>
        /// Prints up to three decimals, dropping trailing zeros: 1.23456 gives 1.235, and 2.0 gives
        /// 2.
        /// </summary>
        private static string Format(Point3d p) => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", p.X, p.Y, p.Z);

        private static string Format(Vector3d v) => Format((Point3d)v);

        /// <summary>
        /// Alpha is left out.
        /// </summary>
        private static string Format(Color c) => $"{c.R},{c.G},{c.B}";

        /// <summary> The message, the runtime messages and what the preview draws. </summary>
        public static string FormatState(GH_Component component)
        {
            var text = new StringBuilder();
            if (!string.IsNullOrEmpty(component.Message))
            {
                text.AppendLine("message: " + component.Message);
            }
            // Lines are grouped by level in the enum's order, each prefixed with the level in
            // lower case, such as "warning: ...".
            foreach (GH_RuntimeMessageLevel level in Enum.GetValues(typeof(GH_RuntimeMessageLevel)))
            {
                foreach (string message in component.RuntimeMessages(level))
                {
                    text.AppendLine($"{level.ToString().ToLowerInvariant()}: {message}");
                }
            }
            // The preview is drawn only for a preview-capable component that is not hidden, into
            // new args on each call.
            if (component.IsPreviewCapable && !component.Hidden)
            {
                var args = new GH_PreviewArgs();
                component.DrawViewportWires(args);
                args.Display.Drawn.ForEach(line => text.AppendLine("preview: " + line));
            }
            return text.ToString();
        }

        public static string FormatCamera()
        {
            return $"camera at {Format(Viewport.CameraLocation)} looking {Format(Viewport.CameraDirection)} up {Format(Viewport.CameraUp)}";
        }
    }
}
