/*
 * Collects static helpers for a Grasshopper plug-in running inside Rhino. It keeps the active
 * Rhino document, derives a meters-to-model-units factor from it, and builds two display meshes
 * from embedded vertex and face tables. It also offers label creation, bit tests, log stamping,
 * unix-time and megabyte formatting, canvas wiring of toggles and sliders, camera angle
 * conversion, clamping and range mapping. Shared state flows one way: SetDocument stores the
 * document, then the unit factor, then calls the two mesh builders, which read the document back
 * through GetDocument. That call must therefore come before the scale and mesh getters return
 * anything useful. Text pieces such as formats, separators and the random-id pattern come from
 * ComponentStrings, and the nested enums are plain numbered sets with no logic attached here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.UI;
using Button = System.Windows.Forms.Button;
using Color = System.Drawing.Color;
using Control = System.Windows.Forms.Control;

namespace CanvasUtilities;

/// <summary>
/// All members are static, so one document, one unit factor and one mesh pair are shared by every
/// caller in the process, and a second SetDocument call replaces them for all of them. Apart from
/// TimeFormat and UnixEpoch, the public fields are writable, so any code can change the sizes,
/// colours, fonts or materials that the rest of the plug-in reads. UnixEpoch is created with
/// DateTimeKind.Utc, which is what lets FormatUnixTime shift its result to local time.
/// </summary>
public class SharedHelpers
{
    /// <summary> String format used for readable date-time values. </summary>
    public static readonly string TimeFormat = ComponentStrings.Get29();

    /// <summary> Start of the unix time count. </summary>
    private static readonly DateTime UnixEpoch = new(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);

    /// <summary> Number of bytes in a megabyte. </summary>
    public static int BytesPerMegabyte = 1048576;

    /// <summary> Revision number of the data format. </summary>
    public static int RevisionNumber = 17;

    /// <summary> Numeric signature of the data files. </summary>
    public static int FileSignature = 56332531;

    /// <summary> Available scale steps. </summary>
    public static float[] ScaleSteps = {1, 0.2f, 0.1f, 0.05f, 0.02f, 0.01f, 0.005f};

    /// <summary> Supported colour scheme; Transparent. </summary>
    public static Color ClearColor = Color.Transparent;

    /// <summary> Default font for labels. </summary>
    public static Font LabelFont = new(Control.DefaultFont, FontStyle.Regular);

    /// <summary> Supported colour scheme; Orange. </summary>
    public static Color HighlightColor = Color.Orange;

    /// <summary> Supported graphic mesh display material for orange state notifications. </summary>
    public static DisplayMaterial HighlightMaterial = new(Color.Orange);

    /// <summary> Supported graphic mesh display material for red state notifications. </summary>
    public static DisplayMaterial ErrorMaterial = new(Color.Red);

    /// <summary> Index permutation table. </summary>
    public static byte[] IndexPermutation = {0, 7, 14, 4, 1, 3, 2, 9, 16, 15, 6, 5, 8, 10, 11};

    /// <summary> The active Rhino document </summary>
    private static Rhino.RhinoDoc _doc;

    /// <summary> Unit scaling factor from meters to the model units </summary>
    private static float _unitScale;

    /// <summary> Mount mesh in model units. </summary>
    private static Mesh _meshStick;

    /// <summary> Watch mesh in model units. </summary>
    private static Mesh _meshWatch;

    /// <summary> Active document getter. </summary>
    public static Rhino.RhinoDoc GetDocument()
    {
        // Returns whatever SetDocument last stored. Before the first call this is null, and both
        // mesh builders dereference it without a check.
        return _doc;
    }

    /// <summary> Active document setter. </summary>
    public static void SetDocument(Rhino.RhinoDoc value)
    {
        // _doc must be assigned before the mesh builders run, because both of them read the model
        // unit system back through GetDocument. A null value is stored first and then throws on
        // the next statement, when ModelUnitSystem is read.
        _doc = value;

        // Unit scale from meters to the model units.
        SetUnitScale((float)RhinoMath.UnitScale(UnitSystem.Meters, _doc.ModelUnitSystem));

        // Scale all meshes to unit size
        SetBaseMesh(InitializeMeshStick());
        // Neither builder reads _unitScale; each computes the same factor from the document
        // itself, so they depend only on _doc having been set above.
        SetTopMesh(InitializeMeshWatch());
    }

    /// <summary> Unit scaling factor getter. </summary>
    public static float GetUnitScale()
    {
        // Holds the RhinoMath.UnitScale factor from meters to the model unit, for example 1000 for
        // millimeters or 0.001 for kilometers. It stays 0 until SetDocument runs, so multiplying
        // lengths by it earlier collapses them to zero.
        return _unitScale;
    }

    /// <summary> Unit scaling factor setter. </summary>
    private static void SetUnitScale(float value)
    {
        // Only SetDocument calls this, so the factor always matches the document that was set
        // last.
        _unitScale = value;
    }

    /// <summary> Mount mesh getter. </summary>
    public static Mesh GetBaseMesh()
    {
        // Null before SetDocument. Each SetDocument call builds a new Mesh object, so a reference
        // taken earlier keeps its geometry in the old unit system.
        return _meshStick;
    }

    /// <summary> Mount mesh setter. </summary>
    private static void SetBaseMesh(Mesh value)
    {
        // Assigned only from SetDocument.
        _meshStick = value;
    }

    /// <summary> Watch mesh getter. </summary>
    public static Mesh GetTopMesh()
    {
        // Null before SetDocument. As with the mount mesh, a later SetDocument replaces the object
        // rather than changing the one already handed out.
        return _meshWatch;
    }

    /// <summary> Watch mesh setter. </summary>
    private static void SetTopMesh(Mesh value)
    {
        _meshWatch = value;
    }

    /// <summary> Common consistent label generator. </summary>
    /// <param name="value"> Variable name to be applied to the font </param>
    /// <returns> Label assuming consistent formatting </returns>
    public static Label CreateLabel(string value)
    {
        // Each call creates a new Label, but all labels share the single LabelFont instance, so
        // replacing that field affects only labels made afterwards. The width is fixed at 200
        // pixels and AutoSize is left at its default, so longer text does not widen the control.
        Label result = new()
        { 
            Text = ComponentStrings.Get21() + value + ComponentStrings.Get22(),
            Font = LabelFont,
            ForeColor = Color.DarkSlateGray,
            BackColor = Color.Transparent,
            TextAlign = ContentAlignment.MiddleLeft,
            Width = 200
        };
        return result;
    }

    /// <summary> Bitwise flag detector native to .Net. </summary>
    /// <param name="data"> byte data to be evaluated </param>
    /// <param name="index"> binary offset </param>
    /// <returns> True, if the binary bit in location 'index' is flagged </returns>
    public static bool IsBitSet(byte data, int index)
    {
        // Shifts 1 into position index and masks. For data 0b0000_1010 and index 1, the mask 1 <<
        // 1 is 2 and 10 & 2 is 2, so the result is true. Index 0 is the lowest bit, and for index
        // 8 to 31 the mask lies above the byte, so the result is false. C# uses only the low five
        // bits of an int shift count, so index 32 behaves like index 0.
        return (data & (1 << index)) != 0;
    }

    /// <summary> Bitwise flag validator native to .Net. </summary>
    /// <param name="data"> byte data to be evaluated </param>
    /// <param name="index"> binary offset </param>
    /// <returns> True, if the binary bit in location 'index' is flagged </returns>
    public static bool TestBit(byte data, int index)
    {
        // Computes exactly the same mask test as IsBitSet, so the two return identical results for
        // every input.
        return (data & (1 << index)) != 0;
    }

    /// <summary> Bitwise flag assignment native to .Net. </summary>
    /// <param name="data"> Source byte </param>
    /// <param name="index"> Target bit </param>
    /// <param name="value"> Value to set it to </param>
    /// <returns> Modified 'data' byte </returns>
    public static byte SetBit(byte data, int index, bool value)
    {
        // The mask is built as an int and then cast to byte; for index 3 it is 8 (0b0000_1000).
        // For index 8 to 31 the cast leaves 0, so neither branch below changes data.
        byte flag = (byte)(1 << index);
        // Setting ORs the mask in and clearing ANDs with its complement: data 5 with index 1 gives
        // 7 when value is true, and data 7 with index 1 gives 5 when value is false. The compound
        // assignment changes only the local copy of the byte parameter, so callers must use the
        // returned value.
        return value ? data |= flag : data &= (byte)~flag;
    }

    /// <summary> Generates a random identifier from a new Guid </summary>
    /// <returns> New identifier </returns>
    public static string CreateRandomId()
    {
        // Guid.NewGuid supplies 16 bytes, which Base64 encodes into 24 characters ending in two
        // '=' padding characters. Regex.Replace then rewrites every match of the ComponentStrings
        // pattern with the ComponentStrings replacement, so the final length and alphabet depend
        // on those two strings.
        return Regex.Replace(Convert.ToBase64String(Guid.NewGuid().ToByteArray()), ComponentStrings.Get23(), ComponentStrings.Get24());
    }

    /// <summary> Extra array overload ensuring new data is marked and placed at position zero throwing away the oldest data copying the original data down one index position </summary>
    /// <param name="arrayData"> Source array </param>
    /// <param name="data"> New data to add to the front of the array, throwing away the last index copying the source data down one index </param>
    public static void PushLogEntry(ref string[] arrayData, string data)
    {
        // Array.Copy treats overlapping source and target ranges in the same array as if it used a
        // temporary buffer. Each entry therefore moves one slot later and the last entry is lost:
        // [a, b, c] becomes [a, a, b] before slot 0 is replaced. An empty array passes a length of
        // -1, which Array.Copy rejects with an exception. A one-element array copies nothing and
        // only has its entry replaced.
        Array.Copy(arrayData, 0, arrayData, 1, arrayData.Length - 1);
        // Slot 0 receives the current local time in one ComponentStrings format, then a
        // ComponentStrings separator, then the message. StampMessage uses the same separator but
        // takes its time format from a different string.
        arrayData[0] = DateTime.Now.ToString(ComponentStrings.Get25()) + ComponentStrings.Get26() + data;
    }

    /// <summary> Basic overload to support logging in a standard fashion </summary>
    /// <param name="strData"> Receives the stamped data </param>
    /// <param name="strTemp"> Data to be added to the log </param>
    public static void StampMessage(ref string strData, string strTemp)
    {
        // Replaces strData instead of appending to it. The ref parameter is what carries the new
        // string back to the caller, since strings are immutable.
        strData = DateTime.Now.ToString(ComponentStrings.Get27()) + ComponentStrings.Get26() + strTemp;
    }

    /// <summary> Translation of unix seconds into readable local time </summary>
    /// <param name="value"> Seconds since the unix epoch </param>
    public static string FormatUnixTime(int value)
    {
        // AddSeconds on the UTC-kind epoch yields a UTC DateTime. A value of 86400 gives exactly
        // one day after the epoch, and negative values reach back before it.
        DateTime result = UnixEpoch.AddSeconds(value);
        // Because the Kind is Utc, ToLocalTime shifts by the machine's time zone offset, including
        // any daylight saving rule for that instant. The same input can therefore produce
        // different text on different machines.
        result = result.ToLocalTime();
        // TimeFormat comes from ComponentStrings, and ToString applies the current culture to any
        // names and separators it produces.
        return result.ToString(TimeFormat);
    }

    /// <summary> Calculate the number of seconds elapsed from an arbitrary fixed date time with time zone. </summary>
    /// <returns> Number of seconds elapsed. </returns>
    public static int GetUnixTimeNow()
    {
        // DateTime subtraction ignores Kind, so this unspecified-kind epoch acts as UTC against
        // UtcNow and no time zone offset enters the result. The int cast truncates TotalSeconds
        // toward zero, so a difference of 100.9 seconds returns 100.
        return (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
    }

    /// <summary> Collect a number of bytes to be converted into mega bytes, rounded to 2 decimals. </summary>
    /// <param name="value"> Byte value. </param>
    /// <returns> Megabyte size of the numeric byte value provided. </returns>
    public static string FormatMegabytes(int value)
    {
        // Divides in float by BytesPerMegabyte and rounds to two decimals: 1572864 gives 1.5, and
        // 1000000 gives 0.953674…, which rounds to 0.95. Math.Round with a digit count rounds
        // midpoints to even. ToString uses the current culture, so the decimal separator can be a
        // comma.
        return Math.Round((float)value / BytesPerMegabyte, 2).ToString();
    }
    /// <summary>
    /// Same formula for long sizes. Converting to float keeps 24 significant bits, so any byte
    /// count above 16777216 is itself rounded before the division.
    /// </summary>
    public static string FormatMegabytesLong(long value)
    {
        return Math.Round((float) value / BytesPerMegabyte, 2).ToString();
    }

    /// <summary> Connects a boolean toggle to an input that has no source. </summary>
    /// <param name="parameters"> Parameters of the component </param>
    /// <param name="attributes"> Attributes of the component </param>
    /// <param name="index"> Input index </param>
    public static void AddBooleanToggle(GH_ComponentParamServer parameters, IGH_Attributes attributes, int index)
    {
        // Nothing is added when the input already has any source. Repeated calls therefore add at
        // most one toggle for as long as that toggle stays connected.
        if (parameters.Input[index].SourceCount == 0)
        {
            GH_BooleanToggle toggle = new();
            // The attributes must exist before Pivot and Bounds are used below; before this call
            // toggle.Attributes has not been created.
            toggle.CreateAttributes();
            toggle.Value = false;
            toggle.NickName = ComponentStrings.Get28();
            // Places the toggle to the left of the input. X is the component pivot plus the input
            // grip X minus the toggle width, so the toggle's right edge lands on that sum. Y
            // subtracts half the toggle height to center it on the grip. For pivot (100, 50), grip
            // (20, 30) and a 60 by 20 toggle, the pivot becomes (60, 70).
            toggle.Attributes.Pivot = new PointF(
                attributes.DocObject.Attributes.Pivot.X + parameters.Input[index].Attributes.InputGrip.X - toggle.Attributes.Bounds.Width,
                attributes.DocObject.Attributes.Pivot.Y + parameters.Input[index].Attributes.InputGrip.Y - toggle.Attributes.Bounds.Height / 2f);
            // Without an active document, the toggle is built but never added or connected, and it
            // is simply dropped.
            if (Instances.ActiveCanvas.Document != null)
            {
                // The object is added to the document before it is registered as a source, so the
                // new wire joins two objects that both belong to that document.
                Instances.ActiveCanvas.Document.AddObject(toggle, false);
                parameters.Input[index].AddSource(toggle);
            }
        }
    }

    /// <summary> Connects a number slider to an input that has no source. </summary>
    /// <param name="parameters"> Parameters of the component </param>
    /// <param name="attributes"> Attributes of the component </param>
    /// <param name="index"> Input index </param>
    /// <param name="maximum"> Slider maximum </param>
    /// <param name="minimum"> Slider minimum </param>
    /// <param name="decimals"> Decimal places </param>
    /// <param name="value"> Initial value </param>
    public static void AddNumberSlider(GH_ComponentParamServer parameters, IGH_Attributes attributes, int index, decimal maximum, decimal minimum, int decimals, decimal value)
    {
        // Follows the same rule as AddBooleanToggle: it acts only on an input with no sources.
        if (parameters.Input[index].SourceCount == 0)
        {
            GH_NumberSlider slider = new();
            // CreateAttributes must run before Attributes.Pivot and Bounds are used below.
            slider.CreateAttributes();
            // Range and decimal places are set before SetSliderValue, so the initial value is
            // applied to this range rather than to the slider's defaults.
            slider.Slider.Maximum = maximum;
            slider.Slider.Minimum = minimum;
            slider.Slider.DecimalPlaces = decimals;
            slider.SetSliderValue(value);
            slider.NickName = ComponentStrings.Get28();
            // Uses the same placement as the toggle, with an extra 20-unit gap to the left. For
            // pivot (100, 50), grip (20, 30) and a 200 by 20 slider, the pivot becomes (-100, 70).
            slider.Attributes.Pivot = new PointF(
                attributes.DocObject.Attributes.Pivot.X + parameters.Input[index].Attributes.InputGrip.X - slider.Attributes.Bounds.Width - 20f,
                attributes.DocObject.Attributes.Pivot.Y + parameters.Input[index].Attributes.InputGrip.Y - slider.Attributes.Bounds.Height / 2f);
            // Instances.ActiveCanvas.Document is used here without a null check, so an active
            // canvas with an open document is a precondition of this method.
            Instances.ActiveCanvas.Document.AddObject(slider, false);
            parameters.Input[index].AddSource(slider);
        }
    }

    /// <summary> Part of a string before the first separator. </summary>
    public static string SubstringBefore(string value, string separator)
    {
        // Null, empty or whitespace-only input is returned unchanged.
        if (!string.IsNullOrWhiteSpace(value))
        {
            int index = value.IndexOf(separator, StringComparison.Ordinal);
            // The test is index > 0, so a separator found at position 0 counts the same as no
            // match. For "a-b-c" and "-" the result is "a", but "-abc" comes back whole. An empty
            // separator matches at 0 and also returns the whole value.
            if (index > 0)
            {
                return value.Substring(0, index);
            }
        }
        return value;
    }

    /// <summary> Part of a string after the last separator. </summary>
    public static string SubstringAfterLast(string value, string separator)
    {
        if (!string.IsNullOrWhiteSpace(value))
        {
            int index = value.LastIndexOf(separator, StringComparison.Ordinal);
            // As in SubstringBefore, a separator found only at position 0 leaves the value
            // unchanged, so "/c" stays "/c". A value that ends with the separator, such as "a/",
            // returns an empty string.
            if (index > 0)
            {
                // Skips the whole separator. For example, "a/b/c" with "/" gives "c".
                return value.Substring(index + separator.Length);
            }
        }
        return value;
    }

    /// <summary> Reads every property of an object. </summary>
    public static void DumpProperties(object value)
    {
        if (value != null)
        {
            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(value))
            {
                _ = descriptor.Name;
                descriptor.GetValue(value);
            }
        }
    }

    /// <summary> Vertical field of view of a viewport in degrees. </summary>
    public static float GetViewportAngle(RhinoViewport viewport)
    {
        // GetCameraAngle reports half angles in radians for the diagonal, vertical and horizontal
        // extents; only the vertical one is used.
        viewport.GetCameraAngle(out double halfDiagonal, out double halfVertical, out double halfHorizontal);
        // Doubles the half angle and converts it to degrees: a half vertical angle of 0.5236 rad
        // (30°) gives 60.
        return (float)(180.0 / Math.PI * halfVertical * 2.0);
    }

    /// <summary> Field of view in degrees for a focal length. </summary>
    public static float FocalLengthToFov(float focalLength, float sensorSize = 24f)
    {
        // Uses the pinhole relation fov = 2·atan(sensor / (2·focal)) in degrees. With the default
        // sensor of 24 and a focal length of 50, atan(0.24) is about 13.50°, so the result is
        // about 27.0°. A focal length of 0 makes the float division infinite and atan gives 90°,
        // so the result is 180. A negative focal length gives a negative angle.
        return (float)(2.0 * (Math.Atan(sensorSize / (2f * focalLength)) * 180.0 / Math.PI));
    }

    /// <summary> Focal length for a field of view in degrees. </summary>
    public static float FovToFocalLength(float fov, float sensorSize = 24f)
    {
        // Inverse of FocalLengthToFov, computing focal = 0.5·sensor / tan(fov/2). Feeding back 27°
        // gives tan(13.5°) ≈ 0.2401 and a result of about 49.98. A fov of 0 makes the tangent 0
        // and returns positive infinity. A fov of 180 puts the tangent near its pole and yields a
        // tiny positive value rather than 0.
        return (float)(0.5 * (sensorSize / Math.Tan(fov / 2f * Math.PI / 180.0)));
    }

    /// <summary> Limits a value to a range. </summary>
    public static float Clamp(float value, float min, float max)
    {
        // The lower bound is tested first, so when min is above max, a value below min returns
        // min: Clamp(5, 10, 0) gives 10, while Clamp(20, 10, 0) gives 0 through the second test. A
        // NaN value fails both comparisons and is returned as NaN.
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return value;
    }

    /// <summary> Limits a value to a range. </summary>
    public static int ClampInt(int value, int min, int max)
    {
        // Uses the same order of tests as Clamp, for integers: ClampInt(-3, 0, 9) gives 0 and
        // ClampInt(12, 0, 9) gives 9.
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return value;
    }

    /// <summary> Maps a value from one range to another. </summary>
    public static float Remap(float value, float fromMin, float fromMax, float toMin, float toMax)
    {
        // A linear map with no clamping. Mapping 5 from 0..10 to 100..200 gives 0.5·100 + 100 =
        // 150, while 20 gives 300, outside the target range. Reversed target ranges mirror the
        // result: 2 from 0..10 to 1..0 gives 0.8. When fromMin equals fromMax, the float division
        // by zero produces infinity or NaN instead of throwing.
        return (value - fromMin) / (fromMax - fromMin) * (toMax - toMin) + toMin;
    }
 
    /// <summary> Rhino.Geometry CalleVik watch mesh object populated from static data. </summary>
    /// <returns> Mesh created from static data </returns>
    private static Mesh InitializeMeshWatch()
    {
        // Vertex coordinates below are in meters. Faces refer to vertices by their zero-based
        // position in this list, so inserting or removing a point shifts every later index the
        // face list relies on.
        Mesh watch = new();
        // Several points repeat the same coordinates under different indices, and faces use their
        // own copies. Compact at the end removes only vertices that no face references; it does
        // not merge these duplicates.
        watch.Vertices.AddVertices(new List<Point3d>
        {
            new(-0.0417049452662468, 0, -0.0580098070204258),
            new(-0.0293878167867661, 0, -0.128136813640594),
            new(-0.0293878167867661, -0.0603972338140011, -0.128136813640594),
            new(-0.0293878167867661, -0.0603972338140011, -0.128136813640594),
            new(-0.0417049452662468, 0, -0.0580098070204258),
            new(-0.035662654787302, -0.0296284724026918, -0.0163795780390501),
            new(-0.0406797491014004, -0.00502706877887249, -0.0294759962707758),
            new(-0.0293878167867661, -0.0603972338140011, -0.0333895459771156),
            new(-0.0293878167867661, -0.0603972338140011, -0.099840372800827),
            new(-0.0320880711078644, -0.0471564941108227, -0.0752149373292923),
            new(-0.0379566997289658, -0.0183795820921659, -0.047252282500267),
            new(0.0417049452662468, 0, -0.0580098070204258),
            new(0.0293878167867661, 0, -0.128136813640594),
            new(0.0293878167867661, -0.0603972338140011, -0.128136813640594),
            new(0.0293878167867661, 0, -0.128136813640594),
            new(-0.0293878167867661, 0, -0.128136813640594),
            new(0.0293878167867661, -0.0225521959364414, -0.1700798869133),
            new(-0.0293878167867661, -0.0225521959364414, -0.1700798869133),
            new(-0.0230293124914169, -0.0338693112134933, -0.191127717494965),
            new(0.0230293124914169, -0.0338693112134933, -0.191127717494965),
            new(-0.0293878167867661, -0.0225521959364414, -0.1700798869133),
            new(-0.0230293124914169, -0.0338693112134933, -0.191127717494965),
            new(-0.0293878167867661, -0.0744316279888153, -0.196254149079323),
            new(-0.0231519807130098, -0.059998594224453, -0.204014584422112),
            new(0.0293878167867661, -0.0744316279888153, -0.196254149079323),
            new(0.0231519807130098, -0.059998594224453, -0.204014584422112),
            new(0.0293878167867661, -0.0225521959364414, -0.1700798869133),
            new(0.0230293124914169, -0.0338693112134933, -0.191127717494965),
            new(-0.0293878167867661, -0.0744316279888153, -0.196254149079323),
            new(-0.0293878167867661, -0.0603972338140011, -0.099840372800827),
            new(-0.0166229102760553, -0.0871702209115028, -0.189404785633087),
            new(-0.00684340251609683, -0.0936614498496056, -0.161705896258354),
            new(0.0293878167867661, -0.0603972338140011, -0.099840372800827),
            new(0.0293878167867661, -0.0744316279888153, -0.196254149079323),
            new(0.00684340251609683, -0.0936614498496056, -0.161705896258354),
            new(0.0166229102760553, -0.0871702209115028, -0.189404785633087),
            new(0.0231519807130098, -0.059998594224453, -0.204014584422112),
            new(0.0293878167867661, -0.0744316279888153, -0.196254149079323),
            new(-0.0166229102760553, -0.0871702209115028, -0.189404785633087),
            new(-0.0293878167867661, -0.0744316279888153, -0.196254149079323),
            new(0.0166229102760553, -0.0871702209115028, -0.189404785633087),
            new(-0.0231519807130098, -0.059998594224453, -0.204014584422112),
            new(-0.0166229102760553, -0.0871702209115028, -0.189404785633087),
            new(-0.00684340251609683, -0.0936614498496056, -0.161705896258354),
            new(0.0166229102760553, -0.0871702209115028, -0.189404785633087),
            new(0.00684340251609683, -0.0936614498496056, -0.161705896258354),
            new(0.0231519807130098, -0.059998594224453, -0.204014584422112),
            new(0.0230293124914169, -0.0338693112134933, -0.191127717494965),
            new(-0.0230293124914169, -0.0338693112134933, -0.191127717494965),
            new(-0.0231519807130098, -0.059998594224453, -0.204014584422112),
            new(-0.0293878167867661, 0, 0),
            new(0.0293878167867661, 0, 0),
            new(0.0750000029802322, 0.0815453231334686, -0.0477282740175724),
            new(0.0381334275007248, 0.13109415769577, -0.0767290815711021),
            new(-0.0381334275007248, 0.13109415769577, -0.0767290815711021),
            new(-0.0750000029802322, 0.0815453231334686, -0.0477282740175724),
            new(-0.0750000029802322, 0.0367814712226391, -0.0215281043201685),
            new(0.0750000029802322, 0.0367814712226391, -0.0215281043201685),
            new(-0.0233230385929346, 0.0132684074342251, -0.00776596553623676),
            new(-0.059625968337059, 0.0425429344177246, -0.0249002743512392),
            new(-0.059625968337059, 0.0776520147919655, -0.0454495325684547),
            new(-0.0297348964959383, 0.117825746536255, -0.0689631178975105),
            new(0.0297348964959383, 0.117825746536255, -0.0689631178975105),
            new(0.059625968337059, 0.0776520147919655, -0.0454495325684547),
            new(0.059625968337059, 0.0425429344177246, -0.0249002743512392),
            new(0.0233230385929346, 0.0132684074342251, -0.00776596553623676),
            new(0.0750000029802322, 0.0367814712226391, -0.0215281043201685),
            new(0.0750000029802322, 0.0815453231334686, -0.0477282740175724),
            new(0.0750000029802322, 0.011491977609694, -0.0647360309958458),
            new(0.0750000029802322, 0.056255828589201, -0.0909362062811852),
            new(0.0381334275007248, 0.105804666876793, -0.119937010109425),
            new(0.0381334275007248, 0.13109415769577, -0.0767290815711021),
            new(0.0750000029802322, 0.056255828589201, -0.0909362062811852),
            new(0.0750000029802322, 0.0815453231334686, -0.0477282740175724),
            new(-0.0381334275007248, 0.13109415769577, -0.0767290815711021),
            new(-0.0381334275007248, 0.105804666876793, -0.119937010109425),
            new(0.0381334275007248, 0.13109415769577, -0.0767290815711021),
            new(0.0381334275007248, 0.105804666876793, -0.119937010109425),
            new(-0.0750000029802322, 0.056255828589201, -0.0909362062811852),
            new(-0.0750000029802322, 0.0815453231334686, -0.0477282740175724),
            new(-0.0381334275007248, 0.105804666876793, -0.119937010109425),
            new(-0.0381334275007248, 0.13109415769577, -0.0767290815711021),
            new(-0.0750000029802322, 0.011491977609694, -0.0647360309958458),
            new(-0.0750000029802322, 0.056255828589201, -0.0909362062811852),
            new(-0.0750000029802322, 0.0367814712226391, -0.0215281043201685),
            new(-0.0750000029802322, 0.0815453231334686, -0.0477282740175724),
            new(0.0293878167867661, 0, 0),
            new(0.0750000029802322, 0.0367814712226391, -0.0215281043201685),
            new(0.0750000029802322, 0.011491977609694, -0.0647360309958458),
            new(0.0379566997289658, -0.0183795820921659, -0.047252282500267),
            new(0.0406797491014004, -0.00502706877887249, -0.0294759962707758),
            new(-0.059625968337059, 0.0425429344177246, -0.0249002743512392),
            new(-0.059625968337059, 0.0776520147919655, -0.0454495325684547),
            new(-0.059625968337059, 0.0523625239729881, -0.0886574611067772),
            new(-0.059625968337059, 0.0172534435987473, -0.0681082010269165),
            new(-0.059625968337059, 0.0776520147919655, -0.0454495325684547),
            new(-0.0297348964959383, 0.117825746536255, -0.0689631178975105),
            new(-0.0297348964959383, 0.0925362557172775, -0.112171046435833),
            new(-0.059625968337059, 0.0523625239729881, -0.0886574611067772),
            new(-0.0297348964959383, 0.117825746536255, -0.0689631178975105),
            new(0.0297348964959383, 0.117825746536255, -0.0689631178975105),
            new(0.0297348964959383, 0.0925362557172775, -0.112171046435833),
            new(-0.0297348964959383, 0.0925362557172775, -0.112171046435833),
            new(0.0297348964959383, 0.117825746536255, -0.0689631178975105),
            new(0.059625968337059, 0.0776520147919655, -0.0454495325684547),
            new(0.059625968337059, 0.0523625239729881, -0.0886574611067772),
            new(0.0297348964959383, 0.0925362557172775, -0.112171046435833),
            new(0.059625968337059, 0.0776520147919655, -0.0454495325684547),
            new(0.059625968337059, 0.0523625239729881, -0.0886574611067772),
            new(0.059625968337059, 0.0425429344177246, -0.0249002743512392),
            new(0.059625968337059, 0.0172534435987473, -0.0681082010269165),
            new(-0.0233230385929346, 0.0132684074342251, -0.00776596553623676),
            new(-0.059625968337059, 0.0425429344177246, -0.0249002743512392),
            new(-0.0233230385929346, 0, -0.030435474589467),
            new(-0.059625968337059, 0.0172534435987473, -0.0681082010269165),
            new(-0.0382302179932594, 0, -0.0580098070204258),
            new(0.0233230385929346, 0.0132684074342251, -0.00776596553623676),
            new(0.0233230385929346, 0, -0.030435474589467),
            new(-0.0233230385929346, 0.0132684074342251, -0.00776596553623676),
            new(-0.0233230385929346, 0, -0.030435474589467),
            new(0.0293878167867661, 0, 0),
            new(0.035662654787302, -0.0296284724026918, -0.0163795780390501),
            new(0.0406797491014004, -0.00502706877887249, -0.0294759962707758),
            new(0.0293878167867661, -0.0603972338140011, -0.128136813640594),
            new(0.0417049452662468, 0, -0.0580098070204258),
            new(0.035662654787302, -0.0296284724026918, -0.0163795780390501),
            new(0.0406797491014004, -0.00502706877887249, -0.0294759962707758),
            new(0.0293878167867661, -0.0603972338140011, -0.0333895459771156),
            new(0.0293878167867661, -0.0603972338140011, -0.099840372800827),
            new(0.0320880711078644, -0.0471564941108227, -0.0752149373292923),
            new(0.0379566997289658, -0.0183795820921659, -0.047252282500267),
            new(0.0293878167867661, -0.0744316279888153, -0.196254149079323),
            new(0.0293878167867661, -0.0603972338140011, -0.099840372800827),
            new(0.0293878167867661, -0.0603972338140011, -0.128136813640594),
            new(0.0293878167867661, 0, -0.128136813640594),
            new(0.0293878167867661, -0.0225521959364414, -0.1700798869133),
            new(0.0381334275007248, 0.105804666876793, -0.119937010109425),
            new(0.0750000029802322, 0.056255828589201, -0.0909362062811852),
            new(-0.0381334275007248, 0.105804666876793, -0.119937010109425),
            new(-0.0750000029802322, 0.056255828589201, -0.0909362062811852),
            new(-0.0750000029802322, 0.011491977609694, -0.0647360309958458),
            new(0.0750000029802322, 0.011491977609694, -0.0647360309958458),
            new(-0.059625968337059, 0.0172534435987473, -0.0681082010269165),
            new(-0.0382302179932594, 0, -0.0580098070204258),
            new(-0.059625968337059, 0.0523625239729881, -0.0886574611067772),
            new(-0.0297348964959383, 0.0925362557172775, -0.112171046435833),
            new(0.0297348964959383, 0.0925362557172775, -0.112171046435833),
            new(0.059625968337059, 0.0523625239729881, -0.0886574611067772),
            new(0.059625968337059, 0.0172534435987473, -0.0681082010269165),
            new(0.0417049452662468, 0, -0.0580098070204258),
            new(0.0382302179932594, 0, -0.0580098070204258),
            new(0.0562499985098839, -0.00285655120387673, -0.0563378743827343),
            new(0.0562499985098839, 0.00490496400743723, -0.0608806684613228),
            new(0.046875, 0.00490496400743723, -0.0608806684613228),
            new(0.0562499985098839, 0.00102420651819557, -0.0586092732846737),
            new(0.046875, -0.00285655120387673, -0.0563378743827343),
            new(0.046875, 0.00102420651819557, -0.0586092732846737),
            new(0.0379566997289658, -0.0183795820921659, -0.047252282500267),
            new(-0.0417049452662468, 0, -0.0580098070204258),
            new(-0.0562499985098839, 0.00490496400743723, -0.0608806684613228),
            new(-0.0562499985098839, 0.00102420651819557, -0.0586092732846737),
            new(-0.046875, 0.00490496400743723, -0.0608806684613228),
            new(-0.046875, 0.00102420651819557, -0.0586092732846737),
            new(-0.0379566997289658, -0.0183795820921659, -0.047252282500267),
            new(0.059625968337059, 0.0425429344177246, -0.0249002743512392),
            new(0.059625968337059, 0.0172534435987473, -0.0681082010269165),
            new(0.0233230385929346, 0.0132684074342251, -0.00776596553623676),
            new(0.0233230385929346, 0, -0.030435474589467),
            new(0.0382302179932594, 0, -0.0580098070204258),
            new(-0.0293878167867661, 0, 0),
            new(-0.035662654787302, -0.0296284724026918, -0.0163795780390501),
            new(-0.0406797491014004, -0.00502706877887249, -0.0294759962707758),
            new(-0.0293878167867661, -0.0744316279888153, -0.196254149079323),
            new(-0.0293878167867661, -0.0603972338140011, -0.099840372800827),
            new(-0.0293878167867661, -0.0603972338140011, -0.128136813640594),
            new(-0.0293878167867661, 0, -0.128136813640594),
            new(-0.0293878167867661, -0.0225521959364414, -0.1700798869133),
            new(-0.0750000029802322, 0.0367814712226391, -0.0215281043201685),
            new(-0.0750000029802322, 0.011491977609694, -0.0647360309958458),
            new(-0.0293878167867661, 0, 0),
            new(-0.0406797491014004, -0.00502706877887249, -0.0294759962707758),
            new(-0.0379566997289658, -0.0183795820921659, -0.047252282500267),
            new(-0.035662654787302, -0.0296284724026918, -0.0163795780390501),
            new(-0.0293878167867661, 0, 0),
            new(-0.0293878167867661, -0.0603972338140011, -0.0333895459771156),
            new(0.0293878167867661, 0, 0),
            new(0.035662654787302, -0.0296284724026918, -0.0163795780390501),
            new(0.0293878167867661, -0.0603972338140011, -0.0333895459771156),
            new(-0.0293878167867661, -0.0603972338140011, -0.0333895459771156),
            new(-0.0320880711078644, -0.0471564941108227, -0.0752149373292923),
            new(0.0320880711078644, -0.0471564941108227, -0.0752149373292923),
            new(0.0293878167867661, -0.0603972338140011, -0.0333895459771156),
            new(-0.0320880711078644, -0.0471564941108227, -0.0752149373292923),
            new(-0.0293878167867661, -0.0603972338140011, -0.099840372800827),
            new(0.0293878167867661, -0.0603972338140011, -0.099840372800827),
            new(0.0320880711078644, -0.0471564941108227, -0.0752149373292923),
            new(0.00684340251609683, -0.0936614498496056, -0.161705896258354),
            new(-0.00684340251609683, -0.0936614498496056, -0.161705896258354),
            new(-0.0417049452662468, 0, -0.0580098070204258),
            new(-0.0293878167867661, 0, -0.128136813640594),
            new(0.0293878167867661, 0, -0.128136813640594),
            new(0.0417049452662468, 0, -0.0580098070204258),
            new(0.0233230385929346, 0, -0.030435474589467),
            new(-0.0233230385929346, 0, -0.030435474589467),
            new(0.0382302179932594, 0, -0.0580098070204258),
            new(-0.0382302179932594, 0, -0.0580098070204258)
        });
        // Three indices make a triangle and four make a quad. Each face's vertex order decides
        // which side its normal faces when ComputeNormals runs. The highest index used here is
        // 205, so the vertex list above must keep at least 206 points.
        watch.Faces.AddFaces(new List<MeshFace>
        {
            new(2, 0, 1),
            new(9, 3, 8),
            new(4, 3, 10),
            new(9, 10, 3),
            new(9, 5, 10),
            new(5, 6, 10),
            new(7, 5, 9),
            new(13, 12, 11),
            new(15, 14, 16, 17),
            new(19, 18, 17, 16),
            new(20, 23, 22),
            new(23, 20, 21),
            new(24, 27, 26),
            new(27, 24, 25),
            new(29, 28, 30),
            new(30, 31, 29),
            new(35, 32, 34),
            new(32, 35, 33),
            new(41, 36, 39),
            new(37, 39, 36),
            new(38, 37, 40),
            new(39, 37, 38),
            new(42, 44, 45, 43),
            new(47, 46, 49, 48),
            new(55, 56, 59),
            new(50, 59, 56),
            new(59, 50, 58),
            new(51, 58, 50),
            new(61, 55, 60),
            new(59, 60, 55),
            new(53, 54, 61),
            new(55, 61, 54),
            new(64, 65, 51),
            new(58, 51, 65),
            new(52, 64, 57),
            new(51, 57, 64),
            new(61, 62, 53),
            new(52, 53, 62),
            new(62, 63, 52),
            new(64, 52, 63),
            new(67, 66, 68, 69),
            new(71, 73, 72, 70),
            new(75, 74, 76, 77),
            new(79, 81, 80, 78),
            new(83, 82, 84, 85),
            new(88, 87, 90),
            new(86, 90, 87),
            new(89, 88, 90),
            new(94, 93, 92, 91),
            new(98, 97, 96, 95),
            new(102, 101, 100, 99),
            new(106, 105, 104, 103),
            new(108, 110, 109, 107),
            new(115, 111, 113),
            new(114, 112, 115),
            new(111, 115, 112),
            new(117, 119, 118, 116),
            new(121, 122, 120),
            new(129, 128, 123),
            new(124, 130, 123),
            new(129, 123, 130),
            new(129, 130, 125),
            new(125, 130, 126),
            new(127, 129, 125),
            new(133, 135, 134),
            new(131, 133, 132),
            new(135, 133, 131),
            new(153, 152, 154, 156),
            new(156, 154, 151, 155),
            new(159, 161, 162, 160),
            new(157, 155, 151),
            new(141, 151, 154),
            new(155, 157, 149),
            new(155, 149, 156),
            new(150, 153, 149),
            new(156, 149, 153),
            new(157, 151, 141),
            new(137, 141, 148),
            new(152, 148, 141),
            new(147, 137, 148),
            new(136, 137, 146),
            new(146, 137, 147),
            new(152, 153, 148),
            new(152, 141, 154),
            new(160, 158, 163),
            new(161, 143, 158),
            new(143, 161, 142),
            new(158, 160, 162),
            new(142, 161, 159),
            new(159, 160, 140),
            new(158, 162, 161),
            new(160, 163, 140),
            new(150, 148, 153),
            new(136, 145, 138),
            new(139, 138, 145),
            new(146, 145, 136),
            new(140, 139, 144, 142),
            new(159, 140, 142),
            new(145, 144, 139),
            new(168, 164, 165),
            new(167, 166, 168),
            new(164, 168, 166),
            new(170, 169, 171),
            new(174, 175, 176),
            new(172, 173, 174),
            new(176, 172, 174),
            new(180, 177, 178),
            new(177, 180, 179),
            new(178, 181, 180),
            new(187, 186, 182, 184),
            new(183, 182, 186, 185),
            new(189, 190, 191, 188),
            new(197, 196, 194),
            new(193, 197, 194),
            new(195, 192, 193, 194),
            new(199, 204, 200),
            new(204, 201, 200),
            new(205, 202, 204),
            new(204, 199, 205),
            new(205, 199, 198),
            new(203, 202, 205)
        });
        // Scales uniformly about the world origin by the meters-to-model factor; in millimeters
        // the factor is 1000, so the 0.075 half width becomes 75. The document is read again here
        // instead of _unitScale, giving the same factor in double precision.
        watch.Scale(RhinoMath.UnitScale(UnitSystem.Meters, GetDocument().ModelUnitSystem));
        // Rotates about the world Z axis through the origin. Together with the next line, a point
        // (x, y, z) ends at (y, x, -z): the -90° turn about Z maps it to (y, -x, z), then the 180°
        // turn about X negates y and z. For example, the meter point (0.075, 0.0815, -0.0477),
        // times the unit factor, ends at (0.0815, 0.075, 0.0477) times that factor.
        watch.Transform(Transform.Rotation(RhinoMath.ToRadians(-90), Point3d.Origin));
        watch.Transform(Transform.Rotation(RhinoMath.ToRadians(180), Vector3d.XAxis, Point3d.Origin));
        // Normals are computed after every transform, from the final vertex positions and face
        // winding.
        watch.Normals.ComputeNormals();
        // Compact drops unreferenced vertices and shrinks the arrays. Each call returns a newly
        // built mesh.
        watch.Compact();
        return watch;
    }

    /// <summary> Rhino.Geometry CalleVik StickMount mesh object populated from static data. </summary>
    /// <returns> Mesh created from static data </returns>
    private static Mesh InitializeMeshStick()
    {
        // Follows the same pattern as the watch builder: meter coordinates and index-based faces,
        // then unit scaling, an offset, two rotations, normals and compaction.
        Mesh stick = new();
        // Most coordinates are float literals widened to double, so a value such as 0.1f carries
        // float rounding and enters as about 0.100000001490116. Some later points are written out
        // with those longer values directly.
        stick.Vertices.AddVertices(new List<Point3d>
        {
            new(-0.09f, -0.09f, -0.04f),
            new(-0.09f, -0.09f, 0),
            new(0.09f, -0.09f, -0.04f),
            new(0.09f, -0.09f, 0),
            new(-0.045f, 0.085f, -0.04f),
            new(-0.045f, 0.085f, 0),
            new(-0.095f, 0.08f, -0.04f),
            new(-0.095f, 0.08f, 0),
            new(0.09f, -0.09f, 0),
            new(-0.09f, -0.09f, 0),
            new(0.1f, -0.03f, 0),
            new(-0.1f, -0.03f, 0),
            new(-0.025f, 0.04f, -0.04f),
            new(-0.0344868339598179, -0.00816227775067091, -0.04f),
            new(-0.1f, 0.04f, -0.04f),
            new(-0.1f, -0.03f, -0.04f),
            new(0.0344868339598179, -0.00816227775067091, -0.04f),
            new(0.025f, 0.04f, -0.04f),
            new(0.1f, 0.04f, -0.04f),
            new(0.1f, -0.03f, -0.04f),
            new(-0.09f, -0.09f, -0.04f),
            new(0.09f, -0.09f, -0.04f),
            new(0.095f, 0.08f, -0.04f),
            new(0.045f, 0.085f, -0.04f),
            new(-0.095f, 0.08f, -0.04f),
            new(-0.025f, 0.0675f, -0.04f),
            new(-0.045f, 0.085f, -0.04f),
            new(0.025f, 0.0675f, -0.04f),
            new(-0.1f, 0.04f, 0),
            new(0.1f, 0.04f, 0),
            new(0.095f, 0.08f, 0),
            new(0.045f, 0.085f, 0),
            new(-0.095f, 0.08f, 0),
            new(-0.025f, 0.0675f, 0),
            new(-0.045f, 0.085f, 0),
            new(0.025f, 0.0675f, 0),
            new(-0.095f, 0.08f, 0),
            new(-0.095f, 0.08f, -0.04f),
            new(-0.1f, 0.04f, 0),
            new(-0.1f, 0.04f, -0.04f),
            new(0.095f, 0.08f, 0),
            new(0.095f, 0.08f, -0.04f),
            new(0.1f, 0.04f, 0),
            new(0.1f, 0.04f, -0.04f),
            new(-0.025f, 0.0675f, 0),
            new(-0.025f, 0.0675f, -0.04f),
            new(-0.045f, 0.085f, 0),
            new(-0.045f, 0.085f, -0.04f),
            new(0.045f, 0.085f, 0),
            new(0.045f, 0.085f, -0.04f),
            new(0.025f, 0.0675f, 0),
            new(0.025f, 0.0675f, -0.04f),
            new(0.025f, 0.0675f, 0),
            new(0.025f, 0.0675f, -0.04f),
            new(-0.025f, 0.0675f, 0),
            new(-0.025f, 0.0675f, -0.04f),
            new(0.095f, 0.08f, -0.04f),
            new(0.095f, 0.08f, 0),
            new(0.045f, 0.085f, -0.04f),
            new(0.045f, 0.085f, 0),
            new(-0.1f, -0.03f, 0),
            new(-0.1f, -0.03f, -0.04f),
            new(-0.09f, -0.09f, 0),
            new(-0.09f, -0.09f, -0.04f),
            new(0.1f, -0.03f, 0),
            new(0.1f, -0.03f, -0.04f),
            new(0.09f, -0.09f, 0),
            new(0.09f, -0.09f, -0.04f),
            new(-0.1f, -0.03f, 0.0225f),
            new(-0.11f, -0.02f, 0.0225f),
            new(-0.11f, 0.03f, 0.0225f),
            new(-0.1f, 0.04f, 0.0225f),
            new(0.1f, 0.04f, 0.0225f),
            new(0.11f, -0.02f, 0.0225f),
            new(0.1f, -0.03f, 0.0225f),
            new(0.11f, 0.03f, 0.0225f),
            new(-0.025f, 0.04f, -0.0897727236151695),
            new(-0.0344868339598179, -0.00816227775067091, -0.0906351655721664),
            new(-0.1f, -0.03f, -0.0975f),
            new(-0.11f, -0.02f, -0.0975f),
            new(-0.11f, 0.03f, -0.0975f),
            new(-0.10008130222559, 0.0399186983704567, -0.0975f),
            new(0.025f, 0.04f, -0.0897727236151695),
            new(0.0344868339598179, -0.00816227775067091, -0.0906351655721664),
            new(0.1f, -0.03f, -0.0975f),
            new(0.10008130222559, 0.0399186983704567, -0.0975f),
            new(0.11f, -0.02f, -0.0975f),
            new(0.11f, 0.03f, -0.0975f),
            new(-0.0344868339598179, -0.00816227775067091, -0.04f),
            new(-0.0344868339598179, -0.00816227775067091, -0.0906351655721664),
            new(-0.025f, 0.04f, -0.04f),
            new(-0.025f, 0.04f, -0.0897727236151695),
            new(-0.1f, -0.03f, -0.04f),
            new(-0.0344868339598179, -0.00816227775067091, -0.04f),
            new(-0.0344868339598179, -0.00816227775067091, -0.0906351655721664),
            new(-0.1f, -0.03f, -0.0975f),
            new(0.0344868339598179, -0.00816227775067091, -0.04f),
            new(0.0344868339598179, -0.00816227775067091, -0.0906351655721664),
            new(0.025f, 0.04f, -0.04f),
            new(0.025f, 0.04f, -0.0897727236151695),
            new(0.1f, -0.03f, -0.04f),
            new(0.0344868339598179, -0.00816227775067091, -0.04f),
            new(0.0344868339598179, -0.00816227775067091, -0.0906351655721664),
            new(0.1f, -0.03f, -0.0975f),
            new(0.1f, -0.03f, 0.0225f),
            new(0.1f, -0.03f, 0),
            new(-0.1f, -0.03f, 0.0225f),
            new(-0.1f, -0.03f, 0),
            new(-0.1f, -0.03f, -0.0975f),
            new(-0.11f, -0.02f, -0.0975f),
            new(-0.11f, -0.02f, 0.0225f),
            new(-0.1f, -0.03f, -0.04f),
            new(-0.1f, -0.03f, 0),
            new(-0.1f, -0.03f, 0.0225f),
            new(-0.11f, -0.02f, 0.0225f),
            new(-0.11f, -0.02f, -0.0975f),
            new(-0.11f, 0.03f, 0.0225f),
            new(-0.11f, 0.03f, -0.0975f),
            new(-0.1f, 0.04f, -0.04f),
            new(-0.025f, 0.04f, -0.04f),
            new(-0.025f, 0.04f, -0.0897727236151695),
            new(-0.10008130222559, 0.0399186983704567, -0.0975f),
            new(-0.11f, 0.03f, -0.0975f),
            new(-0.11f, 0.03f, 0.0225f),
            new(-0.10008130222559, 0.0399186983704567, -0.0975f),
            new(-0.100000001490116, 0.0399999991059303, -0.0399999991059303),
            new(-0.100000001490116, 0.0399999991059303, 0.0225000008940697),
            new(-0.100000001490116, 0.0399999991059303, 0),
            new(0.109999999403954, 0.0299999993294477, 0.0225000008940697),
            new(0.109999999403954, 0.0299999993294477, -0.0974999964237213),
            new(0.109999999403954, -0.0199999995529652, 0.0225000008940697),
            new(0.109999999403954, -0.0199999995529652, -0.0974999964237213),
            new(0.109999999403954, -0.0199999995529652, -0.0974999964237213),
            new(0.109999999403954, -0.0199999995529652, 0.0225000008940697),
            new(0.100000001490116, -0.0299999993294477, -0.0974999964237213),
            new(0.100000001490116, -0.0299999993294477, -0.0399999991059303),
            new(0.100000001490116, -0.0299999993294477, 0),
            new(0.100000001490116, -0.0299999993294477, 0.0225000008940697),
            new(0.025000000372529, 0.0399999991059303, -0.0399999991059303),
            new(0.100000001490116, 0.0399999991059303, -0.0399999991059303),
            new(0.025000000372529, 0.0399999991059303, -0.0897727236151695),
            new(0.10008130222559, 0.0399186983704567, -0.0974999964237213),
            new(-0.100000001490116, 0.0399999991059303, 0.0225000008940697),
            new(-0.100000001490116, 0.0399999991059303, 0),
            new(0.100000001490116, 0.0399999991059303, 0.0225000008940697),
            new(0.100000001490116, 0.0399999991059303, 0),
            new(0.10008130222559, 0.0399186983704567, -0.0974999964237213),
            new(0.109999999403954, 0.0299999993294477, -0.0974999964237213),
            new(0.109999999403954, 0.0299999993294477, 0.0225000008940697),
            new(0.100000001490116, 0.0399999991059303, 0),
            new(0.100000001490116, 0.0399999991059303, -0.0399999991059303),
            new(0.100000001490116, 0.0399999991059303, 0.0225000008940697)
        });
        // Face indices must stay below the vertex count of the list above; the highest index used
        // here is 151.
        stick.Faces.AddFaces(new List<MeshFace>
        {
            new(1, 0, 2, 3),
            new(5, 4, 6, 7),
            new(9, 8, 10, 11),
            new(13, 20, 15),
            new(13, 12, 17, 16),
            new(20, 13, 16, 21),
            new(26, 14, 24),
            new(12, 14, 26),
            new(26, 25, 12),
            new(27, 17, 12, 25),
            new(16, 19, 21),
            new(23, 17, 27),
            new(23, 22, 18),
            new(23, 18, 17),
            new(32, 28, 33),
            new(35, 33, 28),
            new(33, 34, 32),
            new(30, 35, 29),
            new(28, 29, 35),
            new(35, 30, 31),
            new(37, 39, 38, 36),
            new(41, 40, 42, 43),
            new(45, 47, 46, 44),
            new(49, 51, 50, 48),
            new(53, 55, 54, 52),
            new(57, 56, 58, 59),
            new(61, 63, 62, 60),
            new(65, 64, 66, 67),
            new(75, 70, 69, 73),
            new(75, 72, 71),
            new(68, 74, 73),
            new(70, 75, 71),
            new(69, 68, 73),
            new(77, 79, 80),
            new(81, 77, 80),
            new(78, 79, 77),
            new(76, 77, 81),
            new(84, 83, 86),
            new(82, 85, 83),
            new(83, 87, 86),
            new(85, 87, 83),
            new(89, 91, 90, 88),
            new(95, 94, 93, 92),
            new(97, 96, 98, 99),
            new(103, 100, 101, 102),
            new(105, 104, 106, 107),
            new(109, 108, 111),
            new(110, 111, 112),
            new(113, 110, 112),
            new(109, 111, 110),
            new(115, 114, 116, 117),
            new(121, 118, 119, 120),
            new(123, 126, 125, 122),
            new(124, 122, 125),
            new(123, 127, 126),
            new(129, 128, 130, 131),
            new(133, 136, 135, 132),
            new(134, 132, 135),
            new(133, 137, 136),
            new(140, 138, 139, 141),
            new(143, 142, 144, 145),
            new(147, 146, 150),
            new(148, 150, 149),
            new(151, 148, 149),
            new(147, 150, 148)
        });
        // The mesh is scaled about the origin before it is offset, so the offset on the next line
        // has to be multiplied by the same factor explicitly.
        stick.Scale(RhinoMath.UnitScale(UnitSystem.Meters, GetDocument().ModelUnitSystem));
        // Moves the mount 0.03 m down Z in model units, which is -30 in millimeters. The later
        // 180° turn about X negates Z, so a vertex that started at z = 0 ends at +30 in
        // millimeters after both rotations.
        stick.Transform(Transform.Translation(Vector3d.ZAxis * (-0.03 * RhinoMath.UnitScale(UnitSystem.Meters, GetDocument().ModelUnitSystem))));
        // Applies the same pair of rotations as the watch mesh, mapping (x, y, z) to (y, x, -z)
        // about the origin.
        stick.Transform(Transform.Rotation(RhinoMath.ToRadians(-90), Point3d.Origin));
        stick.Transform(Transform.Rotation(RhinoMath.ToRadians(180), Vector3d.XAxis, Point3d.Origin));
        // Normals come from the final positions, and Compact then removes any unreferenced
        // vertices.
        stick.Normals.ComputeNormals();
        stick.Compact();
        return stick;
    }

    /// <summary>
    /// Ten members with implicit values 0 through 9 in declaration order. Inserting or reordering
    /// members changes the integer behind each name. Casting an int outside that range, such as 10,
    /// does not throw; it produces an unnamed value.
    /// </summary>
    public enum ScaleMode
    {
        ScaleMode0,
        ScaleMode1,
        ScaleMode2,
        ScaleMode3,
        ScaleMode4,
        ScaleMode5,
        ScaleMode6,
        ScaleMode7,
        ScaleMode8,
        ScaleMode9,
    }

    /// <summary>
    /// Eleven members with implicit values 0 through 10 in declaration order; none of the values is
    /// set explicitly.
    /// </summary>
    public enum ViewMode
    {
        ViewMode0,
        ViewMode1,
        ViewMode2,
        ViewMode3,
        ViewMode4,
        ViewMode5,
        ViewMode6,
        ViewMode7,
        ViewMode8,
        ViewMode9,
        ViewMode10,
    }

    /// <summary>
    /// Seventeen members with implicit values 0 through 16 in declaration order, so the position of
    /// each name fixes its number.
    /// </summary>
    public enum MeshPart
    {
        MeshPart0,
        MeshPart1,
        MeshPart2,
        MeshPart3,
        MeshPart4,
        MeshPart5,
        MeshPart6,
        MeshPart7,
        MeshPart8,
        MeshPart9,
        MeshPart10,
        MeshPart11,
        MeshPart12,
        MeshPart13,
        MeshPart14,
        MeshPart15,
        MeshPart16,
    }

    /// <summary>
    /// Five members with implicit values 0 through 4 in declaration order.
    /// </summary>
    public enum BlendMode
    {
        BlendMode0,
        BlendMode1,
        BlendMode2,
        BlendMode3,
        BlendMode4,
    }

    /// <summary>
    /// Three members with implicit values 0 through 2 in declaration order.
    /// </summary>
    public enum Alignment
    {
        Alignment0,
        Alignment1,
        Alignment2,
    }

    /// <summary>
    /// Five members with implicit values 0 through 4 in declaration order.
    /// </summary>
    public enum QualityLevel
    {
        QualityLevel0,
        QualityLevel1,
        QualityLevel2,
        QualityLevel3,
        QualityLevel4,
    }

    /// <summary>
    /// Three members with implicit values 0 through 2 in declaration order; as with the other
    /// enums, reordering them changes the stored numbers.
    /// </summary>
    public enum Direction
    {
        Direction0,
        Direction1,
        Direction2,
    }
}
