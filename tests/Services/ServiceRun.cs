using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using FenleRo.Utils;
using Xunit;

namespace Security.Tests
{
    // The hubs' tests run one after another, on ports of their own set in the hubs' settings; so do the
    // tests that set the facade's or the log's registry settings, which the services read, and the tests that
    // list every connector entry, which others make and delete.
    [CollectionDefinition("Services")]
    public class ServicesCollection { }

    static class ServiceRun
    {
        // what the service control manager does: OnStart / OnStop
        public static void Start(ServiceBase service)
        {
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, new object[] { new string[0] });
        }

        public static void Stop(ServiceBase service)
        {
            typeof(ServiceBase).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, new object[0]);
        }

        // sets a registry value for the time of a test; Dispose puts the old value back
        public static IDisposable Setting(string subKey, string name, string value)
        {
            RegHandle reg = new RegHandle();
            reg.SubKey = subKey;
            string old = reg.Read(name);
            reg.WriteEx(name, value);
            Flush(subKey, null);
            return new Restore(delegate { if (old.Length > 0) reg.WriteEx(name, old); Flush(subKey, old.Length > 0 ? null : name); });
        }

        // Mono writes registry changes to disk about 3 s later; a service started before reads the old value
        static void Flush(string subKey, string deleteValue)
        {
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey, true))
            {
                if (deleteValue != null)
                    key.DeleteValue(deleteValue, false);
                key.Flush();
            }
        }

        class Restore : IDisposable
        {
            readonly Action action;
            public Restore(Action action) { this.action = action; }
            public void Dispose() { action(); }
        }

        public static bool Listening(int port)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect("127.0.0.1", port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        // mono-service sets its SIGTERM handler only after OnStart has returned, and then waits for the signal in
        // UnixSignal.WaitAny on its main thread: poll, syscall 7 on x86-64; arm64 has no poll, and glibc's poll is
        // ppoll there, syscall 73. A SIGTERM before the handler ends the process without OnStop; one after the
        // handler but before the wait is counted and never wakes the wait, so the service runs on and keeps its lock file
        static readonly string Poll = RuntimeInformation.ProcessArchitecture == Architecture.Arm64 ? "73" : "7";

        static bool WaitsForSigterm(string pid)
        {
            string mask = File.ReadAllLines("/proc/" + pid + "/status").First(l => l.StartsWith("SigCgt:")).Substring(7).Trim();
            return (Convert.ToUInt64(mask, 16) & (1UL << 14)) != 0 && File.ReadAllText("/proc/" + pid + "/task/" + pid + "/syscall").Split(' ')[0] == Poll;
        }

        public static bool Until(Func<bool> condition, int milliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        // README's way: `mono-service -l:<lockfile> X.exe`, then SIGTERM to the pid in the lock file
        public static void StartAndStopWithMonoService(Assembly service, int port)
        {
            Assert.False(Listening(port), "port " + port + " is taken");
            StartAndStopWithMonoService(service, () => Listening(port));
        }

        public static void StartAndStopWithMonoService(Assembly service, Func<bool> running)
        {
            Assert.True(StopWithMonoService(StartWithMonoService(service, running), running), "still running after SIGTERM");
        }

        // returns the lock file once the service runs and mono-service waits for SIGTERM
        public static string StartWithMonoService(Assembly service, Func<bool> running, IDictionary<string, string> environment = null)
        {
            string lockFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lock");
            string exe = new Uri(service.CodeBase).LocalPath;   // not Location: xunit runs from a shadow copy without the dlls beside it
            var start = new ProcessStartInfo("mono-service", "-l:" + lockFile + " " + Path.GetFileName(exe)) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(exe), RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (KeyValuePair<string, string> variable in environment ?? new Dictionary<string, string>())
                start.Environment[variable.Key] = variable.Value;
            var p = Process.Start(start);
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            try
            {
                Assert.True(Until(running), "not running: " + output);
                Assert.True(Until(() => WaitsForSigterm(File.ReadAllText(lockFile).Trim())), "not waiting for SIGTERM");
            }
            catch
            {
                Terminate(lockFile);
                throw;
            }
            return lockFile;
        }

        // false if the service still runs 30 s after the SIGTERM
        public static bool StopWithMonoService(string lockFile, Func<bool> running)
        {
            Terminate(lockFile);
            return Until(() => !File.Exists(lockFile) && !running(), 30000);
        }

        static void Terminate(string lockFile)
        {
            if (File.Exists(lockFile))
                Process.Start("kill", "-TERM " + File.ReadAllText(lockFile).Trim()).WaitForExit();
        }

        // runs a tool to its end, input on its stdin; its error output is the message of a failure
        public static void Run(string file, string args, string dir = null, string input = null)
        {
            var p = Process.Start(new ProcessStartInfo(file, args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true });
            p.StandardInput.Write(input ?? string.Empty);
            p.StandardInput.Close();
            string error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.True(p.ExitCode == 0, error);
        }
    }
}
