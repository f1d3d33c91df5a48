using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using log4net;

namespace calteFen.Base.Logging
{
	/// <summary>
	/// Enum Loglevel für Log4Net
	/// </summary>
	public enum EnuLogLevel : int
	{
		/// <summary>
		/// stellt weitere Informations zur Verfügung die für sehr detaillierte Diagnose verwendet werden können
		/// </summary>
		DEBUG = 1,
		/// <summary>
		/// stellt Fehlermeldungen zur Verfügung falls ein ernsthafter Fehler für das Benutzerszenario aufgetreten ist
		/// </summary>
		ERROR = 2,
		/// <summary>
		/// stellt Meldungen zu schwerwiegenden Fehlern zur Verfügung
		/// </summary>
		FATAL = 3,
		/// <summary>
		/// ist das Standard-Level mit dem diagnostische Informationen und das Insgesamte-Benutzerszenario verfolgt werden können
		/// </summary>
		INFO = 4,
		/// <summary>
		/// eine Warnung ist eine Meldung mit der Möglichkeit daß der aktuelle Programmablauf abnormal ausgeführt wird
		/// </summary>
		WARN = 5,
	}

	/// <summary>
	/// DMLMessageHandler für die Formularkomponenten
	/// </summary>
	public static class MessageHandler
	{
		/// <summary>
		/// Wird Log4Net eingesetzt
		/// </summary>
		private static bool _BlnUseLog4Net;

		/// <summary>
		/// Wird Log4Net eingesetzt
		/// </summary>
		public static bool UseLog4Net
		{
			get { return _BlnUseLog4Net; }
			set { _BlnUseLog4Net = value; }
		}

		/// <summary>
		/// Verzeichnis der Log4Net-Konfigurationsdatei
		/// </summary>
		private static string _ConfigFilePath = null;

		/// <summary>
		/// Verzeichnis der Log4Net-Konfigurationsdatei
		/// </summary>
		public static string ConfigFilePath
		{
			get { return _ConfigFilePath; }
			set { _ConfigFilePath = value; }
		}

