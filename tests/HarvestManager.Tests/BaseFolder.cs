/*
 * Gives each test a fresh base folder under the temp path, plus helpers that build repository
 * folders with their Identify.xml and read the request files queued in the tray. Dispose deletes
 * the whole tree.
 */
using System;
using System.IO;

namespace HarvestManager.Tests
{
	/// <summary>
	/// A base folder of its own for each test, deleted afterwards.
	/// </summary>
	public class BaseFolder : IDisposable
	{
		/// <summary>
		/// The GUID in 32 hex digits ("N") keeps the folders of separate tests apart; the folder
		/// itself is not created here.
		/// </summary>
		public string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "HarvestManager." + Guid.NewGuid().ToString("N"));

		public string Repository(string name)
		{
			return System.IO.Path.Combine(Path, "Institutional repositories", name);
		}

		/// <summary>
		/// The requests waiting in the tray.
		/// </summary>
		public string[] Tray(string pattern)
		{
			// Directory.GetFiles throws when the Tray folder does not exist, so call this only
			// after a harvest has been prepared.
			return Directory.GetFiles(System.IO.Path.Combine(Path, "Tray"), pattern);
		}

		public static Verbs.requestRow Request(string trayFile)
		{
			Verbs verbs = new Verbs();
			verbs.ReadXml(trayFile);
			// A tray file holds one request, so only the first row is read.
			return verbs.request[0];
		}

		public string AddRepository(string name, string identifyXml)
		{
			string folder = Repository(name);
			Directory.CreateDirectory(folder);
			// A null identifyXml leaves the folder without Identify.xml.
			if (identifyXml != null) File.WriteAllText(System.IO.Path.Combine(folder, "Identify.xml"), identifyXml);
			return folder;
		}

		/// <summary>
		/// request and baseURL go into the XML unescaped, so they must not contain characters such
		/// as &amp; or &lt;.
		/// </summary>
		public static string Identify(string baseURL, string request, string earliestDatestamp, string granularity)
		{
			return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<OAI-PMH xmlns=\"http://www.openarchives.org/OAI/2.0/\">" +
				"<request verb=\"Identify\">" + request + "</request><Identify><repositoryName>Test</repositoryName>" +
				"<baseURL>" + baseURL + "</baseURL><protocolVersion>2.0</protocolVersion>" +
				"<earliestDatestamp>" + earliestDatestamp + "</earliestDatestamp><deletedRecord>persistent</deletedRecord>" +
				"<granularity>" + granularity + "</granularity></Identify></OAI-PMH>";
		}

		public void Dispose()
		{
			if (Directory.Exists(Path)) Directory.Delete(Path, true);
		}
	}
}
