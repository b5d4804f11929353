/*
 * Keeps the signed-in user's guest and write flags in static fields shared by the whole app.
 * AddCommand adds GetSecurityAccessCommand to a background request; the command reads the session
 * from the server and hands the parsed answer to SetRights. SetRights also stores ReadOnly in the
 * server settings. Until that happens, both flags read false.
 */
using Common.Data;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Core.Main.Security.Controller
{
    /// <summary>The signed-in user's rights, as the server's session answers them.</summary>
    public static class SecurityAccessController
    {
        private class GetSecurityAccessCommand : APICommand
        {
            public GetSecurityAccessCommand()
            {
                APIName = "GetSecurityAccess";
            }

            /// <summary>
            /// In mock mode the command does not run, so the rights stay as they last were.
            /// </summary>
            protected override bool ShouldExecute()
            {
                return !CoreManager.Instance.Machine.IsMock;
            }

            protected override object APICall()
            {
                return SessionEntity.Instance.GetSession(this, HandleOnCompleted);
            }

            protected override void ParseResult()
            {
                SetRights(Result.Value.ParseAsJsToken());
            }
        }

        private static bool sIsGuest;

        private static bool sHasWriteAccess;

        /// <summary>Takes the rights of a session answer: {"guest": bool, "write": bool}.</summary>
        public static void SetRights(JToken session)
        {
            // A missing or null key counts as false; for example, {"guest": true} gives a guest
            // with no write access, which makes the server settings read-only.
            sIsGuest = (bool?)session["guest"] ?? false;
            sHasWriteAccess = (bool?)session["write"] ?? false;
            CoreManager.Instance.ServerSettings.ReadOnly = !sHasWriteAccess;
            CoreManager.Instance.ServerSettings.Update();
        }

        /// <summary>Adds the command that refreshes the user's rights.</summary>
        public static void AddCommand(BackgroundThreadRequestParam param)
        {
            param.AddCommand(RefreshType.Automatically, "GetSecurityAccessCommand", new GetSecurityAccessCommand());
        }

        public static bool IsGuestUser()
        {
            return sIsGuest;
        }

        public static bool HasWriteAccess()
        {
            return sHasWriteAccess;
        }
    }
}
