using System;

namespace calteFen.Base.Logging
{
	/// <summary>
	/// Events zur Protokollierung
	/// </summary>
	public abstract class DMLEvents
	{
		/// <summary>
		/// Delegate zum Protokollieren
		/// </summary>
		/// <param name="strLog">Zeichenkette zur Protokollierung</param>
		/// <param name="ex">Exception zur Protokollierung</param>
		public delegate void DelegateCentralEventException(string strLog, Exception ex);
		/// <summary>
		/// Protokollierung
		/// </summary>
		public event DelegateCentralEventException LogEvent;
		/// <summary>
		/// Die LogEvents erfüllen
		/// </summary>
		/// <param name="strLog">Zeichenkette die protokolliert werden soll</param>
		protected void CastLogEvent(string strLog)
		{
			// Raises the event with a null exception, only when a handler is subscribed.
			if (this.LogEvent != null)
				this.LogEvent(strLog, null);
		}

		/// <summary>
		/// Die LogEvents erfüllen
		/// </summary>
		/// <param name="strLog">Zeichenkette die protokolliert werden soll</param>
		/// <param name="ex">Ausnahme die protokolliert werden soll</param>
		protected void CastLogEvent(string strLog, Exception ex)
		{
			// Same as the one-argument overload: without a listener nothing happens.
			if (this.LogEvent != null)
				this.LogEvent(strLog, ex);
		}

		/// <summary>
		/// Protokollierung in eine Log-Datei
		/// </summary>
		/// <param name="strLog">Protokollmeldung</param>
		public virtual void WriteLog(string strLog)
		{
			MessageHandler.WriteToLogFile(strLog);
		}

		/// <summary>
		/// Protokollierung in eine Log-Datei
		/// </summary>
		/// <param name="strLog">Protokollmeldung</param>
		/// <param name="ex">Ausnahme</param>
		public virtual void WriteLog(string strLog, Exception ex)
		{
			// Unlike the one-argument overload, this writes the entry to the log and then shows a
			// modal error dialog.
			MessageHandler.ShowErrorDialog(strLog, ex);
		}
		/// <summary>
		/// eigentlicher Konstruktor
		/// </summary>
		protected DMLEvents()
		{
		}
	}
}
