/*
 * Receives notifications through NotifyToMonitoring and passes each one on to every client that
 * called Subscribe, using a static multicast delegate that all sessions share. Each session keeps
 * the callback channel it subscribed with, so Unsubscribe removes the same delegate. A Closed
 * handler on that channel also removes it when the client goes away. All changes to the delegate
 * happen under one shared lock. A debug log path is read from the registry into a static field by
 * construction, and NotifyToMonitoring uses it to also write DEBUG-category notifications as event
 * records.
 */
using System;
using System.ServiceModel;
using PWSyncMonitoringWindowsService;
using FenleRo.Utils;

/// <summary>
/// PerSession gives each client session its own instance, which is what lets the subscribed field
/// hold one client's channel.
/// </summary>
[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
sealed class MonitoringContactService : IPWSyncMonitoringContact
{
    #region Event Handling
    /// <summary>
    /// Callbacks uses this delegate with seven strings, in the order NotifyToMonitoring passes
    /// them: category, status, message, user name, key, domain, AuthID.
    /// </summary>
    public delegate void MonitoringEventHandler<T, K, L, M, N, O, P>(T sender, K arg, L arg1, M arg2, N arg3, O arg4, P arg5);

    /// <summary>
    /// Guards every += and -= on Callbacks, because combining or removing delegates is a
    /// read-modify-write on a field shared by all sessions.
    /// </summary>
    static Object lockObj = new Object();
    private static bool debug = false;
    public static MonitoringEventHandler<string, string, string, string,string, string, string> Callbacks;

    /// <summary>
    /// Static, so it is shared by every session. An empty value means DEBUG notifications are not
    /// written as event records.
    /// </summary>
    public static string cachedSetting = string.Empty;

    // Mono gives a new callback channel object at each GetCallbackChannel call, so the session keeps the one it subscribed
    private IPWSyncMonitoringContactCallback subscribed = null;

    public MonitoringContactService()
    {
        // The registry is read only while the value is still empty, so once a non-empty path is
        // read later instances reuse it, while an empty or failed read is tried again on the next
        // construction.
        if (string.IsNullOrEmpty(cachedSetting))
        {
            RegHandle regHandle = new RegHandle();
            regHandle.SubKey = Resource.SubkeyValue;
            regHandle.ShowError = true;

            try
            {
                // Any exception from the read is swallowed, leaving cachedSetting as it was.
                cachedSetting = regHandle.Read(Resource.ERROR_LOG_NAME);
            }
            catch { }
        }
    }


    ~MonitoringContactService()
    {

    }

    /// <summary>
    /// Errors are logged under the Error type and then rethrown to the caller.
    /// </summary>
    public void Subscribe(string id)
    {
        try
        {

            AppLogger.LogMessage(
                    string.Format(
                                  Resource.CLIENT_CONNECTION, OperationContext.Current.GetCallbackChannel<IPWSyncMonitoringContactCallback>().ToString()
                    )
                    , string.Empty
                );

            // Delegate removal matches on the target object and method, so Unsubscribe has to use
            // this same channel object; a different object would leave the handler in Callbacks.
            IPWSyncMonitoringContactCallback connection = subscribed = OperationContext.Current.GetCallbackChannel<IPWSyncMonitoringContactCallback>();

            lock (lockObj)
                Callbacks += new MonitoringContactService.MonitoringEventHandler<string, string, string, string, string, string, string>(connection.OnEventReceived);

            AppLogger.LogMessage(
                    string.Format(
                                  Resource.GENERIC_CLIENT_ID_GENERATED, OperationContext.Current.GetCallbackChannel<IPWSyncMonitoringContactCallback>().ToString()
                    )
                    , string.Empty
                );

            ICommunicationObject connectionObj = (ICommunicationObject)connection;


            // Sender is the channel that closed, so a client that disconnects without calling
            // Unsubscribe still stops receiving events.
            connectionObj.Closed += delegate(object sender, System.EventArgs arg)
            {
                lock (lockObj)
                    MonitoringContactService.Callbacks -= new MonitoringContactService.MonitoringEventHandler<string, string, string, string, string, string, string>(((IPWSyncMonitoringContactCallback)sender).OnEventReceived);
            };

            connectionObj.Closing += delegate(object sender, System.EventArgs arg)
            {
            };
        }
        catch (Exception err)
        {
            AppLogger.LogMessage(err.Message, Resource.ERROR);
            throw err;
        }
    }

    public void Unsubscribe()
    {
        AppLogger.LogMessage(
                        string.Format(
                                      Resource.CLIENT_DISCONNECTION, OperationContext.Current.GetCallbackChannel<IPWSyncMonitoringContactCallback>().ToString()
                        )
                        , string.Empty
                    );

        // If this session never subscribed, the current channel is used. Removing a delegate that
        // is not in the list leaves Callbacks unchanged.
        IPWSyncMonitoringContactCallback connection = subscribed ?? OperationContext.Current.GetCallbackChannel<IPWSyncMonitoringContactCallback>();

        lock (lockObj)
            Callbacks -= new MonitoringEventHandler<string, string, string, string,string, string, string>(connection.OnEventReceived);
        AppLogger.LogMessage(
                        string.Format(
                                      Resource.CLIENT_DISCONNECTION, OperationContext.Current.GetCallbackChannel<IPWSyncMonitoringContactCallback>().ToString()
                        )
                        , string.Empty
                    );
    }

    /// <summary>
    /// Always returns 0. Failures are logged and never reach the caller.
    /// </summary>
    public int NotifyToMonitoring(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID)
    {
       

        try
        {
            // A category containing DEBUG in any case is split on colons, and the second segment
            // becomes the category, e.g. "Debug:Sync" becomes "Sync". With no colon, the index
            // throws, the catch ignores it and Category keeps its original text. A null Category
            // throws here, and the outer catch logs it, so nothing is sent.
            if (Category.ToUpper().IndexOf("DEBUG") > -1)
            {
                try
                {
                    Category = Category.Split(new Char[] { ':' })[1]; 
                    if (!string.IsNullOrEmpty(cachedSetting))
                    {

                        // Pipe-separated record: the fixed tag tb_umam, then the seven arguments
                        // in order, using the already-split category.
                        string data = string.Format("tb_umam|{0}|{1}|{2}|{3}|{4}|{5}|{6}"
                                             , Category
                                             , Status
                                             , Message
                                             , UserName
                                             , Key
                                             , Domain
                                             , AuthID);

                        AppLogger.LogEvent(Resource.THERIS_DEBUG_SRC, Resource.THERIS_LOG_NAME, Resource.NOTIFICATION, cachedSetting, data);
                    }
                }
                catch { }
            }


            try
            {
                AppLogger.LogMessage(
                            string.Format(
                                  Resource.DATA_RECEIVED
                                , UserName
                                , Key
                                , Domain
                                , Category
                                , Status
                                , Message
                            )
                            , string.Empty
                );

                // GetInvocationList returns a snapshot array, so removing a failing callback
                // inside the loop does not disturb the iteration. Subscribers are called one after
                // another on this thread.
                foreach (MonitoringEventHandler<string, string, string, string, string, string, string> callback in Callbacks.GetInvocationList())
                {
                    try
                    {
                        callback(Category, Status, Message, UserName, Key, Domain, AuthID);
                    }
                    catch
                    {
                        // a subscriber that has gone away is dropped, the others still receive the event
                        lock (lockObj)
                            Callbacks -= callback;
                    }
                }

                AppLogger.LogMessage(
                            string.Format(
                                  Resource.DATA_SENT_TO_SUBSCRIBERS
                                , UserName
                                , Key
                                , Domain
                                , Category
                                , Status
                                , Message
                            )
                            , string.Empty
                );
            }
            catch (Exception error)
            {
                AppLogger.LogMessage(error.Message, Resource.NOTIFICATION);
            }
        }
        catch (Exception err)
        {
            AppLogger.LogMessage(err.Message, Resource.ERROR);
        }

        return 0;

    }

    /// <summary>
    /// The field is static, so this sets the flag for every session at once.
    /// </summary>
    public void setDebug(bool _debug)
    {
        debug = _debug;
    }
    #endregion
}