		/// <summary>
		/// Klasse die für das Protokollieren (wenn gewünscht) zuständig ist
		/// </summary>
		internal static class CLogger
		{
			/// <summary>
			/// Logger
			/// </summary>
			private static readonly ILog logger;
			/// <summary>
			/// Statischer Konstruktor
			/// Initialisiert Log4Net
			/// </summary>
			static CLogger()
			{

				logger = LogManager.GetLogger(typeof(CLogger));

				// The file name Log4Net.config is always appended with a backslash, so
				// ConfigFilePath must be a directory without a trailing separator. It is read only
				// once, when CLogger is first used, and later changes to ConfigFilePath have no
				// effect.
				FileInfo fileLog4NetCFG = new FileInfo((_ConfigFilePath == null) ? Application.StartupPath + "\\Log4Net.config" : _ConfigFilePath + "\\Log4Net.config");

				// An exception thrown here surfaces as TypeInitializationException, and every
				// later use of CLogger in the process fails in the same way.
				if (!fileLog4NetCFG.Exists)
					throw new Exception("CLogger - File: " + fileLog4NetCFG.FullName + " doesn't exists");

				log4net.Config.XmlConfigurator.Configure(fileLog4NetCFG);
			}
			/// <summary>
			/// Schreibt einen Eintrag in das Log
			/// </summary>
			/// <param name="logLevel">EnuLogLevel</param>
			/// <param name="log">Protokolleintrag</param>
			public static void WriteLog(EnuLogLevel logLevel, string log)
			{

				// Any value outside the five defined levels, such as a cast integer, matches no
				// branch and is silently dropped.
				if (logLevel.Equals(EnuLogLevel.DEBUG))
				{
					logger.Debug(log);
				}
				else if (logLevel.Equals(EnuLogLevel.ERROR))
				{
					logger.Error(log);
				}
				else if (logLevel.Equals(EnuLogLevel.FATAL))
				{
					logger.Fatal(log);
				}
				else if (logLevel.Equals(EnuLogLevel.INFO))
				{
					logger.Info(log);
				}
				else if (logLevel.Equals(EnuLogLevel.WARN))
				{
					logger.Warn(log);
				}

			}
		}
		/// <summary>
		/// Zeigt einen Dialog mit einer Information
		/// </summary>
		/// <param name="strText">Information</param>
		public static void ShowInfoDialog(string strText)
		{
			MessageBox.Show(strText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Zeigt einen Dialog mit einer Frage
		/// </summary>
		/// <param name="strQuestion">Frage</param>
		/// <returns>DialogResult</returns>
		public static DialogResult ShowQuestionDialog(string strQuestion)
		{
			return MessageBox.Show(strQuestion, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		/// <summary>
		/// Zeigt einen Dialog mit einer Fehlermeldung
		/// </summary>
		/// <param name="strText">Informationstext</param>
		/// <param name="ex">Ausnahme</param>
		public static void ShowErrorDialog(string strText, Exception ex)
		{
			ShowErrorDialog(strText, ex, null);
		}
		/// <summary>
		/// Zeigt einen Dialog mit einer Fehlermeldung
		/// </summary>
		/// <param name="strText">Informationstext</param>
		/// <param name="ex">Ausnahme</param>
		public static void ShowCustomErrorDialog(string strText, Exception ex)
		{
			ErrorDialog err = new ErrorDialog(strText, ex);
			err.ShowDialog();
		}

		/// <summary>
		/// Zeigt einen Dialog mit einer Warnung an
		/// </summary>
		/// <param name="strText">Information die als Warnung dargestellt wird</param>
		public static void ShowWarningDialog(string strText)
		{
			MessageBox.Show(strText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Zeigt einen Dialog mit einer Fehlermeldung
		/// </summary>
		/// <param name="strText">Informationstext</param>
		/// <param name="ex">Ausnahme</param>
		/// <param name="strLogFile">Protokolldatei in die geschrieben werden soll</param>
		public static void ShowErrorDialog(string strText, Exception ex, string strLogFile)
		{
			if (strLogFile != null)
			{
				// An explicit log file is written at ERROR, like the overload used below.
				WriteToLogFile(strText, ex, strLogFile, EnuLogLevel.ERROR);
			}
			else
			{
				WriteToLogFile(strText, ex);
			}

			// Without log4net the exception text is shown in a standard message box; with log4net
			// the custom ErrorDialog is used. Without an exception only the text is shown.
			if (!_BlnUseLog4Net)
				MessageBox.Show((ex == null) ? strText : strText + "\r\n" + ex.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			else
				ShowCustomErrorDialog(strText, ex);
		}

		/// <summary>
		/// Schreibt einen Fehlereintrag in ein Log-File
		/// Der Aufruf dieser Methode ist wenn Log4Net benutzt wird nicht notwendig, weil das von der Anwendung selbst gemacht wird
		/// </summary>
		/// <param name="strText">Informationstext</param>
		public static void WriteToLogFile(string strText)
		{
			WriteToLogFile(strText, null, null, EnuLogLevel.INFO);
		}

		/// <summary>
		/// Schreibt einen Fehlereintrag in ein Log-File
		/// Der Aufruf dieser Methode ist wenn Log4Net benutzt wird nicht notwendig, weil das von der Anwendung selbst gemacht wird
		/// </summary>
		/// <param name="strText">Informationstext</param>
		/// <param name="strLogFile">Protokolldatei in die geschrieben werden soll</param>
		public static void WriteToLogFile(string strText, string strLogFile)
		{
			WriteToLogFile(strText, null, strLogFile, EnuLogLevel.INFO);
		}

		/// <summary>
		/// Schreibt einen Fehlereintrag in ein Log-File
		/// </summary>
		/// <param name="strText">Informationstext</param>
		/// <param name="ex">Ausnahme</param>
		public static void WriteToLogFile(string strText, Exception ex)
		{
			WriteToLogFile(strText, ex, null, EnuLogLevel.ERROR);
		}

		/// <summary>
		/// Schreibt einen Eintrag in ein Log-File
		/// </summary>
		/// <param name="strText">Informationstext</param>
		/// <param name="pLogLevel">EnuLogLevel</param>
		public static void WriteToLogFile(string strText, EnuLogLevel pLogLevel)
		{
			WriteToLogFile(strText, null, null, pLogLevel);
		}

		/// <summary>
		/// Schreibt einen Fehlereintrag in ein Log-File
		/// </summary>
		/// <param name="strText">Informationstext</param>
		/// <param name="ex">Ausnahme</param>
		/// <param name="pLogLevel">EnuLogLevel</param>
		public static void WriteToLogFile(string strText, Exception ex, EnuLogLevel pLogLevel)
		{
			WriteToLogFile(strText, ex, null, pLogLevel);
		}

		/// <summary>
		/// Schreibt einen Fehlereintrag in ein Log-File
		/// </summary>
		/// <param name="strText">Informationstext</param>
		/// <param name="ex">Ausnahme</param>
		/// <param name="strLogFile">Protokolldatei in die geschrieben werden soll</param>
		/// <param name="pLogLevel">EnuLogLevel</param>
		public static void WriteToLogFile(string strText, Exception ex, string strLogFile, EnuLogLevel pLogLevel)
		{
			StreamWriter swr = null;
			string strLogTextToWrite = null;
			try
			{

				if (strLogFile != null)
				{
					// The directory is the part before the last backslash or slash; a plain file
					// name has none to check. The directory is never created, so a missing
					// directory causes the exception below.
					int intPos = strLogFile.LastIndexOfAny(new char[] { '\\', '/' });
					if (intPos > 0 && !Directory.Exists(strLogFile.Substring(0, intPos)))
					{
						throw new Exception(strLogFile + " kann nicht erstellt werden!");
					}

					// With log4net enabled, no writer is opened and strLogFile is only used for
					// the directory check. The entry goes to the log4net appenders instead.
					if (!_BlnUseLog4Net)
					{
						swr = new StreamWriter(strLogFile, true, Encoding.UTF8);
					}
				}
				else
				{
					if (!_BlnUseLog4Net)
					{
						// There is one file per day beside the executable; for example, 3 March
						// 2024 gives log_03_03_2024.txt. The file is opened in append mode, so
						// earlier entries are kept.
						swr = new StreamWriter(Application.StartupPath + "\\log_" + DateTime.Now.ToString("dd_MM_yyyy") + ".txt", true, Encoding.UTF8);
					}
				}

				// The exception text follows the message on a new line. The return exits early,
				// and the finally block still closes the writer.
				if (ex != null)
				{
					strLogTextToWrite = strText + "\r\n" + ex.ToString();
					if (_BlnUseLog4Net)
					{
						CLogger.WriteLog(pLogLevel, strLogTextToWrite);
					}
					else
					{
						// Each entry is prefixed with the local time in the current culture's
						// format. The log level is ignored on this path.
						swr.WriteLine("[" + DateTime.Now.ToString() + "] " + strLogTextToWrite);
					}
					return;
				}

				strLogTextToWrite = strText;
				if (_BlnUseLog4Net)
				{
					CLogger.WriteLog(pLogLevel, strLogTextToWrite);
				}
				else
				{
					swr.WriteLine("[" + DateTime.Now.ToString() + "] " + strLogTextToWrite);
				}

			}
			finally
			{
				// Closing here flushes the entry even when an exception was thrown above. Because
				// the file is opened and closed on every call, concurrent callers can collide on
				// the same file.
				if (swr != null)
					swr.Close();
			}
		}
	}
}
