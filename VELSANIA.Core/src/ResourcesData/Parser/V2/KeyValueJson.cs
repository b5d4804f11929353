/*
 * Groups the property names used when parsing these answers so that every reader spells them the
 * same way; because they are const strings they are compiled into each caller, so renaming one
 * needs the callers rebuilt.
 */
namespace VELSANIA.Core.ResourcesData.Parser.V2
{
    /// <summary>The JSON names of a key value in the LOCATION_KV major 2 answers.</summary>
    public static class KeyValueJson
    {
        public const string ROOT = "items";
        public const string ID = "id";
        public const string RELATED_TO = "relatedTo";
        public const string TIMESTAMP = "timestamp";
        public const string DESCRIPTION = "description";
        public const string ICON = "icon";
        public const string COLOR = "color";
        public const string ACTUAL = "actual";
        public const string ACTUAL_DISPLAY = "display";
        public const string ACTUAL_UNIT = "unit";
        public const string ACTUAL_PRECISION = "precision";
        public const string KEYINFO = "keyInfo";
        public const string MIN = "min";
        public const string MAX = "max";
        public const string REGISTRATIONS = "registrations";
    }
}
