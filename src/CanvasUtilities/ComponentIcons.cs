using System.Drawing;

namespace CanvasUtilities
{
	/// <summary>
	/// The plugin's icons. Each is a blank 24 x 24 placeholder bitmap.
	/// </summary>
	internal static class ComponentIcons
	{
		/// <summary>
		/// Each call allocates a new 24 x 24 bitmap; nothing is cached, so no two icons share one
		/// Bitmap object.
		/// </summary>
		private static Bitmap Blank()
		{
			return new Bitmap(24, 24);
		}

		public static Bitmap DelaunayMeshIcon() => Blank();

		public static Bitmap PlaneSyncIcon() => Blank();

		public static Bitmap ComponentIcon() => Blank();

		public static Bitmap RestartIcon() => Blank();

		public static Bitmap ResolutionIcon() => Blank();

		public static Bitmap DecimationIcon() => Blank();

		public static Bitmap SpatialFilterIcon() => Blank();

		public static Bitmap SpatialMagnitudeIcon() => Blank();

		public static Bitmap TemporalFilterIcon() => Blank();

		public static Bitmap TemporalWeightingIcon() => Blank();

		public static Bitmap HoleFillIcon() => Blank();

		public static Bitmap HoleFillingOptionsIcon() => Blank();

		public static Bitmap ColorCameraIcon() => Blank();

		public static Bitmap FilterTextureIcon() => Blank();
	}
}
