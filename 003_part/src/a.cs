using System;
using System.Collections.Generic;
using System.Text;

static class StringResolver
{
	static System.IO.BinaryReader reader;
	static byte[] sharedKey;
	static short keyLength;
	static int state;
	static byte[] publicKeyToken;
	static int seed;
	static readonly Dictionary<int, string> cache = new Dictionary<int, string>(185);
	[System.Runtime.CompilerServices.MethodImpl(
	  System.Runtime.CompilerServices.MethodImplOptions.NoInlining
	)]
	internal static string GetString(int id)
	{
		// The lock makes the shared reader's stream position and the cache safe across threads.
		// Once 185 entries are cached, the reader is closed and set to null, so every later lookup
		// is served from the cache.
		lock (cache)
		{
			while (true)
			{
				string value;
				if (cache.TryGetValue(id, out value))
					return value;
				int mix;
				if (reader == null)
				{
					var asm = System.Reflection.Assembly.GetExecutingAssembly();
					state = 1610370;
					var stream = asm.GetManifestResourceStream("\u2008\u2000\u2005\u2000\u200A\u2004\u2008\u2002\u2009\u2009");
					int depth = 1;
					System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(depth, false);
					state ^= 6470 | depth;
					depth--;
					var frame = trace.GetFrame(depth);
					var method = frame == null ? null : frame.GetMethod();
					state ^= depth + 128;
					var declaringType = method == null ? null : method.DeclaringType;
					if (frame == null)
						state ^= 219315;
					bool known = declaringType == typeof(RuntimeMethodHandle);
					state ^= 160;
					if (!known)
					{
						known = declaringType == null;
						if (known)
							state ^= 219283;
					}
					if (known == (trace != null))
						state ^= 32;
					state ^= 6502 | (depth + 1);
					reader = new System.IO.BinaryReader(stream);
					short length = (short)(reader.ReadInt16() ^ 18951);
					if (length == 0)
						keyLength = (short)(reader.ReadInt16() ^ 25038);
					else
						sharedKey = reader.ReadBytes(length);
					System.Reflection.AssemblyName assemblyName;
					try
					{
						assemblyName = asm.GetName();
					}
					catch
					{
						assemblyName = new System.Reflection.AssemblyName(asm.FullName);
					}
					publicKeyToken = assemblyName.GetPublicKeyToken();
					if (publicKeyToken != null && publicKeyToken.Length == 0)
						publicKeyToken = null;
					mix = -1190043995;
					long checksum = Checksum.ac();
					mix ^= (int)(uint)checksum;
					mix ^= 29248267;
					seed = mix;
					state = state & 268435314 ^ 6788;
				}
				else
				{
					mix = seed;
				}
				int position = id ^ 1384999328 ^ mix;
				reader.BaseStream.Position = (long)position;
				byte[] key;
				if (sharedKey != null)
					key = sharedKey;
				else
				{
					short size;
					if (keyLength == -1)
						size = (short)(reader.ReadInt16() ^ 5926 ^ position);
					else
						size = keyLength;
					if (size == 0)
						key = null;
					else
					{
						key = reader.ReadBytes(size);
						for (int i = 0; i != key.Length; i++)
							key[i] ^= (byte)(seed >> ((i & 3) << 3));
					}
				}
				int header = reader.ReadInt32() ^ position ^ -1560317215 ^ mix;
				if (header == -2)
				{
					byte[] redirect = reader.ReadBytes(4);
					id = -1560317215 ^ mix;
					id = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -id;
					continue;
				}
				bool singleByte = (header & int.MinValue) != 0;
				bool compressed = (header & (1 << 30)) != 0;
				bool transient = (header & (1 << 29)) != 0;
				header &= (1 << 29) - 1;
				byte[] data = Cipher.ck(key, reader.ReadBytes(header));
				if ((publicKeyToken != null) != (state != 1607814))
				{
					for (int i = 0; i < header; i++)
					{
						byte tokenByte = publicKeyToken[i & 7];
						tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
						data[i] = (byte)(data[i] ^ tokenByte);
					}
				}
				int check = state - 12;
				byte[] bytes;
				int count;
				if (!compressed)
				{
					bytes = data;
					count = header;
				}
				else
				{
					count = data[2] | data[0] << 16 | data[3] << 8 | data[1] << 24;
					bytes = new byte[count];
					Decompress(data, 4, bytes);
				}
				if (singleByte && check == 1607802)
				{
					char[] chars = new char[count];
					for (int i = 0; i < count; i++)
						chars[i] = (char)bytes[i];
					value = new string(chars);
				}
				else
					value = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
				check += 127 + (check & 3) << 5;
				if (check != 1611930)
				{
					value = (id + header ^ 936568 ^ (check & 1293)).ToString("X");
				}
				if (!transient)
				{
					value = string.Intern(value);
					cache.Add(id, value);
					if (cache.Count == 185)
					{
						reader.Close();
						reader = null;
						publicKeyToken = null;
						sharedKey = null;
					}
				}
				return value;
			}
		}
	}
	/// <summary>
	/// Expands into target until it is full. Each flag bit selects a literal byte or a
	/// back-reference of 3 to 66 bytes at a distance of up to 1023. A reference before the start of
	/// target stops decoding early.
	/// </summary>
	static void Decompress(byte[] source, int offset, byte[] target)
	{
		int position = 0;
		int flags = 0;
		int mask = 128;
		int length = target.Length;
		while (position < length)
		{
			if ((mask = mask << 1) == 256)
			{
				mask = 1;
				flags = source[offset++];
			}
			if ((flags & mask) != 0)
			{
				int count = (source[offset] >> 2) + 3;
				int distance = (source[offset] << 8 | source[offset + 1]) & 1023;
				offset += 2;
				int from = position - distance;
				if (from < 0)
					return;
				while (--count >= 0 && position < length)
					target[position++] = target[from++];
			}
			else
			{
				target[position++] = source[offset++];
			}
		}
	}
}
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
			// bw runs on the service control thread before the loop starts; if it throws, the
			// service fails to start and no thread is created.
			worker.bw();
			// The flag is set before the thread starts so that Run's first check sees true.
			running = true;
			System.Threading.ThreadStart start = new System.Threading.ThreadStart(Run);
			workerThread = new System.Threading.Thread(start);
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
				// would never finish. Join waits at most five seconds, then bx runs whether or not
				// the thread has stopped.
				running = false;
				workerThread.Join(new System.TimeSpan(0, 0, 5));
				worker.bx();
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
				worker.bv();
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
