using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ftp.Tests
{
	/// <summary>
	/// Debian's pyftpdlib on 127.0.0.1, on a free port, with a fresh root folder, a user and a
	/// password; started once for all tests and stopped afterwards.
	/// </summary>
	public sealed class FtpServer : IDisposable
	{
		public const string User = "tester";
		public const string Password = "secret";
		public readonly string Root = Path.Combine(Path.GetTempPath(), "ftp-root-" + Guid.NewGuid().ToString("N"));
		public readonly int Port;
		private readonly Process server;

		public FtpServer()
		{
			Directory.CreateDirectory(Root);
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			// /usr/bin/python3 is Debian's, which has pyftpdlib; the one first on PATH may not.
			server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
				"-m pyftpdlib -i 127.0.0.1 -p " + Port + " -d " + Root + " -u " + User + " -P " + Password + " -w")
				{ UseShellExecute = false });
			for(int tries = 0; ; tries++)
			{
				try
				{
					new TcpClient("127.0.0.1", Port).Close();
					return;
				}
				catch(SocketException) when (tries < 100)
				{
					Thread.Sleep(100);
				}
			}
		}

		public void Dispose()
		{
			server.Kill();
			server.WaitForExit();
			Directory.Delete(Root, true);
		}
	}

	[CollectionDefinition("ftp")]
	public class FtpCollection : ICollectionFixture<FtpServer>
	{
	}
}
