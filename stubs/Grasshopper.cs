// Stand-in for Grasshopper, the Rhino plug-in host that loads this .gha. Grasshopper itself is not
// on this machine: this file holds the members the plug-in calls and what a host program needs to
// place components, feed their inputs, open their menus and run solutions. It is not Grasshopper.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper
{
    public static class Instances
    {
        public static GUI.Canvas.GH_Canvas ActiveCanvas { get; } = new GUI.Canvas.GH_Canvas();
    }
}

namespace Grasshopper.GUI.Canvas
{
    public class GH_Canvas
    {
        /// <summary> The document on the canvas; the host opens it. </summary>
        public Kernel.GH_Document Document { get; set; }
    }
}

namespace Grasshopper.GUI
{
    /// <summary> A text box in a context menu whose typed text goes to the given handler. </summary>
    public class GH_MenuTextBox
    {
        public delegate void KeyDownEventHandler(GH_MenuTextBox sender, KeyEventArgs e);

        public delegate void TextChangedEventHandler(GH_MenuTextBox sender, string text);

        public GH_MenuTextBox(ToolStripDropDown menu, string text, KeyDownEventHandler keyDown, TextChangedEventHandler textChanged)
        {
            TextBoxItem = new ToolStripTextBox { Text = text };
            menu.Items.Add(TextBoxItem);
            if (keyDown != null)
            {
                TextBoxItem.KeyDown += (sender, e) => keyDown(this, e);
            }
            if (textChanged != null)
            {
                TextBoxItem.TextChanged += (sender, e) => textChanged(this, Text);
            }
        }

        public ToolStripTextBox TextBoxItem { get; }

