/*
 * Adds a host extension that returns the plugin registered under "SurveyCore", the Name in
 * SurveyPlugin's attribute, cast to SurveyPlugin.
 */
namespace VELSANIA.Plugins.Survey.Core
{
    using global::Common.Plugins;

    public static class SurveyPluginExt
    {
        public static SurveyPlugin GetSurveyPlugin(this PluginsHost host)
        {
            return (SurveyPlugin)host.Plugins["SurveyCore"];
        }
    }
}
