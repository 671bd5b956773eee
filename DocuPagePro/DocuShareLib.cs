namespace DocuShareLib
{
	using System;
	using System.Diagnostics;
	using System.IO;

	/// <summary>
	/// Checks a login on the document server: writes a loader script into the temp folder, in the
	/// form frmMain's GenerateDSS writes, runs the loader on it within the timeout and reads its
	/// log.
	/// </summary>
	public class ValidateLogin
	{
		/// <summary>
		/// True when the loader's log has a line starting with SUCCESS!.
		/// </summary>
		public bool dsp_bLoginValidated = false;

		public ValidateLogin(string server, string proxy, string domain, string user, string password, string loaderPath, int timeoutMs)
		{
			string script = Path.Combine(Path.GetTempPath(), "DocuPagePro_Login.dss");
			string log = script + ".log";

			if (File.Exists(log))
			{
				File.Delete(log);
			}

			StreamWriter ofile = new StreamWriter(script, false, System.Text.Encoding.ASCII);
			ofile.WriteLine("# Login check written by DocuPagePro");
			ofile.WriteLine("setparam server " + server);
			if (!proxy.Equals(""))
			{
				ofile.WriteLine("setparam proxy " + proxy);
			}
			if (!domain.Equals(""))
			{
				ofile.WriteLine("setparam Domain " + domain);
			}
			ofile.WriteLine("login \"" + user + "\" \"" + password + "\"");
			ofile.WriteLine("if %DSStatus% = 0 then");
			ofile.WriteLine("echo SUCCESS! Login");
			ofile.WriteLine("logout");
			ofile.WriteLine("writelog \"" + log + "\"");
			ofile.WriteLine("exit");
			ofile.Close();

			Process dsProc = new Process();
			dsProc.StartInfo.FileName = loaderPath;
			dsProc.StartInfo.Arguments = "\"" + script + "\"";
			dsProc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
			dsProc.Start();

			if (!dsProc.WaitForExit(timeoutMs))
			{
				// Past the timeout the login counts as failed.
				dsProc.Kill();
				dsProc.Dispose();
				return;
			}
			dsProc.Dispose();

			if (!File.Exists(log))
			{
				return;
			}

			// Read as frmMain's ProcessLogFile reads logs: UTF-16 unless a byte-order mark says otherwise.
			StreamReader file = new StreamReader(log, System.Text.Encoding.Unicode, true, 1024);
			string line;
			while ((line = file.ReadLine()) != null)
			{
				if (line.StartsWith("SUCCESS!"))
				{
					this.dsp_bLoginValidated = true;
				}
			}
			file.Close();
		}
	}
}
