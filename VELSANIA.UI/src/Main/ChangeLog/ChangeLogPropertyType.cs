/*
 * Presents a ChangeLogTypeProperty as a BaseChangeLogProperty: its display name and value are read
 * from it, and Initialize passes it the changes table.
 */
using VELSANIA.Core.Main.ChangeLog;

namespace VELSANIA.UI.Main.ChangeLog
{
	public class ChangeLogPropertyType : BaseChangeLogProperty
	{
		private ChangeLogTypeProperty mProp;

		public override string DisplayName => mProp.Metadata.DisplayName;
		public override string DisplayValue => mProp.GetDisplay();

		public ChangeLogPropertyType()
		{
			mProp = new ChangeLogTypeProperty();
		}

		public override void Initialize(MasterChangesTable changesInfo)
		{
			base.Initialize(changesInfo);
			// Runs after the base setup and gives the wrapped property the same changes table.
			mProp.Obj = changesInfo;
		}
	}
}
