namespace VELSANIA.UI
{
	public partial class Resource
	{
		public partial class Drawable
		{
			/// <summary>
			/// The icon of a location type; any other type (a zone carries its own name) gets the
			/// house's.
			/// </summary>
			public static int GetLocationResourceId(string locationType)
			{
				return locationType == "Pen" ? Resource.Drawable.ic_location_pen : Resource.Drawable.ic_location_house;
			}
		}
	}
}
