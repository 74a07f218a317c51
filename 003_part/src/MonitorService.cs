using System;
using System.Collections.Generic;
using System.Text;
internal sealed class Program
{
	public static void Main()
	{
		System.ServiceProcess.ServiceBase.Run(new MonitorService());
	}
}
[System.ComponentModel.RunInstaller(true)]
public sealed class ProjectInstaller : System.Configuration.Install.Installer
{
	System.ServiceProcess.ServiceProcessInstaller processInstaller;
	System.ServiceProcess.ServiceInstaller serviceInstaller;
	string serviceName = StringResolver.GetString(-522224269);
	public ProjectInstaller()
	{
		processInstaller = new System.ServiceProcess.ServiceProcessInstaller();
		processInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
		serviceInstaller = new System.ServiceProcess.ServiceInstaller();
		serviceInstaller.ServiceName = serviceName;
		serviceInstaller.DisplayName = StringResolver.GetString(-522231424);
		serviceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
		// The service controller will not start this service unless the named service can start
		// first.
		serviceInstaller.ServicesDependedOn = new string[] { StringResolver.GetString(-522231724) };
		serviceInstaller.Description = StringResolver.GetString(-522231424);
		Installers.Add(processInstaller);
		Installers.Add(serviceInstaller);
		Committed += OnCommitted;
		// Files matching the pattern in the assembly's folder are deleted each time the installer
		// is constructed, before any install step runs. A locked or read-only file makes
		// File.Delete throw out of the constructor.
		DeleteLeftoverFiles();
	}
	void OnCommitted(object sender, System.Configuration.Install.InstallEventArgs e)
	{
		// Starts the service under the same name it was registered with. This runs after commit,
		// so the registration already exists.
		System.ServiceProcess.ServiceController controller = new System.ServiceProcess.ServiceController(serviceName);
		controller.Start();
	}
	static void DeleteLeftoverFiles()
	{
		string directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
		string[] files = System.IO.Directory.GetFiles(directory, StringResolver.GetString(-522231734));
		foreach (string file in files)
			System.IO.File.Delete(file);
	}
}
public sealed class MonitorService : System.ServiceProcess.ServiceBase
{
	Worker worker;
	bool running;
	System.Threading.Thread workerThread;
	protected override void OnStart(string[] args)
	{
		try
		{
			worker = new Worker();
			// StartSubscription runs on the service control thread before the loop starts; if it throws, the
			// service fails to start and no thread is created.
			worker.StartSubscription();
			// The flag is set before the thread starts so that Run's first check sees true.
			running = true;
			workerThread = new System.Threading.Thread(Run);
			workerThread.IsBackground = true;
			workerThread.Start();
		}
		catch (System.Exception ex)
		{
			throw ex;
		}
	}
	protected override void OnStop()
	{
		try
		{
			// A null worker means OnStart never finished creating it, so there is nothing to stop.
			if (worker != null)
			{
				// The flag must be cleared before the Join, or the loop would go on and the thread
				// would never finish. Join waits at most five seconds, then StopSubscription runs whether or not
				// the thread has stopped.
				running = false;
				workerThread.Join(new System.TimeSpan(0, 0, 5));
				worker.StopSubscription();
				worker = null;
			}
		}
		catch (System.Exception ex)
		{
			throw ex;
		}
	}
	void Run()
	{
		while (running)
		{
			try
			{
				// Any exception from a pass is swallowed so that one failed run does not end the
				// thread; the next attempt comes 1800000 ms (30 minutes) later.
				worker.RefreshGroupMembers();
			}
			catch
			{
			}
			// Rechecking the flag after each pass avoids a thirty-minute sleep when a stop arrives
			// mid-pass. A stop during the sleep is not seen until it ends, so the five-second Join
			// in OnStop usually times out.
			if (running)
				System.Threading.Thread.Sleep(1800000);
		}
		// The loop exits only once OnStop clears the running flag, and OnStop waits five seconds
		// for that, so this ends the thread even if it is still unwinding.
		System.Threading.Thread.CurrentThread.Abort();
	}
}
