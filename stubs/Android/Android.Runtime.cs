// Stand-in for Mono.Android's Android.Runtime: binding attributes, JavaDictionary, JavaCast, and the
// resource registry (ResourceIdManager) that maps the app's Resource ids to names and resource files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2, DoNotRegister = 16 }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class JavaObjectExtensions
    {
        /// <summary>
        /// A plain managed cast, so it succeeds only when the object's own C# type derives from or
        /// implements T, whereas Mono.Android's JavaCast checks the Java-side type and can hand
        /// back a new wrapper.
        /// </summary>
        public static T JavaCast<T>(this IJavaObject instance) where T : class => (T)instance;
    }

    // A java.util.Map handed back from Java, e.g. permission results (permission name -> granted).
    public class JavaDictionary : Java.Lang.Object
    {
        readonly Hashtable mMap = new Hashtable();
        public int Count => mMap.Count;
        public ICollection Keys => mMap.Keys;
        public ICollection Values => mMap.Values;
        public object this[object key] { get => mMap[key]; set => mMap[key] = value; }
        public void Add(object key, object value) => mMap.Add(key, value);
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    // The app's Resource designer classes call UpdateIdValues; here it has nothing to update.
    // The host registers the app's Resource type and its Resources folder with Register.
    public static class ResourceIdManager
    {
        static readonly Dictionary<int, (string Kind, string Name)> sNames = new Dictionary<int, (string, string)>();
        static readonly Dictionary<string, int> sIds = new Dictionary<string, int>(StringComparer.Ordinal);
        static Dictionary<string, string> sValues;
        static string sFolder;

        static ResourceIdManager()
        {
            AddIds(typeof(global::Android.Resource), true);
        }

        public static void UpdateIdValues() { }

        /// <summary>Registers the app's Resource class (nested Layout, Id, String, … with int fields)
        /// and the folder holding layout/ and values/.</summary>
        public static void Register(Type resourceType, string resourceFolder)
        {
            lock (sNames)
            {
                AddIds(resourceType, false);
                if (resourceFolder != null)
                {
                    sFolder = resourceFolder;
                    sValues = null;
                }
            }
        }

        static void AddIds(Type resourceType, bool framework)
        {
            foreach (var nested in resourceType.GetNestedTypes())
            {
                string kind = nested.Name.ToLowerInvariant();
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    int id = (int)field.GetValue(null);
                    string name = framework ? "android:" + field.Name.ToLowerInvariant() : field.Name;
                    sNames[id] = (kind, name);
                    sIds[kind + "/" + name] = id;
                }
            }
        }

        internal static string NameOf(int id) => sNames.TryGetValue(id, out var n) ? n.Name : null;

        internal static int IdOf(string kind, string name)
        {
            if (sIds.TryGetValue(kind + "/" + name, out int id))
                return id;
            var key = sIds.Keys.FirstOrDefault(k => string.Equals(k, kind + "/" + name, StringComparison.OrdinalIgnoreCase));
            return key == null ? 0 : sIds[key];
        }

        internal static string LayoutPath(int layoutId)
        {
            if (!sNames.TryGetValue(layoutId, out var n) || n.Kind != "layout")
                throw new global::Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x") + " is not a layout");
            return Path.Combine(sFolder ?? ".", "layout", n.Name + ".xml");
        }

        // A value from values/*.xml, by element kind (string, color, integer, …) and id.
        internal static string Value(string kind, int id) =>
            sNames.TryGetValue(id, out var n) ? Value(kind, n.Name) : null;

        internal static string Value(string kind, string name)
        {
            lock (sNames)
            {
                if (sValues == null)
                    sValues = LoadValues();
            }
            if (!sValues.TryGetValue(kind + "/" + name, out var value))
                return null;
            return value.StartsWith("@") ? Resolve(value) : value;
        }

        // Resolves a layout or values reference such as "@string/name"; plain text is returned as is.
        internal static string Resolve(string text)
        {
            if (text == null || !text.StartsWith("@") || text.StartsWith("@android:"))
                return text;
            int slash = text.IndexOf('/');
            if (slash < 0)
                return text;
            return Value(text.Substring(1, slash - 1).TrimStart('+'), text.Substring(slash + 1)) ?? text;
        }

        static Dictionary<string, string> LoadValues()
        {
            var values = new Dictionary<string, string>();
            var dir = Path.Combine(sFolder ?? ".", "values");
            if (!Directory.Exists(dir))
                return values;
            foreach (var file in Directory.GetFiles(dir, "*.xml"))
            {
                foreach (var element in XDocument.Load(file).Root.Elements())
                {
                    var name = (string)element.Attribute("name");
                    if (name == null)
                        continue;
                    string kind = element.Name.LocalName == "item" ? (string)element.Attribute("type") ?? "item" : element.Name.LocalName;
                    values[kind + "/" + name] = Unescape(element.Value);
                }
            }
            return values;
        }

        static string Unescape(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
                text = text.Substring(1, text.Length - 2);
            var sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    char c = text[++i];
                    sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
                }
                else
                    sb.Append(text[i]);
            }
            return sb.ToString();
        }
    }
}
