/*
 * Builds parameterized WHERE text. Each AddWhere appends a quoted column, an operator and a
 * placeholder, and keeps the value in the same order. The static ToSql joins several conditions
 * into one clause.
 */
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Core.Database
{
    /// <summary>
    /// Terms joined with AND; a list of conditions is joined with OR.
    /// </summary>
    public class WhereCondition
    {
        public enum TypeExpression
        {
            Equal,
            NotEqual,
            LessThan,
            GreaterThan
        }

        private static readonly Dictionary<TypeExpression, string> sOperators = new Dictionary<TypeExpression, string>
        {
            { TypeExpression.Equal, "=" },
            { TypeExpression.NotEqual, "<>" },
            { TypeExpression.LessThan, "<" },
            { TypeExpression.GreaterThan, ">" }
        };

        private readonly List<string> mTerms = new List<string>();

        private readonly List<object> mValues = new List<object>();

        public WhereCondition AddWhere(string column, TypeExpression expression, object value)
        {
            // E.g. AddWhere("Id", Equal, 5).AddWhere("Name", NotEqual, "x") gives ("Id" = ? AND
            // "Name" <> ?) with the values 5 and "x"; a value is never put into the SQL text.
            mTerms.Add(string.Format("\"{0}\" {1} ?", column, sOperators[expression]));
            mValues.Add(value);
            return this;
        }

        public string ToSql()
        {
            return "(" + string.Join(" AND ", mTerms) + ")";
        }

        public IEnumerable<object> Values
        {
            get { return mValues; }
        }

        public static string ToSql(IEnumerable<WhereCondition> conditions)
        {
            return string.Join(" OR ", conditions.Select(c => c.ToSql()));
        }
    }
}
