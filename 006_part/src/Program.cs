/*
 * Runs the process as a Windows service, hosting one ContactService instance until it stops.
 */
using System.ServiceProcess;

static class Program
{
	static void Main()
	{
		ServiceBase.Run(new ContactService());
	}
}
