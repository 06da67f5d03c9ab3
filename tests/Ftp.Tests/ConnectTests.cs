using System.IO;
using Xunit;

namespace Ftp.Tests
{
	[Collection("ftp")]
	public class ConnectTests
	{
		private readonly FtpServer server;

		public ConnectTests(FtpServer server)
		{
			this.server = server;
		}

		[Fact]
		public void LoginListsTheServerRootEveryTime()
		{
			File.WriteAllText(Path.Combine(server.Root, "welcome.txt"), "hello");
			Directory.CreateDirectory(Path.Combine(server.Root, "pub"));

			// pyftpdlib answers LIST with 125 or 150 depending on timing; both must list.
			for(int i = 0; i < 5; i++)
			{
				MainWindow.Connect("127.0.0.1", server.Port);

				Assert.True(FtpAccess.s.Connected);
				Assert.Contains("230 Login successful.", MainWindow.Log);
				var file = MainWindow.Item(FtpRemoteControl.RemoteView, "welcome.txt");
				var folder = MainWindow.Item(FtpRemoteControl.RemoteView, "pub");
				Assert.NotNull(file);
				Assert.NotNull(folder);
				Assert.Equal("5", file.SubItems[1].Text);
				Assert.StartsWith("-rw", file.SubItems[3].Text);
				Assert.StartsWith("drwx", folder.SubItems[3].Text);
				MainWindow.Run(() => FtpAccess.s.Close());
			}
		}

		[Fact]
		public void WrongPasswordFailsAndClosesTheConnection()
		{
			MainWindow.Connect("127.0.0.1", server.Port, "wrong");

			Assert.EndsWith("Connection failed\r\n", MainWindow.Log);
			Assert.False(FtpAccess.s.Connected);
		}

		[Fact]
		public void SlowRepliesAndLongListingsKeepTheSessionInStep()
		{
			// With owner and group names of up to eight letters, each listing line of these files is
			// 64 bytes long, so every 1024 bytes of the listing end at a line break.
			Directory.CreateDirectory(Path.Combine(server.Root, "many"));
			for(int i = 0; i < 100; i++)
				File.WriteAllText(Path.Combine(server.Root, "many", i.ToString("D3") + ".txt"), "x");

			// Each piece of every reply comes 100 ms late, as from a distant server.
			using(Relay relay = new Relay(server, "127.0.0.1", 100))
			{
				MainWindow.Connect("127.0.0.1", relay.Port);
				Assert.NotNull(MainWindow.Item(FtpRemoteControl.RemoteView, "many"));

				MainWindow.Select(FtpRemoteControl.RemoteView, "many");
				MainWindow.Run(() => FtpClient.RC.RemoteView_DoubleClick(null, null));
				Assert.Equal(101, FtpRemoteControl.RemoteView.Items.Count);
				MainWindow.Run(() => FtpClient.Disconnect_Click(null, null));
				Assert.Contains("Logged Off: 127.0.0.1", MainWindow.Log);
			}
		}

		[Fact]
		public void RefusedDataConnectionsLeaveTheSessionWorking()
		{
			// The server listens for data on 127.0.0.1 only, so data connections to 127.0.0.2 fail.
			using(Relay relay = new Relay(server, "127.0.0.2", 0))
			{
				MainWindow.Connect("127.0.0.2", relay.Port);
				Assert.Contains("Connection failed (Connection timed out)", MainWindow.Log);

				MainWindow.Run(() =>
				{
					FtpRemoteControl.t2.Text = "made-without-data";
					FtpRemoteControl.mb1.PerformClick();
				});
				Assert.True(Directory.Exists(Path.Combine(server.Root, "made-without-data")));
				MainWindow.Run(() => FtpClient.Disconnect_Click(null, null));
				Assert.Contains("Logged Off: 127.0.0.2", MainWindow.Log);
			}
		}
	}
}
