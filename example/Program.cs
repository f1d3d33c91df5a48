/*
 * Reads the command-line arguments, reports each message through a MessageSource and shows how
 * many entries were written. "--log4net" switches MessageHandler to Log4Net, "--file" takes the
 * next argument as the target file, and any other argument is a message. The LogEvent handler
 * writes each message to the named file, or to the default file when no path was given, and counts
 * the writes.
 */
using System;
using System.Collections.Generic;

namespace calteFen.Base.Logging.Example
{
	/// <summary>
	/// Beispielklasse, die jede Meldung über das LogEvent weitergibt
	/// </summary>
	internal class MessageSource : DMLEvents
	{
		/// <summary>
		/// Gibt eine Meldung an alle Zuhörer weiter
		/// </summary>
		/// <param name="strMessage">Meldung</param>
		public void Report(string strMessage)
		{
			this.CastLogEvent(strMessage);
		}
	}

	/// <summary>
	/// Beispielprogramm: Example [--log4net] [--file PFAD] Meldung…
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			string strLogFile = null;
			List<string> lstMessages = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--log4net")
					MessageHandler.UseLog4Net = true;
				else if (args[i] == "--file" && i + 1 < args.Length)
					strLogFile = args[++i];
				else
					lstMessages.Add(args[i]);
			}

			if (lstMessages.Count == 0)
			{
				MessageHandler.ShowWarningDialog("Keine Meldung angegeben. Aufruf: Example [--log4net] [--file PFAD] Meldung…");
				return;
			}

			int intCount = 0;
			MessageSource src = new MessageSource();
			src.LogEvent += (strLog, ex) =>
			{
				if (strLogFile == null)
					MessageHandler.WriteToLogFile(strLog);
				else
					MessageHandler.WriteToLogFile(strLog, strLogFile);
				// A write that throws skips this increment and leaves Report, so the loop ends in
				// the catch and the count covers only earlier writes.
				intCount++;
			};

			try
			{
				foreach (string strMessage in lstMessages)
					src.Report(strMessage);
			}
			catch (Exception ex)
			{
				MessageHandler.ShowErrorDialog("Die Meldungen konnten nicht geschrieben werden.", ex);
			}
			// The count is shown even after the error dialog.
			MessageHandler.ShowInfoDialog(intCount + " Einträge geschrieben.");
		}
	}
}
