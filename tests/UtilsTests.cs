/*
 * Runs Utils.Execute, isPortListening and DirSize against real processes, loopback listeners and a
 * throwaway temp folder. Each test builds its fixtures, asserts, then deletes what it created. The
 * Execute test needs a POSIX sh on the path.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace MXREF.Tests
{
	/// <summary>
	/// Tests of the jobs of Utils, on a temp folder and on loopback.
	/// </summary>
	public class UtilsTests
	{
		/// <summary>
		/// Creates a new empty temp directory.
		/// </summary>
		private static string NewDir()
		{
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		}

		[Fact]
		public void ExecuteSendsTextOrFileToStandardInput()
		{
			string dir = NewDir();
			string output = Path.Combine(dir, "out.txt");
			// The shell copies its standard input into out.txt, overwriting it on each call, so
			// each Execute input is checked on its own.
			string copy = "-c \"cat > '" + output + "'\"";

			Utils.Execute("sh", copy, true, "one\ntwo");
			Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(output));

			string file = Path.Combine(dir, "in.txt");
			File.WriteAllLines(file, new[] { "three", "four" });
			// A leading "!" makes Execute send the named file's contents instead of the text
			// itself.
			Utils.Execute("sh", copy, true, "!" + file);
			Assert.Equal(new[] { "three", "four" }, File.ReadAllLines(output));

			foreach (string input in new[] { null, "" })
			{
				// Deleting first means a stale file from the previous call cannot make the empty
				// check pass.
				File.Delete(output);
				Utils.Execute("sh", copy, true, input);
				Assert.Empty(File.ReadAllLines(output));
			}
			Directory.Delete(dir, true);
		}

		[Fact]
		public void IsPortListeningSeesOnlyIPv4Listeners()
		{
			// Port 0 lets the system pick a free port, read back on the next lines.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Assert.True(Utils.isPortListening(port, 0));
			listener.Stop();
			Assert.False(Utils.isPortListening(port, 1));

			TcpListener listener6 = new TcpListener(IPAddress.IPv6Loopback, 0);
			listener6.Start();
			// A listener bound only to IPv6 loopback is reported as not listening.
			Assert.False(Utils.isPortListening(((IPEndPoint)listener6.LocalEndpoint).Port, 0));
			listener6.Stop();
		}

		[Fact]
		public void DirSizeSumsFilesInSubdirectories()
		{
			string dir = NewDir();
			Assert.Equal(0, Utils.DirSize(dir));

			Directory.CreateDirectory(Path.Combine(dir, "a", "b"));
			File.WriteAllBytes(Path.Combine(dir, "top"), new byte[3]);
			File.WriteAllBytes(Path.Combine(dir, "a", "middle"), new byte[5]);
			File.WriteAllBytes(Path.Combine(dir, "a", "b", "bottom"), new byte[7]);
			// Files at every depth count: 3 + 5 + 7 = 15 bytes.
			Assert.Equal(15, Utils.DirSize(dir));
			Directory.Delete(dir, true);
		}
	}
}
