/*
 * Appends timestamped plain-text entries to a daily log file in the given folder. Event and
 * exception are write-only properties, and each write opens, appends to and closes the file.
 */
using System;
using System.IO;
using System.Text;

namespace HarvestManager
{
	public class ReportProgress
	{
		private string baseDirectory;

		/// <summary>
		/// Today's file, so a process that runs past UTC midnight goes on in the next day's file.
		/// </summary>
		private string LogFile
		{
			get {return baseDirectory + DateTime.UtcNow.ToString("yyyyMMdd") + ".Progress.log";}
		}
        
		public string Event 
		{
			set {writeEvent(value);}
		}

		public Exception exception 
		{
			set {writeException(value);}
		}

		public ReportProgress(string folder) 
		{
            
			baseDirectory = folder;
			writeEvent ("+--------------------------------+\r\n|  OAI Harvester Manager logfile   |\r\n+--------------------------------+");
            
		}

		private void writeEvent(string text) 
		{
			StreamWriter sw = new StreamWriter(LogFile, true, Encoding.UTF8);
			// Event entries carry a UTC time to ten-thousandths of a second. Exception entries use
			// whole seconds and record the message, source and stack trace.
			sw.WriteLine(DateTime.UtcNow.ToString("HH:mm:ss.ffff") + "\r\n" + text + "\r\n\r\n");
			sw.Close();
		}

		private void writeException(Exception e)
		{
			StreamWriter sw = new StreamWriter(LogFile, true, Encoding.UTF8);
			sw.WriteLine(DateTime.UtcNow.ToString("HH:mm:ss"));
			sw.WriteLine(e.Message);
			sw.WriteLine(e.Source);
			sw.WriteLine(e.StackTrace);
			sw.Close();
		}
	}
}
