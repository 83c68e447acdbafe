using System;

namespace MXREF
{
	/// <summary>
	/// Starts a command, waits for its port and prints the size of a directory.
	/// Arguments: command, its arguments, port, directory and an optional input.
	/// </summary>
	internal class Program
	{
		static void Main(string[] args)
		{
			int port = int.Parse(args[2]);
			if (OperatingSystem.IsWindows())
			{
				Utils.UnlockPort(port, "MXREF example");
			}
			Utils.Execute(args[0], args[1], false, args.Length > 4 ? args[4] : null);
			Console.WriteLine("listening: " + Utils.isPortListening(port, 5));
			Console.WriteLine("size: " + Utils.DirSize(args[3]));
		}
	}
}
