/*
 * Installs the assembly as a manually started Windows service that runs under the Local System
 * account and depends on one other service. Once installation commits, the service is started at
 * once. Each time the installer is constructed, it deletes leftover install logs found in its own
 * folder.
 */
using System.Configuration;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Net.Mail;
using System.Net.Mime;
using System.IO;
using System.Reflection;



[System.ComponentModel.RunInstaller(true)]
public sealed class ServiceHostInstaller : System.Configuration.Install.Installer
{
	private ServiceProcessInstaller svpi;
	private ServiceInstaller svcInstaller;
	private string serviceName = "PWSyncMonitoringMailAgent";
	public ServiceHostInstaller()
	{
		svpi = new ServiceProcessInstaller();
		//service를 실행할 때 사용할 계정 설정(Local System 계정)
		svpi.Account = ServiceAccount.LocalSystem;
		svcInstaller = new ServiceInstaller();
		svcInstaller.ServiceName = serviceName;
		svcInstaller.DisplayName = "PWSyncMonitoringMailAgent";
		svcInstaller.StartType = ServiceStartMode.Manual;
		svcInstaller.ServicesDependedOn = new string[] { "biztalksvc$PowerWeb" };
		svcInstaller.Description = "PWSyncMonitoringMailAgent";

		// The process installer must be in Installers together with the service installer, or the
		// service has no account to run under.
		Installers.Add(svpi);
		Installers.Add(svcInstaller);
		// The start runs only after Commit, because the service is not registered in the service
		// control manager before then.
		Committed += new InstallEventHandler(Installer_Committed);

		Delete();
	}

	void Installer_Committed(object sender, InstallEventArgs e)
	{
		new ServiceController(serviceName).Start();
	}

	/// <summary>
	/// In the pattern, "?" matches exactly one character, so only names such as
	/// Installer1.InstallLog are removed, not a plain Installer.InstallLog.
	/// </summary>
	private static void Delete()
	{
		string currentpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		string[] files = Directory.GetFiles(currentpath, "Installer?.InstallLog");
		foreach (string filename in files)
		{
			File.Delete(filename);
		}
	}
}
