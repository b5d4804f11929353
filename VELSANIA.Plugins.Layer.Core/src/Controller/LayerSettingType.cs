/*
 * Names the two layer options, matching LayerSetting's ShowAdvancedKeyInfo and ShowPen flags.
 */
using Newtonsoft.Json;

namespace VELSANIA.Plugins.Layer.Core.Controller
{
  public enum LayerSettingType
	{
		ShowAdvancedKeyInfo,
		ShowPen,
	}
}