        public string Text => TextBoxItem.Text;
    }
}

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item, list, tree }

    public enum GH_RuntimeMessageLevel { Remark, Warning, Error }

    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);

        bool SetData(int index, object data);
    }

    public interface IGH_Attributes
    {
        GH_DocumentObject DocObject { get; }

        PointF Pivot { get; set; }

        RectangleF Bounds { get; }

        /// <summary> Where an input's wire ends, offset from its component's pivot. </summary>
        PointF InputGrip { get; }
    }

    public interface IGH_PreviewArgs
    {
        DisplayPipeline Display { get; }
    }

    /// <summary> Host side: what the preview of a component draws into. </summary>
    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        public DisplayPipeline Display { get; } = new DisplayPipeline();
    }

    /// <summary> What Grasshopper reads of a plug-in library. </summary>
    public abstract class GH_AssemblyInfo
    {
        public abstract string Name { get; }

        public abstract string Description { get; }

        public abstract Guid Id { get; }

        public abstract string AuthorName { get; }

        public abstract string AuthorContact { get; }
    }

    /// <summary> Host side: loads a .gha and finds its assembly info and its components by type. </summary>
    public static class GH_ComponentServer
    {
        public static GH_AssemblyInfo LoadGHA(string path, out List<Type> components)
        {
            Type[] types = Assembly.LoadFrom(path).GetExportedTypes();
            components = types.Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(GH_Component))).ToList();
            return (GH_AssemblyInfo)Activator.CreateInstance(types.First(t => t.IsSubclassOf(typeof(GH_AssemblyInfo))));
        }
    }

    public abstract class GH_DocumentObject
    {
        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subCategory;
        }

        public string Name { get; set; }

        public string NickName { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        public string SubCategory { get; set; }

        public IGH_Attributes Attributes { get; set; }

        internal GH_Document Document { get; set; }

        public GH_Document OnPingDocument() => Document;

        public virtual void CreateAttributes() => Attributes = new GH_Attributes(this, new SizeF(100, 20));

        public virtual void AddedToDocument(GH_Document document) { }

        public virtual void RemovedFromDocument(GH_Document document) { }

        public virtual bool AppendMenuItems(ToolStripDropDown menu) => false;

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text)
        {
            var item = new ToolStripMenuItem(text);
            menu.Items.Add(item);
            return item;
        }

        public static void Menu_AppendSeparator(ToolStrip menu) => menu.Items.Add(new ToolStripSeparator());

        public static void Menu_AppendCustomItem(ToolStripDropDown menu, Control control) => menu.Items.Add(new ToolStripControlHost(control));

        public static ToolStripTextBox Menu_AppendTextItem(ToolStripDropDown menu, string text, GH_MenuTextBox.KeyDownEventHandler keyDown, GH_MenuTextBox.TextChangedEventHandler textChanged, bool lockOnFocus)
        {
            return new GH_MenuTextBox(menu, text, keyDown, textChanged).TextBoxItem;
        }
    }

    public class GH_ComponentParamServer
    {
        public List<GH_Param> Input { get; } = new List<GH_Param>();

        public List<GH_Param> Output { get; } = new List<GH_Param>();
    }

    public abstract class GH_Component : GH_DocumentObject
    {
        private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> _messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        /// <summary> Registers the inputs, with their defaults as persistent data, and the outputs. </summary>
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
            CreateAttributes();
        }

        public GH_ComponentParamServer Params { get; } = new GH_ComponentParamServer();

        public string Message { get; set; }

        /// <summary> The preview is off. </summary>
        public bool Hidden { get; set; }

        /// <summary> The component is disabled and does not solve. </summary>
        public bool Locked { get; set; }

        /// <summary> The next solution solves this component; a new one starts expired. </summary>
        public bool Expired { get; private set; } = true;

        public abstract Guid ComponentGuid { get; }

        protected virtual Bitmap Icon => null;

        public virtual bool IsPreviewCapable => false;

        public virtual BoundingBox ClippingBox => BoundingBox.Empty;

        public virtual void DrawViewportWires(IGH_PreviewArgs args) { }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);

        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);

        protected abstract void SolveInstance(IGH_DataAccess DA);

        public override void CreateAttributes()
        {
            Attributes = new GH_Attributes(this, new SizeF(100, 20 * Math.Max(Params.Input.Count, Params.Output.Count)));
        }

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            var message = new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text);
            if (!_messages.Contains(message))
            {
                _messages.Add(message);
            }
        }

        public IEnumerable<string> RuntimeMessages(GH_RuntimeMessageLevel level)
        {
            return _messages.Where(m => m.Key == level).Select(m => m.Value);
        }

        /// <summary> Clears the outputs and the runtime messages; with recompute, solves the document. </summary>
        public void ExpireSolution(bool recompute)
        {
            // Only this component is expired here, whereas Grasshopper's ExpireSolution also
            // expires the objects downstream of its outputs.
            _messages.Clear();
            Params.Output.ForEach(output => output.VolatileData = null);
            Expired = true;
            if (recompute)
            {
                OnPingDocument()?.NewSolution(false);
            }
        }

        /// <summary> Solves this component once, unless it is disabled; what the solve throws becomes an error message. </summary>
        public void ComputeData()
        {
            Expired = false;
            try
            {
                if (!Locked)
                {
                    SolveInstance(new GH_DataAccess(this));
                }
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
            }
        }

        public void Menu_AppendRuntimeMessages(ToolStripDropDown menu)
        {
            _messages.ForEach(message => Menu_AppendItem(menu, message.Key + ": " + message.Value));
        }

        public void Menu_AppendPreviewItem(ToolStripDropDown menu)
        {
            ToolStripMenuItem item = Menu_AppendItem(menu, "Preview");
            item.Checked = !Hidden;
            item.Click += (sender, e) => Hidden = !Hidden;
        }

        public void Menu_AppendEnableItem(ToolStripDropDown menu)
        {
            ToolStripMenuItem item = Menu_AppendItem(menu, "Enabled");
            item.Checked = !Locked;
            item.Click += (sender, e) => Locked = !Locked;
        }

        private static int AddParam(List<GH_Param> list, GH_Param param, object defaultValue)
        {
            param.PersistentData = defaultValue;
            param.Attributes = new GH_Attributes(param, new SizeF(20, 20), new PointF(0, 20 * list.Count + 10));
            list.Add(param);
            return list.Count - 1;
        }

        public class GH_InputParamManager
        {
            private readonly GH_Component _owner;

            internal GH_InputParamManager(GH_Component owner) => _owner = owner;

            public GH_Param this[int index] => _owner.Params.Input[index];

            private int Add(string name, string nickname, string description, Type type, GH_ParamAccess access, object defaultValue = null)
            {
                return AddParam(_owner.Params.Input, new GH_Param(name, nickname, description, type, access), defaultValue);
            }

            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default)
                => Add(name, nickname, description, typeof(Plane), access, @default);

            public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access)
                => Add(name, nickname, description, typeof(Box), access);

            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default)
                => Add(name, nickname, description, typeof(double), access, @default);

            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default)
                => Add(name, nickname, description, typeof(bool), access, @default);

            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access)
                => Add(name, nickname, description, typeof(Color), access);

            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access)
                => Add(name, nickname, description, typeof(object), access);
        }

        public class GH_OutputParamManager
        {
            private readonly GH_Component _owner;

            internal GH_OutputParamManager(GH_Component owner) => _owner = owner;

            private int Add(string name, string nickname, string description, Type type, GH_ParamAccess access)
            {
                return AddParam(_owner.Params.Output, new GH_Param(name, nickname, description, type, access), null);
            }

            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access)
                => Add(name, nickname, description, typeof(Plane), access);

            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access)
                => Add(name, nickname, description, typeof(Mesh), access);

            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access)
                => Add(name, nickname, description, typeof(object), access);
        }
    }

    /// <summary> Reads a component's inputs and stores its outputs during one solve. </summary>
    internal class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component _owner;

        public GH_DataAccess(GH_Component owner) => _owner = owner;

        /// <summary> False when the input has no value; numbers and booleans convert between types. </summary>
        public bool GetData<T>(int index, ref T destination)
        {
            object value = _owner.Params.Input[index].InputData;
            if (value is T typed)
            {
                destination = typed;
                return true;
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                destination = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            return false;
        }

        public bool SetData(int index, object data)
        {
            _owner.Params.Output[index].VolatileData = data;
            return true;
        }
    }

    public class GH_Document
    {
        public delegate void GH_ScheduleDelegate(GH_Document document);

        private readonly List<GH_ScheduleDelegate> _scheduled = new List<GH_ScheduleDelegate>();

        private DateTime? _scheduledTime;

        public List<GH_DocumentObject> Objects { get; } = new List<GH_DocumentObject>();

        public bool AddObject(GH_DocumentObject obj, bool update)
        {
            Objects.Add(obj);
            obj.Document = this;
            obj.AddedToDocument(this);
            if (update)
            {
                NewSolution(false);
            }
            return true;
        }

        public void RemoveObject(GH_DocumentObject obj, bool update)
        {
            Objects.Remove(obj);
            obj.RemovedFromDocument(this);
            obj.Document = null;
        }

        /// <summary> Solves every expired component. </summary>
        public void NewSolution(bool expireAllObjects)
        {
            foreach (GH_Component component in Objects.OfType<GH_Component>().ToList())
            {
                if (expireAllObjects)
                {
                    component.ExpireSolution(false);
                }
                if (component.Expired)
                {
                    component.ComputeData();
                }
            }
        }

        /// <summary> After the delay, the callback runs and then a new solution; requests before then join it. </summary>
        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback)
        {
            // No timer runs the scheduled solution in this stub, unlike Grasshopper, which starts
            // it by itself once the delay passes; here the callbacks wait until the host calls
            // RunScheduledSolution.
            lock (_scheduled)
            {
                DateTime time = DateTime.Now.AddMilliseconds(delay);
                if (_scheduledTime == null || time < _scheduledTime)
                {
                    _scheduledTime = time;
                }
                if (callback != null)
                {
                    _scheduled.Add(callback);
                }
            }
        }

        /// <summary> Host side: waits for the scheduled solution and runs it; false when none is scheduled. </summary>
        public bool RunScheduledSolution()
        {
            GH_ScheduleDelegate[] callbacks;
            lock (_scheduled)
            {
                if (_scheduledTime == null)
                {
                    return false;
                }
                double wait = (_scheduledTime.Value - DateTime.Now).TotalMilliseconds;
                if (wait > 0)
                {
                    System.Threading.Thread.Sleep((int)Math.Ceiling(wait));
                }
                callbacks = _scheduled.ToArray();
                _scheduled.Clear();
                _scheduledTime = null;
            }
            foreach (GH_ScheduleDelegate callback in callbacks)
            {
                callback(this);
            }
            NewSolution(false);
            return true;
        }
    }
}

