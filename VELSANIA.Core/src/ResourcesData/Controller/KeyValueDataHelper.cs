using System;
using System.Globalization;
using Common.Helper;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// Reads key values by their data type: read-only and empty checks, the min/max check, and
    /// the text shown for a value.
    /// </summary>
    public static class KeyValueDataHelper
    {
        private delegate bool TryParse<T>(string text, out T value);

        /// <summary>The data type named by a key info's ValueType (the enum member's name, any
        /// case); other names are shown and edited as strings.</summary>
        public static ValueDataType GetKeyValueDataType(string valueType)
        {
            ValueDataType type;
            return Enum.TryParse(valueType, true, out type) ? type : ValueDataType.String;
        }

        public static bool IsReadOnly(IKeyInfo keyinfo, IObjKeyValue keyvalue)
        {
            return keyvalue.ReadOnlyFlag == 1;
        }

        /// <summary>
        /// No text, or for an object value the empty id that the object dialog returns when
        /// nothing is chosen.
        /// </summary>
        public static bool IsEmptyValue(IKeyInfo keyinfo, IObjKeyValue keyvalue)
        {
            if (string.IsNullOrEmpty(keyvalue.Value))
            {
                return true;
            }
            Guid id;
            return GetKeyValueDataType(keyinfo.ValueType) == ValueDataType.RichedObject &&
                   Guid.TryParse(keyvalue.Value, out id) && id == Guid.Empty;
        }

        /// <summary>
        /// True when the value lies within the bounds that are set: numbers and dates (dates by
        /// day) by value, strings by length. A bound that is empty or unreadable does not limit;
        /// a number or date value that cannot be read fails. Other types always pass.
        /// </summary>
        public static bool CheckMinMax(ValueDataType valueType, string value, string min, string max)
        {
            switch (valueType)
            {
                case ValueDataType.Numeric:
                    return CheckRange<decimal>(value, min, max, TryParseNumber);
                case ValueDataType.Date:
                    return CheckRange<DateTimeOffset>(value, min, max, (string text, out DateTimeOffset date) =>
                    {
                        bool parsed = DateTimeHelper.TryParseFromWebAccessFormat(text, out date);
                        date = DateTimeHelper.ExtractDateOnly(date);
                        return parsed;
                    });
                case ValueDataType.DateTime:
                case ValueDataType.Time:
                    return CheckRange<DateTimeOffset>(value, min, max, DateTimeHelper.TryParseFromWebAccessFormat);
                case ValueDataType.String:
                    decimal length;
                    int count = (value ?? string.Empty).Length;
                    return (!TryParseNumber(min, out length) || count >= (int)length) &&
                           (!TryParseNumber(max, out length) || count <= (int)length);
                default:
                    return true;
            }
        }

        /// <summary>
        /// The text shown for a value: numbers with the precision's decimals and the unit before
        /// or after them, dates and times in the short patterns of the current culture; other
        /// types (and values that cannot be read) show the given display text, else the value.
        /// </summary>
        public static string GetDisplayValue(ValueDataType valueType, string value, string display, int precision,
                                             string unitSymbol, string unitAlignment)
        {
            string fallback = string.IsNullOrEmpty(display) ? value : display;
            decimal number;
            DateTimeOffset date;
            switch (valueType)
            {
                case ValueDataType.Numeric:
                    if (!TryParseNumber(value, out number))
                    {
                        return fallback;
                    }
                    string text = number.ToString("F" + Math.Max(precision, 0), CultureInfo.CurrentCulture);
                    if (string.IsNullOrEmpty(unitSymbol))
                    {
                        return text;
                    }
                    return IsUnitPrefix(unitAlignment) ? unitSymbol + " " + text : text + " " + unitSymbol;
                case ValueDataType.Date:
                    return DateTimeHelper.TryParseFromWebAccessFormat(value, out date) ? DateTimeHelper.ParseToDateString(date.DateTime, true) : fallback;
                case ValueDataType.DateTime:
                    return DateTimeHelper.TryParseFromWebAccessFormat(value, out date) ? DateTimeHelper.ParseToDateTimeString(date.DateTime, true) : fallback;
                case ValueDataType.Time:
                    return DateTimeHelper.TryParseFromWebAccessFormat(value, out date) ? date.DateTime.ToString("t", CultureInfo.CurrentCulture) : fallback;
                default:
                    return fallback;
            }
        }

        /// <summary>A unit alignment of "Left" puts the unit before the number.</summary>
        public static bool IsUnitPrefix(string unitAlignment)
        {
            return string.Equals(unitAlignment, "Left", StringComparison.OrdinalIgnoreCase);
        }

        private static bool TryParseNumber(string text, out decimal value)
        {
            return decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }

        private static bool CheckRange<T>(string value, string min, string max, TryParse<T> parse) where T : IComparable<T>
        {
            T current, bound;
            if (!parse(value, out current))
            {
                return false;
            }
            return (!parse(min, out bound) || current.CompareTo(bound) >= 0) &&
                   (!parse(max, out bound) || current.CompareTo(bound) <= 0);
        }
    }
}
