/*
 * Wraps one WebRealTime connection built from a user name and password and forwards calls to it:
 * connecting, reading the last error, listing and locking doc groups, resetting a group's status,
 * and fetching group, account and card details. Several calls clear the connection's last error
 * first, so GetLastError afterwards describes only that call. Group lists come back as
 * GroupInfoListItem arrays and are wrapped one-to-one into DocGroups, with a null result turned
 * into an empty array. GetGroups2Document keeps a continuation token between calls so that
 * repeated calls page through results until a restart.
 */
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System;

namespace Valrovex.Pelritix
{
    // A documenter "represents" the website user (user counts for documentation)
    public class Documenter
    {
        private WebRealTime _wrt;
        /// <summary>
        /// Paging position shared by successive GetGroups2Document calls; null means start from the
        /// beginning.
        /// </summary>
        private string continuationToken = null;

        public Documenter(string UserName, string Password)
        {
            _wrt = new WebRealTime(UserName,Password);
        }

        public bool IsConnected()
        {
            return _wrt.IsConnected();
        }
        /// <summary>
        /// The result is IsConnected after the connect attempt, not a value returned by
        /// ConnectToWebServer.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> Connect()
        {
            await _wrt.ConnectToWebServer();
            return (_wrt.IsConnected());
        }

        public string GetLastError
        {
            get
            {
                return _wrt.GetLastError;
            }
        }
        public DocGroups[] GetGroups2Document(bool restart)
        {
            _wrt.ClearLastError();
            DocGroups[] directDocGroups = null;
            // With restart false, the call continues from the token left by the previous call.
            if (restart)
            {
                continuationToken = null;
            }
            // The token goes by ref so the connection can hand back the position for the next
            // call.
            GroupInfoListItem[] groups = _wrt.GetGroups2Document(ref continuationToken);
            if (groups != null)
            {
                directDocGroups = new DocGroups[groups.Length];
                for (int i = 0; i < groups.Length; i++)
                {
                    directDocGroups[i] = new DocGroups(groups[i]);
                }
            }
            else
            {
                // An empty array lets callers loop without a null check; any error detail stays in
                // GetLastError.
                directDocGroups = new DocGroups[0];
            }
            return directDocGroups;
        }
        public async System.Threading.Tasks.Task<DocGroups[]> GetMyLockedGroups()
        {

            _wrt.ClearLastError();
            DocGroups[] directDocGroups = null;
            GroupInfoListItem[] groups = await _wrt.GetMyLockedGroups();
            if (groups != null)
            {
                directDocGroups = new DocGroups[groups.Length];
                for (int i = 0; i < groups.Length; i++)
                {
                    directDocGroups[i] = new DocGroups(groups[i]);
                }
            }
            else
            {
                directDocGroups = new DocGroups[0];
            }
            return directDocGroups;
        }
        internal async System.Threading.Tasks.Task<bool> LockGroup(Guid GrpId)
        {
            _wrt.ClearLastError();
            return await _wrt.LockGroup(GrpId);
        }
        internal bool ResetGroup(Guid GrpId)
        {
            _wrt.ClearLastError();
            // Returns whatever ChangeDocGroupStatus reports for setting the group to "INIT".
            return _wrt.ChangeDocGroupStatus(GrpId, "INIT");
        }
        internal bool MarkGroupAsDocumented(Guid guid)
        {
            return false;
        }
        internal async System.Threading.Tasks.Task<WebDocGroup> GetGroupDetails(Guid GrpId)
        {
            _wrt.ClearLastError();
            return await _wrt.GetGroupDetails(GrpId);
        }
        internal async System.Threading.Tasks.Task<WebAccount> GetAccountDetails(Guid AccountId)
        {
            _wrt.ClearLastError();
            return await _wrt.GetAccountDetails(AccountId);
        }
        internal CommLib.WebCard GetCardFromWeb(Guid CardGuid)
        {
            // Unlike the other detail calls, this does not clear the last error first.
            return _wrt.GetCardFromWeb(CardGuid);
        }
    }

}
