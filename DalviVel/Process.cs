using System;

namespace DalviVel
{
	/// <summary>
	/// The running vShareEngine, the background transfer program that StartVShareEngine starts.
	/// </summary>
	public class Process
	{
		private System.Diagnostics.Process engineProcess;

		private Process(System.Diagnostics.Process process)
		{
			engineProcess = process;
		}

		public static Process GetvShareEngineProcess()
		{
			System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("vShareEngine");
			if (processes.Length == 0)
				return null;
			return new Process(processes[0]);
		}

		public void Kill()
		{
			engineProcess.Kill();
		}
	}
}