namespace Grasshopper.Kernel.Attributes
{
    public class GH_Attributes : IGH_Attributes
    {
        private readonly SizeF _size;

        public GH_Attributes(GH_DocumentObject owner, SizeF size, PointF inputGrip = default)
        {
            DocObject = owner;
            _size = size;
            InputGrip = inputGrip;
        }

        public GH_DocumentObject DocObject { get; }

        public PointF Pivot { get; set; }

        public RectangleF Bounds => new RectangleF(Pivot, _size);

        public PointF InputGrip { get; }
    }
}

namespace Grasshopper.Kernel.Parameters
{
    /// <summary> An input or output of a component, or a source object that feeds an input. </summary>
    public class GH_Param : GH_DocumentObject
    {
        public GH_Param(string name, string nickname, string description, Type type, GH_ParamAccess access)
            : base(name, nickname, description, string.Empty, string.Empty)
        {
            Type = type;
        }

        /// <summary> The type of data it holds; object for a generic parameter. </summary>
        public Type Type { get; }

        public bool Optional { get; set; }

        /// <summary> The value set on the parameter itself, such as its default. </summary>
        public object PersistentData { get; set; }

        /// <summary> The value it gives: an output's last result, or a source's value. </summary>
        public object VolatileData { get; set; }

        public List<GH_Param> Sources { get; } = new List<GH_Param>();

