using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using OaiRepository;

namespace HarvestManager.Tests
{
	/// <summary>
	/// The stand-in repository, served in the test's process on a free port of 127.0.0.1.
	/// </summary>
	public class StandIn : IDisposable
	{
		public string URL;
		private Repository repository = new Repository(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "repository.xml"));

		public StandIn()
		{
			int port = FreePort();
			repository.Start(port);
			URL = "http://127.0.0.1:" + port + "/oai";
		}

		public static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// Adds the stand-in to the base folder as the program's user does: its Identify answer
		/// saved as Identify.xml, with the harvest settings given.
		/// </summary>
		public string AddTo(BaseFolder folder, ListSets settings)
		{
			string repository = folder.AddRepository("Stand-in", new WebClient().DownloadString(URL + "?verb=Identify"));
			settings.WriteXml(Path.Combine(repository, "ListSets.xml"));
			return repository;
		}

		public static ListSets Settings(int setOption, int dateStampOption, int metadataFormatOption)
		{
			ListSets settings = new ListSets();
			settings.HarvestOptions.AddHarvestOptionsRow(setOption, dateStampOption, metadataFormatOption, null);
			return settings;
		}

		public void Dispose()
		{
			repository.Stop();
		}
	}
}
