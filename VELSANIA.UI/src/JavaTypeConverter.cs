namespace VELSANIA.UI
{
    /// <summary>
    /// Passes .NET objects where Android takes a Java object (adapter items, bundles of managed
    /// data) and gets them back.
    /// </summary>
    public static class JavaTypeConverter
    {
        private class Holder : Java.Lang.Object
        {
            public object Value;
        }

        public static Java.Lang.Object ToJavaObject<T>(this T value)
        {
            return value as Java.Lang.Object ?? new Holder { Value = value };
        }

        public static T ToNetObject<T>(this Java.Lang.Object value)
        {
            var holder = value as Holder;
            return (T)(holder != null ? holder.Value : value);
        }
    }
}
