/*
 * Exercises MessageHandler and DMLEvents against real log files and real modal dialogs. All tests
 * share MessageHandler's static settings, so the constructor resets them and the assembly
 * attribute turns off parallel runs. File checks read the log before and after a call and compare
 * only the appended tail. Dialog checks go through Answer, which finds the open form by timer,
 * records its text and clicks a button so the modal call returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace calteFen.Base.Logging.Tests
{
	/// <summary>
	/// Tests der Aufgaben von MessageHandler und DMLEvents, wie ein Programm sie aufruft
	/// </summary>
	public class MessageHandlerTests
	{
		/// <summary>
		/// Tagesdatei neben dem Programm (hier dem Testhost)
		/// </summary>
		private static string DailyFile
		{
			// The current day in dd_MM_yyyy form is part of the path, so each call yields the file
			// for the day it runs.
			get { return Application.StartupPath + "/log_" + DateTime.Now.ToString("dd_MM_yyyy") + ".txt"; }
		}

		/// <summary>
		/// Ausgabeverzeichnis der Tests mit der mitgelieferten Log4Net.config
		/// </summary>
		private static readonly string _StrOutput = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

		/// <summary>
		/// Jeder Test beginnt ohne Log4Net
		/// </summary>
		public MessageHandlerTests()
		{
			MessageHandler.ConfigFilePath = _StrOutput;
			// xUnit creates a new instance per test, so this resets the static flag a Log4Net test
			// may have left on.
			MessageHandler.UseLog4Net = false;
		}

		/// <summary>
		/// Liest eine Datei, auch wenn sie noch zum Schreiben geöffnet ist
		/// </summary>
		private static string Read(string strFile)
		{
			// An empty result lets Substring(strBefore.Length) start at 0 when the file does not
			// exist yet.
			if (!File.Exists(strFile))
				return "";
			// FileShare.ReadWrite allows reading while the logger still holds the file open.
			using (StreamReader srd = new StreamReader(new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return srd.ReadToEnd();
		}

		/// <summary>
		/// Führt einen modalen Dialog aus, klickt darin den Knopf strButton und liefert Typ und Text des Dialogs
		/// </summary>
		private static string Answer(string strButton, Action dialog)
		{
			string strShown = null;
			// This is a WinForms timer, so its ticks run through the message loop that the modal
			// dialog pumps while dialog() blocks.
			Timer tmr = new Timer();
			tmr.Interval = 100;
			tmr.Tick += (sender, e) =>
			{
				if (Application.OpenForms.Count == 0)
					return;
				tmr.Stop();
				Form frm = Application.OpenForms[0];
				// The field is read by reflection; a form without it contributes "" and its text
				// comes from its controls.
				FieldInfo fld = frm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				strShown = frm.GetType().Name + ": " + (fld == null ? "" : fld.GetValue(frm));
				Button btnClick = null;
				foreach (Control ctl in frm.Controls)
				{
					// For a ShowCustomErrorDialog call without an exception this builds
					// "ErrorDialog: " + "Ohne Ausnahme\n" + "OK\n", as checked below.
					strShown += ctl.Text + "\n";
					if (ctl is Button && ctl.Text == strButton)
						btnClick = (Button)ctl;
				}
				// The click closes the modal form with the button's DialogResult, so dialog()
				// returns.
				btnClick.PerformClick();
			};
			tmr.Start();
			try
			{
				dialog();
			}
			finally
			{
				// The timer is disposed even when the dialog call throws.
				tmr.Dispose();
			}
			return strShown;
		}

		[Fact]
		public void DailyFile_AppendsTextAndException()
		{
			string strBefore = Read(DailyFile);
			MessageHandler.WriteToLogFile("erste Zeile");
			MessageHandler.WriteToLogFile("zweite Zeile", new InvalidOperationException("kaputt"));
			// Skipping the earlier length isolates this test's lines from entries already in
			// today's file.
			string strNew = Read(DailyFile).Substring(strBefore.Length);
			// Each entry is "[stamp] text\n", and an exception follows the text after "\r\n".
			Assert.Matches(@"^\[[^\]]+\] erste Zeile\n\[[^\]]+\] zweite Zeile\r\nSystem.InvalidOperationException: kaputt\n$", strNew);
		}

		[Fact]
		public void NamedFile_AppendsAndMissingFolderThrows()
		{
			string strDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(strDir);
			MessageHandler.WriteToLogFile("eins", strDir + "\\named.txt");
			MessageHandler.WriteToLogFile("zwei", strDir + "\\named.txt");
			Assert.Matches(@"^\[[^\]]+\] eins\n\[[^\]]+\] zwei\n$", Read(strDir + "/named.txt"));

			// Assert.Throws demands exactly Exception, not a subclass.
			Exception ex = Assert.Throws<Exception>(() => MessageHandler.WriteToLogFile("drei", strDir + "\\fehlt\\named.txt"));
			Assert.EndsWith("kann nicht erstellt werden!", ex.Message);
		}

		[Fact]
		public void Dialogs_ShowTextAndReturnClickedButton()
		{
			DialogResult res = DialogResult.None;
			// The returned DialogResult matches the clicked button.
			Assert.Contains("Soll es weitergehen?", Answer("No", () => res = MessageHandler.ShowQuestionDialog("Soll es weitergehen?")));
			Assert.Equal(DialogResult.No, res);
			Assert.Contains("Zur Information", Answer("OK", () => MessageHandler.ShowInfoDialog("Zur Information")));
			Assert.Contains("Zur Warnung", Answer("OK", () => MessageHandler.ShowWarningDialog("Zur Warnung")));
		}

		[Fact]
		public void ErrorDialog_LogsThenShowsMessageBox()
		{
			string strBefore = Read(DailyFile);
			string strShown = Answer("OK", () => MessageHandler.ShowErrorDialog("Speichern fehlgeschlagen", new IOException("Platte voll")));
			Assert.StartsWith("MessageBoxForm: Speichern fehlgeschlagen\r\nSystem.IO.IOException: Platte voll", strShown);
			// ShowErrorDialog also writes text and exception to the daily file.
			Assert.Contains("] Speichern fehlgeschlagen\r\nSystem.IO.IOException: Platte voll", Read(DailyFile).Substring(strBefore.Length));
			// With a null exception only the text is shown.
			Assert.StartsWith("MessageBoxForm: Ohne Ausnahme", Answer("OK", () => MessageHandler.ShowErrorDialog("Ohne Ausnahme", null)));
		}

		[Fact]
		public void CustomErrorDialog_ShowsTextAndException()
		{
			string strShown = Answer("OK", () => MessageHandler.ShowCustomErrorDialog("Laden fehlgeschlagen", new IOException("Datei fehlt")));
			Assert.StartsWith("ErrorDialog: ", strShown);
			Assert.Contains("Laden fehlgeschlagen\r\nSystem.IO.IOException: Datei fehlt", strShown);
			// ShowCustomErrorDialog opens ErrorDialog, which has no msgbox_text field.
			Assert.Equal("ErrorDialog: Ohne Ausnahme\nOK\n", Answer("OK", () => MessageHandler.ShowCustomErrorDialog("Ohne Ausnahme", null)));
		}

		/// <summary>
		/// Abgeleitete Klasse, die ihre Arbeit protokolliert
		/// </summary>
		private class Worker : DMLEvents
		{
			public void Work(string strLog, Exception ex)
			{
				this.CastLogEvent(strLog);
				this.CastLogEvent(strLog, ex);
			}
		}

		[Fact]
		public void DMLEvents_ReachSubscribersAndWriteLog()
		{
			Worker wrk = new Worker();
			// Raising events with no subscriber must not throw.
			wrk.Work("ohne Zuhörer", new Exception("still"));

			List<string> lstGot = new List<string>();
			wrk.LogEvent += (strLog, ex) => lstGot.Add(strLog + "|" + (ex == null ? "null" : ex.Message));
			wrk.Work("Arbeit", new Exception("Grund"));
			// The single-argument CastLogEvent delivers a null exception, and the two calls arrive
			// in order.
			Assert.Equal(new[] { "Arbeit|null", "Arbeit|Grund" }, lstGot);

			string strBefore = Read(DailyFile);
			wrk.WriteLog("über WriteLog");
			Assert.Matches(@"^\[[^\]]+\] über WriteLog\n$", Read(DailyFile).Substring(strBefore.Length));
		}

		[Fact]
		public void Log4Net_WritesEachLevelAndNoDailyFile()
		{
			string strLog = _StrOutput + "/Log4Net.log", strDaily = Read(DailyFile), strBefore = Read(strLog);
			MessageHandler.UseLog4Net = true;
			// Every EnuLogLevel value is written once.
			foreach (EnuLogLevel lvl in Enum.GetValues(typeof(EnuLogLevel)))
				MessageHandler.WriteToLogFile("Stufe " + lvl, lvl);
			MessageHandler.WriteToLogFile("mit Ausnahme", new Exception("Ursache"), EnuLogLevel.WARN);

			string strNew = Read(strLog).Substring(strBefore.Length);
			foreach (EnuLogLevel lvl in Enum.GetValues(typeof(EnuLogLevel)))
				Assert.Matches(" " + lvl + @" +Stufe " + lvl + "\n", strNew);
			Assert.Matches(@" WARN +mit Ausnahme\r\nSystem.Exception: Ursache", strNew);
			// With Log4Net on, the daily file stays unchanged.
			Assert.Equal(strDaily, Read(DailyFile));
		}

		[Fact]
		public void Log4Net_ErrorDialogLogsErrorAndOpensErrorDialog()
		{
			string strLog = _StrOutput + "/Log4Net.log", strBefore = Read(strLog);
			MessageHandler.UseLog4Net = true;
			string strShown = Answer("OK", () => MessageHandler.ShowErrorDialog("Senden fehlgeschlagen", new TimeoutException("zu langsam")));
			Assert.StartsWith("ErrorDialog: ", strShown);
			Assert.Contains("Senden fehlgeschlagen\r\nSystem.TimeoutException: zu langsam", strShown);
			// Under Log4Net, the error is logged at ERROR and ErrorDialog replaces the message
			// box.
			Assert.Matches(@" ERROR +Senden fehlgeschlagen\r\nSystem.TimeoutException: zu langsam", Read(strLog).Substring(strBefore.Length));
		}
	}
}
