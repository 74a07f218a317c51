/*
 * Keeps a Windows service subscribed to a monitoring endpoint over a net.tcp duplex channel and
 * turns each event it receives into an email notification. ContactService.OnStart creates a
 * SyncMonitorSubscriber and calls Subscribe, which reads the server URL from the registry, builds
 * the binding and registers this instance as the callback target. OnEventReceived then looks up
 * the mail settings for the sender in the directory, fills the subject and body templates and
 * sends the mail when the status matches a configured flag. The registry handle and the client are
 * static, so they are shared by every subscriber instance, and Subscribe must run before any event
 * is handled.
 */
using System;
using System.Collections;

using System.Runtime.CompilerServices;

using System.ServiceProcess;
using System.Security.Cryptography;
using System.ServiceModel;

using System.DirectoryServices;


#region ServiceConnection
[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
public sealed class SyncMonitorSubscriber : IPWSyncMonitoringContactCallback
{
	#region ConstVar
	/// <summary>
	/// These are static, so a second call to Subscribe replaces the registry handle and the client
	/// that any other instance uses.
	/// </summary>
	private static string ServerURL = string.Empty;
	private static FenleRo.Utils.RegHandle Rh = null;
	private static PWSyncMonitoringContactClient FServiceObject = null;

	~SyncMonitorSubscriber()
	{

	}
	#endregion ConstVar

	#region Methods
	public void Subscribe()
	{
		try
		{
			Rh = new FenleRo.Utils.RegHandle();
			Rh.SubKey = @"SOFTWARE\RentaNexSync\Monitoring";
			Rh.ShowError = true;

			try
			{
				// A failed registry read is ignored, and the default address below is used in its
				// place.
				SyncMonitorSubscriber.ServerURL = Rh.Read("ServerURL");
			}
			catch
			{
			}

			if (string.IsNullOrEmpty(ServerURL))
				ServerURL = @"net.tcp://localhost:8001";

			//호출처
			System.ServiceModel.EndpointAddress EPA = new EndpointAddress(ServerURL);

			//netTcpBinding
			NetTcpBinding Binding = new NetTcpBinding(SecurityMode.None);

			// With very long timeouts and no size limits, large or slow messages are not cut off.
			// An idle subscription is also not closed by the channel.
			Binding.CloseTimeout = new TimeSpan(1, 0, 0);
			Binding.SendTimeout = new TimeSpan(1, 0, 0);
			Binding.MaxReceivedMessageSize = Int32.MaxValue;
			Binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
			Binding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
			Binding.ReaderQuotas.MaxDepth = Int32.MaxValue;
			Binding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
			Binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;

			Binding.ReliableSession?.InactivityTimeout = TimeSpan.MaxValue;
			Binding.ReceiveTimeout = TimeSpan.MaxValue;
			Binding.ReliableSession?.Ordered = true;

			// Passing this as the InstanceContext sends the server's callbacks (OnEventReceived,
			// OnContactStatusReceived) to this object.
			FServiceObject = new PWSyncMonitoringContactClient(new System.ServiceModel.InstanceContext(this), Binding, EPA);

			FServiceObject.Subscribe(string.Empty);
		}
		catch (Exception ex)
		{
			// The error is logged and then thrown again, so a failed subscription makes the
			// service start fail.
			FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("Service Initialize Error :: {0}", ex.Message), "SMTP Error...");
			throw ex;
		}
	}

	public void Unsubscribe()
	{
		try
		{
			// All errors are swallowed, including the one raised when Subscribe never created the
			// client, so stopping the service never fails here.
			FServiceObject.Unsubscribe();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Contact status callbacks are accepted but ignored.
	/// </summary>
	public void OnContactStatusReceived(string BasePath, string PropertyName, string OldValue, string NewValue, string PropertyType, string ClassName, string Name)
	{
	}

	/// <summary>
	/// Values[1] is the account name used as the directory key. For example, Name "DOM\jdoe" gives
	/// Values[1] = "jdoe". A name with no backslash is prefixed with a fixed container and a
	/// backslash, so Values[1] is the whole Name.
	/// </summary>
	public void OnEventReceived(string BasePath, string Status, string OldValues, string NewValues, string PropertyTypes, string ClassName, string Name)
	{
		string[] Values = new string[1];
		string ApplyDir = string.Empty, Atts = string.Empty;

		try
		{
			Values = string.Empty.Split('\\');
			if (Name.IndexOf('\\') > -1)
				Values = Name.Split('\\');
			else
				Values = string.Format("@PWCC_영업사@\\{0}", Name).Split('\\');

			string CreateID = string.Empty, CreateIP = string.Empty;
			if (Values.Length > 1)
			{
				ApplyDir = string.Format("ADPV(UM=CN,XS,CN={0})", Values[1]);
				Atts = "pwc";
				if (string.IsNullOrEmpty(Values[0]))
				{
					ApplyDir = string.Format("ADPV(UM=CN,XS,CN={0})", Values[1]);
					Atts = "pwc";
				}

				string stMailProp = "TEXT(To);TEXT(Body);EMAIL(Mail);EMAIL(From);TEXT(Address);INTEGER(Port);NSTRING(ID);NSTRING(PW);INTEGER(AuthType);TEXT(msExchMailboxGuid);LPARAM(iRecordId);TEXT(msDS-UsageList);TEXT(Subject)";
				Hashtable hsUserProps;
				hsUserProps = FenleRo.Utils.ADSIHandle.GetObjectProperties(ApplyDir, stMailProp.Split(';'), Atts, string.Empty, string.Empty, "MOBILE");
				//hsUserProps나 SMTP설정값이 없는 경우에는 처리 하지 않음.
				if (hsUserProps.Count == 1)
				{
					CreateID = ((Hashtable)(hsUserProps[Values[1]]))["TEXT(msExchMailboxGuid)"].ToString();

					CreateIP = ((Hashtable)(hsUserProps[Values[1]]))["TEXT(msDS-UsageList)"] == null ? string.Empty : ((Hashtable)(hsUserProps[Values[1]]))["TEXT(msDS-UsageList)"].ToString();
					// A usage value of "1" maps to "MOBILE" and any other value, or none, maps to
					// "PW". The result is passed to the user lookup below.
					CreateIP = (CreateIP == "1") ? "MOBILE" : "PW";

					FenleRo.Utils.MailServer mailServer = new FenleRo.Utils.MailServer();
					mailServer.SMTPServer = ((Hashtable)(hsUserProps[Values[1]]))["TEXT(Address)"].ToString();
					string RecipientAdmin = ((Hashtable)(hsUserProps[Values[1]]))["EMAIL(Mail)"].ToString();

					FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("SMTPServer == {0}", mailServer.SMTPServer), string.Empty);
					FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("RecipientAdmin == {0}", RecipientAdmin), string.Empty);

					if (!string.IsNullOrEmpty(mailServer.SMTPServer))
					{
						string SMTPPort = ((Hashtable)(hsUserProps[Values[1]]))["INTEGER(Port)"].ToString();
						mailServer.Port = int.Parse(SMTPPort);
						FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("SMTPPort == {0}", SMTPPort), string.Empty);

						mailServer.From = ((Hashtable)(hsUserProps[Values[1]]))["EMAIL(From)"].ToString();
						FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("SMTPFrom == {0}", mailServer.From), string.Empty);

						// The To value may hold the directory path prefix, which is stripped so
						// only the recipient remains.
						string Recipient = ((Hashtable)(hsUserProps[Values[1]]))["TEXT(To)"].ToString().Replace("ADPV(UM=CN,XS,CN=", string.Empty);
						FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("SMTPRecipient == {0}", Recipient), string.Empty);

						string AuthType = ((Hashtable)(hsUserProps[Values[1]]))["INTEGER(AuthType)"].ToString();
						mailServer.ID = ((Hashtable)(hsUserProps[Values[1]]))["NSTRING(ID)"].ToString();
						mailServer.PW = FenleRo.Utils.PasswordCipher.Decrypt(((Hashtable)(hsUserProps[Values[1]]))["NSTRING(PW)"].ToString());
						mailServer.isHTMLBody = false;

						string MailSubject = ((Hashtable)(hsUserProps[Values[1]]))["TEXT(Subject)"].ToString();
						string MailBody = ((Hashtable)(hsUserProps[Values[1]]))["TEXT(Body)"].ToString();
						// Replace is case-sensitive, so each placeholder works only in its
						// all-uppercase form, which is first changed to mixed case, or in the
						// mixed-case form itself. For example, "{STATUS}" with Status "SATISFIED"
						// becomes "SATISFIED".
						MailBody = MailBody.Replace("{STATUS}", "{Status}").Replace("{Status}", Status);
						MailBody = MailBody.Replace("{STATUS}", "{Status}").Replace("{Status}", Status);
						MailBody = MailBody.Replace("{BASEPATH}", "{BasePath}").Replace("{BasePath}", BasePath);
						MailBody = MailBody.Replace("{NEWVALUE}", "{NewValue}").Replace("{NewValue}", NewValues);
						MailBody = MailBody.Replace("{PROPERTYTYPE}", "{PropertyType}").Replace("{PropertyType}", PropertyTypes);
						MailBody = MailBody.Replace("{CLASSNAME}", "{ClassName}").Replace("{ClassName}", ClassName);
						MailBody = MailBody.Replace("{NAME}", "{Name}").Replace("{Name}", Name);
						MailBody = MailBody.Replace("{OLDVALUE}", "{OldValue}").Replace("{OldValue}", OldValues);

						// AuthType is a colon-separated list of flags. For example, "1:0:1:0:0:1"
						// gives SSL on, Anonymous off and authentication on (index 5). Index 2
						// means send on SATISFIED and index 3 means send on UNSATISFIED.
						string[] PTypes = AuthType.Split(':');

						bool isAuthentication = false;
						if (PTypes.Length > 5)
						{
							mailServer.SSL = PTypes[0] == "1" ? true : false;
							mailServer.Anonymous = PTypes[1] == "1" ? true : false;
							isAuthentication = PTypes[5] == "1" ? true : false;

							FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("SWITTH SSL:{0}/Anonymous:{1}/Authentication:{2}", mailServer.SSL.ToString(), mailServer.Anonymous.ToString(), isAuthentication.ToString()), string.Empty);
						}

						MailSubject = MailSubject.Replace("{STATUS}", "{Status}").Replace("{Status}", Status);
						MailSubject = MailSubject.Replace("{STATUS}", "{Status}").Replace("{Status}", Status);
						MailSubject = MailSubject.Replace("{BASEPATH}", "{BasePath}").Replace("{BasePath}", BasePath);
						MailSubject = MailSubject.Replace("{NEWVALUE}", "{NewValue}").Replace("{NewValue}", NewValues);
						MailSubject = MailSubject.Replace("{PROPERTYTYPE}", "{PropertyType}").Replace("{PropertyType}", PropertyTypes);
						MailSubject = MailSubject.Replace("{CLASSNAME}", "{ClassName}").Replace("{ClassName}", ClassName);
						MailSubject = MailSubject.Replace("{NAME}", "{Name}").Replace("{Name}", Name);
						MailSubject = MailSubject.Replace("{OLDVALUE}", "{OldValue}").Replace("{OldValue}", OldValues);

						bool IsAppResetting = Rh.Read("IsAppResetting").Trim() == "1" ? true : false;
						// The user's own address is added when authentication is on and either no
						// reset is in progress or a mailbox GUID was found.
						if (isAuthentication && (!IsAppResetting || !string.IsNullOrEmpty(CreateID)))
						{
							try
							{
								string strPoewrWebLogonAccount = Rh.Read("PoewrWebLogonAccount");

								string objValue = string.Format("LDAP://{0}/CN={1},@PWCC_Partners@", strPoewrWebLogonAccount, NewValues);
								DirectoryEntry dirEntry;

								dirEntry = FenleRo.Utils.ADSIHandle.GetOneObject(objValue, null, null, CreateID, CreateIP);

								// The EMAIL(Mail) value is used as the name of the attribute that
								// holds the user's address, not as an address itself.
								string UserTargetMail = dirEntry.Properties[RecipientAdmin].Value.ToString();

								dirEntry.Close();
								dirEntry.Dispose();

								if (!string.IsNullOrEmpty(UserTargetMail))
								{
									// Recipients are joined with ';', so the mail goes to the
									// configured list and to the user.
									Recipient = string.Format("{0};{1}", Recipient, UserTargetMail);
								}
							}
							catch
							{
							}
						}

						// Statuses other than SATISFIED and UNSATISFIED never send mail, even when
						// their flags are set.
						if ((PTypes[2] == "1") && Status == "SATISFIED")
						{
							FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("PW SendMailBody ==> {0}", Recipient), string.Empty);
							mailServer.SendMessage(MailBody, MailSubject, Recipient, string.Empty);
							FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("PW SendMailBody ==> {0} == {1}", Recipient, Status), string.Empty);
						}
						else if ((PTypes[3] == "1") && Status == "UNSATISFIED")
						{
							FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("PW SendMailBody ==> {0}", Recipient), string.Empty);
							mailServer.SendMessage(MailBody, MailSubject, Recipient, string.Empty);
							FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("PW SendMailBody ==> {0} == {1}", Recipient, Status), string.Empty);
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			// The error is logged but not thrown again, so the callback always returns normally to
			// the channel.
			FenleRo.Utils.LogHandler.WriteToEventLog(string.Format("Service Event Error :: {0}", ex.Message), "SMTP Error...");
		}
	}

	#endregion Methods
}

#endregion ServiceConnection

#region WindowService
public sealed class ContactService : ServiceBase
{
	private SyncMonitorSubscriber MonitoringService;
	protected override void OnStart(string[] args)
	{
		this.MonitoringService = new SyncMonitorSubscriber();
		this.MonitoringService.Subscribe();
	}

	protected override void OnStop()
	{
		// This check covers a stop after a start whose Subscribe call threw before the field was
		// usable.
		if (MonitoringService != null)
		{
			this.MonitoringService.Unsubscribe();
			this.MonitoringService = null;
		}
	}
}

#endregion WindowService