        public int SourceCount => Sources.Count;

        /// <summary> What an input reads: its source's value where it has one, else its own. </summary>
        public object InputData => SourceCount > 0 ? Sources[0].VolatileData : PersistentData;

        public void AddSource(GH_Param source) => Sources.Add(source);
    }
}

namespace Grasshopper.Kernel.Special
{
    public class GH_SliderBase
    {
        public decimal Minimum { get; set; }

        public decimal Maximum { get; set; } = 1;

        public int DecimalPlaces { get; set; }

        public decimal Value { get; set; }
    }

    public class GH_NumberSlider : GH_Param
    {
        public GH_NumberSlider() : base("Number Slider", "Slider", string.Empty, typeof(decimal), GH_ParamAccess.item) { }

        public GH_SliderBase Slider { get; } = new GH_SliderBase();

        public override void CreateAttributes() => Attributes = new GH_Attributes(this, new SizeF(200, 20));

        /// <summary> Rounds the value to the slider's decimals and keeps it within its range. </summary>
        public bool SetSliderValue(decimal value)
        {
            value = Math.Min(Slider.Maximum, Math.Max(Slider.Minimum, Math.Round(value, Slider.DecimalPlaces)));
            Slider.Value = value;
            VolatileData = value;
            return true;
        }
    }

    public class GH_BooleanToggle : GH_Param
    {
        public GH_BooleanToggle() : base("Boolean Toggle", "Toggle", string.Empty, typeof(bool), GH_ParamAccess.item) { }

        public bool Value
        {
            get => VolatileData is bool value && value;
            set => VolatileData = value;
        }
    }
}

namespace Grasshopper.Kernel.Types
{
    /// <summary> Reads the pixels of a bitmap until released. </summary>
    public class GH_MemoryBitmap
    {
        private Bitmap _bitmap;

        public GH_MemoryBitmap(Bitmap bitmap) => _bitmap = bitmap;

        public Color Colour(int x, int y) => _bitmap.GetPixel(x, y);

        /// <summary>
        /// The apply argument is ignored and the bitmap reference is simply dropped, unlike
        /// Grasshopper, whose Release unlocks the pixel data and writes changes back into the
        /// bitmap when apply is true.
        /// </summary>
        public void Release(bool apply) => _bitmap = null;
    }
}
