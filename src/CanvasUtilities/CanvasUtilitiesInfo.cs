using System;
using Grasshopper.Kernel;

namespace CanvasUtilities
{
	/// <summary>
	/// What Grasshopper reads of this plugin library.
	/// </summary>
	public class CanvasUtilitiesInfo : GH_AssemblyInfo
	{
		public override string Name => ComponentStrings.Get0();

		public override string Description => ComponentStrings.Get1();

		/// <summary>
		/// The string must parse as a GUID; otherwise reading Id throws FormatException each time.
		/// </summary>
		public override Guid Id => new Guid(ComponentStrings.Get2());

		public override string AuthorName => ComponentStrings.Get3();

		public override string AuthorContact => ComponentStrings.Get4();
	}
}
