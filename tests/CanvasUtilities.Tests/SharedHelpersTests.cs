using System.Linq;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace CanvasUtilities.Tests
{
    public class SharedHelpersTests
    {
        [Fact]
        public void SetBitReturnsTheChangedByteAndIsBitSetReadsIt()
        {
            // 5 with bit 1 set is 7; 7 with bit 0 cleared is 6.
            Assert.Equal(0b0111, SharedHelpers.SetBit(0b0101, 1, true));
            Assert.Equal(0b0110, SharedHelpers.SetBit(0b0111, 0, false));
            // Index 8 is past the byte: it comes back unchanged.
            Assert.Equal(0b0101, SharedHelpers.SetBit(0b0101, 8, true));
            Assert.True(SharedHelpers.IsBitSet(0b0101, 2));
            Assert.False(SharedHelpers.IsBitSet(0b0101, 1));
            // Index 8 reads false even with every bit set.
            Assert.False(SharedHelpers.IsBitSet(0xFF, 8));
            Assert.True(SharedHelpers.TestBit(0b0100, 2));
        }

        [Fact]
        public void PushLogEntryShiftsTheEntriesDownAndStampsTheNewOneFirst()
        {
            string[] log = { "a", "b", "c" };
            // The log keeps its length: "c" falls off, and the new first entry has a stamp before
            // its text.
            SharedHelpers.PushLogEntry(ref log, "new");

            Assert.EndsWith("new", log[0]);
            Assert.NotEqual("new", log[0]);
            Assert.Equal(new[] { "a", "b" }, log.Skip(1));

            string[] single = { "old" };
            SharedHelpers.PushLogEntry(ref single, "only");
            // A one-entry log keeps just the new stamped entry.
            Assert.EndsWith("only", Assert.Single(single));

            string message = "old";
            // Stamping replaces the old message instead of appending.
            SharedHelpers.StampMessage(ref message, "now");
            Assert.EndsWith("now", message);
            Assert.DoesNotContain("old", message);
        }

        [Fact]
        public void RandomIdsHoldNoSlashPlusOrEquals()
        {
            string[] ids = Enumerable.Range(0, 200).Select(_ => SharedHelpers.CreateRandomId()).ToArray();

            // '/', '+' and '=' are Base64's characters beyond letters and digits; 200 ids must
            // also all differ.
            Assert.All(ids, id => Assert.True(id.IndexOfAny(new[] { '/', '+', '=' }) < 0, id));
            Assert.Equal(ids.Length, ids.Distinct().Count());
        }

        [Fact]
        public void SubstringsSplitAtTheFirstOrLastSeparator()
        {
            Assert.Equal("a", SharedHelpers.SubstringBefore("a/b/c", "/"));
            // A separator at index 0, or none, returns the whole string rather than an empty one.
            Assert.Equal("/abc", SharedHelpers.SubstringBefore("/abc", "/"));
            Assert.Equal("abc", SharedHelpers.SubstringBefore("abc", "/"));
            Assert.Equal("c", SharedHelpers.SubstringAfterLast("a/b/c", "/"));
            Assert.Equal("c", SharedHelpers.SubstringAfterLast("a::b::c", "::"));
            Assert.Equal("/abc", SharedHelpers.SubstringAfterLast("/abc", "/"));
        }

        [Fact]
        public void FocalLengthAndFieldOfViewConvertIntoEachOther()
        {
            // 53.13 degrees is 2 atan(12 / 24).
            Assert.Equal(53.13, SharedHelpers.FocalLengthToFov(24), 2);
            foreach (float focalLength in new[] { 24f, 50f, 135f })
            {
                Assert.Equal(focalLength, SharedHelpers.FovToFocalLength(SharedHelpers.FocalLengthToFov(focalLength)), 3);
            }
        }

        [Fact]
        public void RemapMapsLinearlyWithoutClamping()
        {
            Assert.Equal(50, SharedHelpers.Remap(5, 0, 10, 0, 100));
            Assert.Equal(150, SharedHelpers.Remap(15, 0, 10, 0, 100));
            // A reversed target range maps 2 of 0..10 to 80.
            Assert.Equal(80, SharedHelpers.Remap(2, 0, 10, 100, 0));
        }

        [Fact]
        public void ClampChecksTheMinimumFirst()
        {
            Assert.Equal(0, SharedHelpers.Clamp(-1, 0, 10));
            Assert.Equal(10, SharedHelpers.Clamp(11, 0, 10));
            // With min above max, min is checked first and wins, giving 10.
            Assert.Equal(10, SharedHelpers.Clamp(5, 10, 0));
            Assert.Equal(10, SharedHelpers.ClampInt(5, 10, 0));
        }

        [Fact]
        public void FormatMegabytesRoundsToTwoDecimals()
        {
            // 1572864 is 1.5 x 1048576, so a megabyte here is 2^20 bytes; 1234567 is 1.177,
            // rounded to 1.18, and current-culture formatting applies.
            Assert.Equal(1.5.ToString(), SharedHelpers.FormatMegabytes(1572864));
            Assert.Equal("5", SharedHelpers.FormatMegabytes(5242880));
            Assert.Equal(1.18.ToString(), SharedHelpers.FormatMegabytes(1234567));
        }

        [Fact]
        public void SetDocumentScalesBothMeshesToTheModelUnits()
        {
            SharedHelpers.SetDocument(RhinoDoc.Open(UnitSystem.Meters));
            BoundingBox stick = SharedHelpers.GetBaseMesh().GetBoundingBox(true), watch = SharedHelpers.GetTopMesh().GetBoundingBox(true);

            SharedHelpers.SetDocument(RhinoDoc.Open(UnitSystem.Millimeters));

            // Millimetres give scale 1000 against metres; both meshes grow by it.
            Assert.Equal(1000, SharedHelpers.GetUnitScale());
            Assert.Equal(stick.Diagonal.Length * 1000, SharedHelpers.GetBaseMesh().GetBoundingBox(true).Diagonal.Length, 6);
            Assert.Equal(watch.Diagonal.Length * 1000, SharedHelpers.GetTopMesh().GetBoundingBox(true).Diagonal.Length, 6);
        }
    }
}
