/*
 * Carries an activity together with the fragment-change type that is used when a plugin switches
 * content in that activity.
 */
using VELSANIA.UI.Main;

namespace VELSANIA.UI
{
	/// <summary>
	/// Plugin invoke parameter.
	/// </summary>
	public class PluginInvokeParam
	{	
		public BaseActivity Activity { get; set; }

		public BaseSlidingActivity.EChangeFragmentType Type { get; set; }

		public PluginInvokeParam(BaseActivity activity, BaseSlidingActivity.EChangeFragmentType type)
		{
			this.Activity = activity;
			this.Type = type;
		}
	}
}
