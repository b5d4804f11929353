/*
 * Keeps server profiles as rows in the app database and the selected one as an id in the app
 * settings. DbAccess looks up the app database on every use, so this class holds no state of its
 * own. The selection is only the stored id, with -1 meaning none, and Delete clears it when the
 * selected profile is removed.
 */
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Profile.Model;

namespace VELSANIA.Core.Main.Profile.Controller
{
    /// <summary>The server profiles in the app database, and which one is selected.</summary>
    public class ServerProfileController
    {
        /// <summary>
        /// IsMaxProfileReached compares the row count against this with &gt;=, so the limit counts
        /// as reached once 99 profiles are stored.
        /// </summary>
        public const int MAX_PROFILES = 99;

        private BaseSQLiteDbAccess DbAccess
        {
            get { return CoreManager.Instance.AppDb.DbAccess; }
        }

        public List<ServerProfileTable> GetData()
        {
            return DbAccess.GetAllItems<ServerProfileTable>().OrderBy(p => p.DisplayName).ToList();
        }

        /// <summary>Stores a new profile and returns its id.</summary>
        public int Add(ServerProfileTable profile)
        {
            // Cleared so the insert treats the row as new; the id returned is the one Insert
            // writes back into the profile.
            profile.Id = null;
            DbAccess.Insert(profile);
            return profile.Id.Value;
        }

        public void Edit(int id, ServerProfileTable profile)
        {
            // The id argument overrides any id the profile carries, so the row with that id is the
            // one updated.
            profile.Id = id;
            DbAccess.Update(profile);
        }

        public void Delete(ServerProfileTable profile)
        {
            DbAccess.Delete(profile);
            // Runs after the delete, and only when the removed profile was the selected one;
            // otherwise the selection is kept.
            if (CoreManager.Instance.AppSettings.SelectedServerProfileId == profile.Id)
            {
                SetSelectedProfile(null);
            }
        }

        public void SetSelectedProfile(ServerProfileTable profile)
        {
            CoreManager.Instance.AppSettings.SelectedServerProfileId = profile?.Id ?? -1;
            CoreManager.Instance.AppSettings.Update();
        }

        /// <summary>The selected profile, or null when none is.</summary>
        public ServerProfileTable GetSelectedProfile()
        {
            return DbAccess.Find<ServerProfileTable>(CoreManager.Instance.AppSettings.SelectedServerProfileId);
        }

        public bool IsMaxProfileReached()
        {
            return DbAccess.GetItemsCount<ServerProfileTable>() >= MAX_PROFILES;
        }
    }
}
