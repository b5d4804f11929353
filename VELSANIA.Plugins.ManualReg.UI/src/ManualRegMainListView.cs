using Android.Content;
using Android.Util;
using Android.Widget;

namespace VELSANIA.Plugins.ManualReg.UI
{ 
	public class ManualRegMainListView : ListView
	{
		public int SelectedKvPosition { get; set; }

		public ManualRegMainListView(Context context) : base(context)
		{
			Initialize();
		}

		public ManualRegMainListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		void Initialize()
		{
			SelectedKvPosition = -1;
		}

		/// <summary>
		/// After a resize, keeps the selected row in view; -1 means no row is selected and nothing
		/// moves.
		/// </summary>
		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);

			if (SelectedKvPosition == -1) return;

			var itemView = GetChildAt(0);
			if (itemView == null) return;

			var itemHeight = itemView.Height;
			// Selected row lies below the visible range, so bring it near the top, one row height
			// down.
			if (SelectedKvPosition > LastVisiblePosition)
			{
				// Not preview 
				SetSelectionFromTop(SelectedKvPosition, itemHeight);
				return;
			}

			// Position of the row at the bottom edge (its last pixel row, h - 1, as h lies outside
			// the view); if the selection is at or below it, it may be cut off by the new height.
			var pos = PointToPosition(w / 2, h - 1);
			if (SelectedKvPosition >= pos)
			{
				SetSelectionFromTop(SelectedKvPosition, itemHeight);
			}
		}
	}
}
