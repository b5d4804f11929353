/*
 * Read-only view that pairs each cached key info with its entry in the dashboard's local key-info
 * table, giving display metadata plus that entry's category and group.
 */
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class DashboardSurveyDetailView : IDbView
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Category { get; set; }
		public string DisplayName { get; set; }
		public string DisplayGroup { get; set; }
		public string DisplayCategory { get; set; }
		public string KeyValueType { get; set; }
		public bool Advanced { get; set; }
		public bool ReadOnly { get; set; }
		public string KeyCategory { get; set; }
		public string KeyCategoryGroup { get; set; }

		public string GetQuery(params object[] args)
		{
			// The inner join leaves out key infos with no local entry, and ordering by the local
			// table's Id keeps the dashboard's own order. Braces added to this text would be read
			// as format items by string.Format.
			var query = @"SELECT kic.Id, kic.Name, kic.Category, kic.DisplayName, kic.DisplayGroup, kic.DisplayCategory, kic.KeyValueType, kic.Advanced,
                             kic.ReadOnly, ki.KeyCategory, ki.KeyCategoryGroup
                             FROM KeyInfosCacheTable kic
                             INNER JOIN DashboardLocalKeyInfosTable ki ON kic.Id = ki.Key
                             ORDER BY ki.Id";

			return string.Format(query, args);
		}
	}
}
