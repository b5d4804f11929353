/*
 * Resource id constants grouped in partial nested classes. Warning 1591, about missing XML
 * documentation on public members, is turned off around them.
 */
#pragma warning disable 1591

namespace VELSANIA.UI
{
	public partial class Resource
	{
		
		public partial class Color
		{
			public static int default_title_indicator_text_color = 2131034123;
		}
		
		public partial class Styleable
		{
			
			private Styleable()
			{
			}
		}
		
		public partial class Xml
		{
			
			// aapt resource value: 0x7F110000
			public static int image_share_filepaths = 2131820544;
			
			// aapt resource value: 0x7F110001
			public static int xamarin_essentials_fileprovider_file_paths = 2131820545;
			
			/// <summary>
			/// A static constructor runs before the first access to any Xml field, so the runtime
			/// id update is applied before an id is read.
			/// </summary>
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The private constructors keep these holder classes from being instantiated.
			/// </summary>
			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
