using System.Collections.Generic;
using Common.Data;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    /// <summary>Loads the session's key infos, locations and units that the key-value plugins read.</summary>
    public class KeyValuesController
    {
        /// <summary>Whether the key infos, locations and units are loaded for this session.</summary>
        public static bool IsKeyInfoLoaded { get; set; }

        /// <summary>A command that replaces a cache table with the server's list.</summary>
        private class RefreshTableCommand<T> : APICommand where T : new()
        {
            private readonly System.Func<LocationsKvEntity, object, OnRequestCompleted, object> mCall;

            public RefreshTableCommand(string name, System.Func<LocationsKvEntity, object, OnRequestCompleted, object> call)
            {
                APIName = name;
                mCall = call;
            }

            protected override object APICall()
            {
                return mCall(LocationsKvEntity.Instance, this, HandleOnCompleted);
            }

            protected override void ParseResult()
            {
                var items = Result.Value.ParseAsJsArray().ToObject<List<T>>();
                var db = CoreManager.Instance.ServerDb.DbAccess;
                db.ClearTable<T>();
                db.SaveItems(items, true);
            }
        }

        /// <summary>Adds the commands that refresh the key infos, locations and units, unless they are loaded.</summary>
        public void AddCommand(BackgroundThreadRequestParam param)
        {
            if (IsKeyInfoLoaded)
            {
                return;
            }
            param.AddCommand(RefreshType.Automatically, "GetKeyInfosCommand", new RefreshTableCommand<KeyInfosCacheTable>("GetKeyInfos", (e, s, h) => e.GetKeyInfos(s, h)));
            param.AddCommand(RefreshType.Automatically, "GetLocationsCommand", new RefreshTableCommand<LocationsCacheTable>("GetLocations", (e, s, h) => e.GetLocations(s, h)));
            param.AddCommand(RefreshType.Automatically, "GetUnitsCommand", new RefreshTableCommand<UnitsTable>("GetUnits", (e, s, h) => e.GetUnits(s, h)));
        }

        /// <summary>
        /// Loads the key infos, locations and units with each login (they count as loaded once
        /// the session's data is, and as not loaded once it ends).
        /// </summary>
        public static void JoinSession()
        {
            var machine = CoreManager.Instance.Machine;
            machine.SessionLoading -= LoadSession;
            machine.SessionLoading += LoadSession;
            machine.StateChanged -= OnStateChanged;
            machine.StateChanged += OnStateChanged;
        }

        private static void LoadSession(BackgroundThreadRequestParam param)
        {
            IsKeyInfoLoaded = false;
            new KeyValuesController().AddCommand(param);
        }

        private static void OnStateChanged(object sender, VELSANIA.Core.States.CoreStateChangedEventArgs e)
        {
            if (e.CurrentState.Name == VELSANIA.Core.States.SystemCoreState.DataLoaded)
            {
                IsKeyInfoLoaded = true;
            }
            else if (e.CurrentState.Name == VELSANIA.Core.States.SystemCoreState.Disconnected)
            {
                IsKeyInfoLoaded = false;
            }
        }

        public void ClearAll()
        {
            KeyValuesDatabase.ClearAll();
            IsKeyInfoLoaded = false;
        }
    }
}
