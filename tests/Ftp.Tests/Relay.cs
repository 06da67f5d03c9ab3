using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ftp.Tests
{
	/// <summary>
	/// Passes control connections made to address on to the test server, holding every piece of
	/// the server's replies back by delay milliseconds, as a distant server would. The client
	/// opens its data connections to address as well, with the port that the server gave.
	/// </summary>
	public sealed class Relay : IDisposable
	{
		public readonly int Port;
		private readonly TcpListener listener;

		public Relay(FtpServer server, string address, int delay)
		{
			listener = new TcpListener(IPAddress.Parse(address), 0);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Start(() =>
			{
				while(true)
				{
					Socket client = listener.AcceptSocket();
					Socket ftp = new TcpClient("127.0.0.1", server.Port).Client;
					Start(() => Pass(client, ftp, 0));
					Start(() => Pass(ftp, client, delay));
				}
			});
		}

		private static void Start(ThreadStart work)
		{
			new Thread(() =>
			{
				try
				{
					work();
				}
				catch(SocketException)
				{
				}
				catch(ObjectDisposedException)
				{
				}
			}) { IsBackground = true }.Start();
		}

		private static void Pass(Socket from, Socket to, int delay)
		{
			byte[] buf = new byte[4096];
			for(int n; (n = from.Receive(buf)) > 0; )
			{
				Thread.Sleep(delay);
				to.Send(buf, n, SocketFlags.None);
			}
			to.Close();
		}

		public void Dispose()
		{
			listener.Stop();
		}
	}
}
