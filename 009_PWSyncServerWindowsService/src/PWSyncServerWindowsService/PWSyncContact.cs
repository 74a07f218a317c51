/*
 * Keeps two static lists of WCF callback channels, subscribers and agents, and a static list of
 * custom users, all shared by every per-session instance and guarded by one lock. Subscribe and
 * SubscribeAgent add the session's channel once and drop it when the channel closes or faults.
 * SendPasswordToServer passes a password to every subscriber, while GetPassword passes it to the
 * agents only for a registered custom user. Each call to the channels is made on a snapshot taken
 * under the lock, and a channel whose call throws is dropped.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace PWSyncServerWindowsService
{
    /// <summary>
    /// The contact hub: agents subscribe for password changes, the facade sends them.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class PWSyncContact : IPWSyncContact
    {
        /// <summary>
        /// The fields are static, so every session's instance shares these lists and this one lock.
        /// </summary>
        static Object lockObj = new Object();
        private static bool debug = false;
        private static List<IPWSyncContactCallback> subscribers = new List<IPWSyncContactCallback>();
        private static List<IPWSyncContactCallback> agents = new List<IPWSyncContactCallback>();
        private static List<CustomUser> customUsers = new List<CustomUser>();

        // Mono gives a new callback channel object at each GetCallbackChannel call, so the session keeps the one it subscribed
        private IPWSyncContactCallback connection = null;

        #region Subscription
        public void Subscribe(string Key)
        {
            Keep(subscribers);
        }

        public void Unsubscribe()
        {
            Drop(subscribers, connection);
        }

        public void SubscribeAgent(string Key)
        {
            Keep(agents);
        }

        public void UnsubscribeAgent()
        {
            Drop(agents, connection);
        }

        /// <summary>
        /// The channel is cached on first use, so Unsubscribe and the Closed/Faulted handlers
        /// remove exactly the object that was added. A repeated Subscribe adds no second entry but
        /// attaches another pair of handlers, which does no harm because a second Drop finds
        /// nothing to remove.
        /// </summary>
        private void Keep(List<IPWSyncContactCallback> list)
        {
            if (connection == null)
                connection = OperationContext.Current.GetCallbackChannel<IPWSyncContactCallback>();

            lock (lockObj)
            {
                if (!list.Exists(delegate(IPWSyncContactCallback kept) { return ReferenceEquals(kept, connection); }))
                    list.Add(connection);
            }

            ICommunicationObject connectionObj = (ICommunicationObject)connection;
            // The handlers capture list, so a session that subscribed both ways has one pair per
            // list and leaves both lists when its channel closes or faults.
            connectionObj.Closed += delegate(object sender, EventArgs arg) { Drop(list, connection); };
            connectionObj.Faulted += delegate(object sender, EventArgs arg) { Drop(list, connection); };
        }

        // by reference: Mono's callback channel does not equal itself through Equals
        private static void Drop(List<IPWSyncContactCallback> list, IPWSyncContactCallback connection)
        {
            lock (lockObj)
            {
                list.RemoveAll(delegate(IPWSyncContactCallback kept) { return ReferenceEquals(kept, connection); });
            }
        }
        #endregion

        #region Passwords
        public int SendPasswordToServer(string UserName, string Password, string Key, string Domain, string AuthID)
        {
            // Returns 0 whether or not any subscriber was reached.
            HandOn(subscribers, delegate(IPWSyncContactCallback connection) { connection.OnPasswordReceived(UserName, Password, Key, Domain, AuthID); });

            return 0;
        }

        public string GetPassword(string UserName, string Password, string Key, string Domain, string AuthID, string LicenseKey)
        {
            // An unknown user name gives an empty string and no agent is called. A registered
            // name, matched ignoring case, gets the password back unchanged after the agents are
            // told.
            if (FindCustomUser(UserName) == null)
                return string.Empty;

            HandOn(agents, delegate(IPWSyncContactCallback connection) { connection.OnCustomPasswordReceived(UserName, Password, Key, Domain, AuthID); });

            return Password;
        }

        /// <summary>
        /// Callbacks run outside the lock, so a slow channel does not block other sessions, and
        /// Drop can remove a failed channel without touching the array being looped over.
        /// </summary>
        private static void HandOn(List<IPWSyncContactCallback> list, Action<IPWSyncContactCallback> call)
        {
            IPWSyncContactCallback[] connections;
            lock (lockObj)
            {
                connections = list.ToArray();
            }

            foreach (IPWSyncContactCallback connection in connections)
            {
                try
                {
                    call(connection);
                }
                catch
                {
                    // the subscriber has gone away
                    Drop(list, connection);
                }
            }
        }
        #endregion

        #region Custom users
        public bool AddCustomUser(string UserName, string DisplayName, string LicenseKey)
        {
            lock (lockObj)
            {
                // FindCustomUser takes lockObj again, which works because C# locks are re-entrant
                // on the same thread. With the check and the Add under one lock, adding "Bob" and
                // then "bob" returns false the second time.
                if (FindCustomUser(UserName) != null)
                    return false;

                CustomUser user = new CustomUser();
                user.UserName = UserName;
                user.DisplayName = DisplayName;
                customUsers.Add(user);
            }
            return true;
        }

        public bool RemoveCustomUser(string UserName, string DisplayName, string LicenseKey)
        {
            lock (lockObj)
            {
                // For an unknown name FindCustomUser returns null, and the list never holds null,
                // so Remove returns false.
                return customUsers.Remove(FindCustomUser(UserName));
            }
        }

        public bool PurgeAllCustomUsers(string LicenseKey)
        {
            lock (lockObj)
            {
                customUsers.Clear();
            }
            return true;
        }

        public CustomUser[] GetAllCustomUsers(string LicenseKey)
        {
            lock (lockObj)
            {
                return customUsers.ToArray();
            }
        }

        private static CustomUser FindCustomUser(string UserName)
        {
            lock (lockObj)
            {
                return customUsers.Find(delegate(CustomUser user) { return string.Equals(user.UserName, UserName, StringComparison.OrdinalIgnoreCase); });
            }
        }
        #endregion

        public void setDebug(bool isDebug)
        {
            debug = isDebug;
        }
    }
}
