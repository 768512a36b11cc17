using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts a process and, in debug mode, prints its error and output, then waits for a line of
/// console input.
/// </summary>
public class Processor
{
	public static void RunCommand (string fileName, string command, string args, bool debug = false)
	{
		using Process proc = new Process ();
		ProcessStartInfo procStartInfo = new ProcessStartInfo (fileName, command + " " + args) {
			UseShellExecute = false,
			CreateNoWindow = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true
		};

		proc.StartInfo = procStartInfo;
		proc.Start ();

		if (debug) {
			using (StreamReader reader = proc.StandardOutput) {
				// Error is read in the background while output is read, so a child that fills
				// either buffer first does not stall.
				var error = proc.StandardError.ReadToEndAsync ();
				var output = reader.ReadToEnd ();
			
				Console.WriteLine ("Errors: " + error.Result);
				Console.WriteLine ("Console: " + output);
				Console.ReadLine ();
			}
		} else {
			proc.BeginOutputReadLine ();
			proc.BeginErrorReadLine ();
			proc.WaitForExit ();
		}
	}
}
