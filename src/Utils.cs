using System;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Net.NetworkInformation;
using NetFwTypeLib;


namespace MXREF
{
	/// <summary>
	/// Common functions.
	/// </summary>
	internal class Utils
	{
		/// <summary>
		/// Runs a command externally.
		/// </summary>
		/// <param name="command"> The command to run.</param>
		/// <param name="arguments"> The arguments to pass to the command.</param>
		/// <param name="wait"> Wait for the command to end.</param>
		/// <param name="input"> Text to send to the standard input, or a file path prefixed with '!'.</param>
		internal static void Execute ( string command, string arguments, bool wait, string input)
		{
			using Process cmd = new Process();
			cmd.EnableRaisingEvents = false;
			cmd.StartInfo.CreateNoWindow = true;
			cmd.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			cmd.StartInfo.FileName = command;
			cmd.StartInfo.Arguments = arguments;
			// Redirecting standard input requires UseShellExecute to be false.
			cmd.StartInfo.UseShellExecute = false;
			cmd.StartInfo.RedirectStandardInput = true;

			// The process must be started before StandardInput can be written.
			cmd.Start();

			if (input != null && input != "")
			{
				TextReader tr;
				// A leading '!' marks a file path, so "!in.txt" reads from "in.txt".
				if (input[0].CompareTo('!') == 0)
				{
					tr = new StreamReader(input.Substring(1, input.Length - 1));
				}
				else
				{
					tr = new StringReader(input);
				}

				StreamWriter sw = cmd.StandardInput;

				string line;
				try
				{
					while ((line = tr.ReadLine()) != null)
					{
						sw.WriteLine(line);
					}
				}
				finally
				{
					tr.Close();
				}
				// Closing the writer ends the child's standard input, which tells it that no more
				// input is coming.
				sw.Close();			
			}
			else
			{
				cmd.StandardInput.Close();
			}

			// Without waiting, the method returns once any input has been sent.
			if (wait)
			{
				cmd.WaitForExit();
			}
		}


		/// <summary>
		/// Unlock a TCP port in the firewall.
		/// </summary>
		/// <param name="port">The port number.</param>
		/// <param name="name">The name.</param>
		internal static void UnlockPort(int port, string name)
		{

			Type typeFwMgr = Type.GetTypeFromProgID("HNetCfg.FwMgr");
			INetFwMgr fwMgr = (INetFwMgr)Activator.CreateInstance(typeFwMgr);
			INetFwProfile profile = fwMgr.LocalPolicy.CurrentProfile;

			Type typeFWOpenPort = Type.GetTypeFromProgID("HNetCfg.FWOpenPort");
			INetFwOpenPort openPort = (INetFwOpenPort)Activator.CreateInstance(typeFWOpenPort);
			// The port is opened to every remote address and added to the current firewall profile
			// only.
			openPort.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
			openPort.Enabled = true;
			openPort.Name = name;
			openPort.Port = port;
			openPort.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;

			profile.GloballyOpenPorts.Add(openPort);
		}


		/// <summary>
		/// Checks if a port is bind to the current host.
		/// </summary>
		/// <param name="port">The port number.</param>
		/// <param name="timeout">The wait timeout.</param>
		/// <returns>True if the port is listening.</returns>
		/// <seealso cref="http://www.codeproject.com/KB/IP/NetworkEndPointsWithDotNet.aspx"/>
		internal static bool isPortListening (int port, int timeout)
		{
			DateTime t0 = DateTime.Now;

			do
			{
				IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
				System.Net.IPEndPoint[] ipep = properties.GetActiveTcpListeners();

				foreach (System.Net.IPEndPoint endpoint in ipep)
				{
					// Only IPv4 listeners on loopback or on every address count. A listener on
					// another address, or on an IPv6 address such as "::", is not matched.
					if (endpoint.Address.ToString().CompareTo("127.0.0.1") == 0 ||
						endpoint.Address.ToString().CompareTo("0.0.0.0") == 0)
					{
						if (endpoint.Port == port)
						{
							return true;
						}
					}
				}

				// The timeout is in seconds and is polled every 250 ms, so a timeout of 2 gives
				// about eight checks. A timeout of 0 checks once without sleeping.
				if (timeout > 0)
				{
					Thread.Sleep(250);
				}

			} while (DateTime.Now < t0.AddSeconds(timeout));

			return false;
		}


		/// <summary>
		/// Returns the size of the specified directory, in bytes.
		/// </summary>
		/// <param name="path">The directory path.</param>
		/// <returns>The Directory size in bytes.</returns>
		internal static long DirSize(string path)
		{
			DirectoryInfo d = new DirectoryInfo(path);
			Int64 size = 0;
			// Add file sizes.
			FileInfo[] fis = d.GetFiles();
			foreach (FileInfo fi in fis)
			{
				size += fi.Length;
			}

			// Add directory sizes.
			DirectoryInfo[] dis = d.GetDirectories();
			foreach (DirectoryInfo di in dis)
			{
				// Subdirectories are summed recursively, and the total is kept in a 64-bit value.
				size += DirSize(di.FullName);
			}

			return size;
		}

	}
}
