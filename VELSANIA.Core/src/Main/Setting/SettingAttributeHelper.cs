/*
 * Binds an owner's properties marked with SettingAttribute to key-value rows whose values are
 * stored as text. Initialize must run first: it collects the marked properties by name and sets
 * each one to its parsed default. FillData then loads stored rows over those defaults and
 * remembers each row's id. GenerateData rebuilds rows from the current values with those ids.
 * ToText and FromText convert in both directions with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Core.Main.Setting
{
    /// <summary>
    /// Moves the values of a settings object's [Setting] properties to and from its table rows:
    /// one row per property, keyed by the property name.
    /// </summary>
    public class SettingAttributeHelper
    {
        private object mOwner;

        private Dictionary<string, PropertyInfo> mProperties;

        private readonly Dictionary<string, int?> mRowIds = new Dictionary<string, int?>();

        public void Initialize(object owner)
        {
            mOwner = owner;
            mProperties = owner.GetType().GetProperties()
                .Where(p => p.GetCustomAttribute<SettingAttribute>() != null)
                .ToDictionary(p => p.Name);
            foreach (var property in mProperties.Values)
            {
                // Defaults are parsed the same way as stored values, so a bool setting with
                // default "true" becomes true.
                property.SetValue(owner, FromText(property.PropertyType, GetDefaultValue(property.Name)));
            }
        }

        public string GetDefaultValue(string name)
        {
            return mProperties[name].GetCustomAttribute<SettingAttribute>().DefaultValue;
        }

        public bool HasSetting(string name)
        {
            return mProperties.ContainsKey(name);
        }

        /// <summary>Writes each row's value into the property named by its KeyField.</summary>
        public void FillData<T>(IEnumerable<T> rows) where T : ISettings
        {
            foreach (var row in rows)
            {
                PropertyInfo property;
                // Rows with no key, or with a key that names no property, are skipped; a later row
                // with the same key overwrites the earlier value and id.
                if (row.KeyField != null && mProperties.TryGetValue(row.KeyField, out property))
                {
                    mRowIds[row.KeyField] = row.Id;
                    property.SetValue(mOwner, FromText(property.PropertyType, row.Value));
                }
            }
        }

        /// <summary>One row per value of TEnum that names a setting, with the current values.</summary>
        public List<TTable> GenerateData<TTable, TEnum>() where TTable : ISettings, new() where TEnum : struct, Enum
        {
            var result = new List<TTable>();
            foreach (var type in Enum.GetValues<TEnum>())
            {
                var name = type.ToString();
                if (mProperties.ContainsKey(name))
                {
                    int? id;
                    // A setting that FillData never loaded gets a null id here, which marks its
                    // row as new.
                    mRowIds.TryGetValue(name, out id);
                    result.Add(new TTable { Id = id, KeyField = name, Value = ToText(mProperties[name].GetValue(mOwner)), UserState = type });
                }
            }
            return result;
        }

        public static string ToText(object value)
        {
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            if (value is DateTimeOffset)
            {
                return ((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static object FromText(Type type, string text)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type == typeof(DateTimeOffset))
            {
                DateTimeOffset value;
                // Text that does not parse, including null or empty text, yields
                // DateTimeOffset.MinValue instead of throwing.
                return DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : DateTimeOffset.MinValue;
            }
            if (string.IsNullOrEmpty(text))
            {
                // Empty text gives the type's default value, for example 0 for an int setting.
                return Activator.CreateInstance(type);
            }
            // Enums parse by name or by numeric text; other types go through Convert, so "1.5" for
            // a double gives 1.5.
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
