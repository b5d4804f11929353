using System;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.Helpers
{
    public static class MembersOf<T>
    {
        /// <summary>The name of the property the expression reads (x => x.Name gives "Name").</summary>
        public static string GetName(Expression<Func<T, object>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }

    public static class JTokenExtensions
    {
        /// <summary>The text of the token at path (an object or array as JSON text), or def.</summary>
        public static string GetTokenString(this JToken token, string path, string def)
        {
            var value = token.SelectToken(path);
            if (value == null || value.Type == JTokenType.Null)
            {
                return def;
            }
            return value is JValue ? value.ToString() : value.ToString(Newtonsoft.Json.Formatting.None);
        }

        public static int GetTokenInt(this JToken token, string path, int def)
        {
            var value = token.SelectToken(path);
            int result;
            return value != null && int.TryParse(value.ToString(), out result) ? result : def;
        }
    }
}
