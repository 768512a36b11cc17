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
	public static void RunCommand (string predicate, string command, string args, bool debug = false)
	{
		Process proc = new Process ();
		ProcessStartInfo procStartInfo = new ProcessStartInfo (predicate, command + " " + args) {
			UseShellExecute = false,
			CreateNoWindow = false,
			RedirectStandardOutput = true,
			RedirectStandardError = true
		};

		proc.StartInfo = procStartInfo;
		proc.Start ();

		if (debug) {
			using (StreamReader reader = proc.StandardOutput) {
				// Error is read fully before output; a child that fills its output buffer first
				// can stall this read.
				var error = proc.StandardError.ReadToEnd ();
				var output = reader.ReadToEnd ();
			
				Console.WriteLine ("Errors: " + error);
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
