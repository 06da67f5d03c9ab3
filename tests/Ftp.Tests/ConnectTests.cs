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
				MainWindow.Connect(server);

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
			MainWindow.Connect(server, "wrong");

			Assert.EndsWith("Connection failed\r\n", MainWindow.Log);
			Assert.False(FtpAccess.s.Connected);
		}
	}
}
