/*
 * Drives the remote list and the transfer commands against the shared pyftpdlib server. The
 * constructor logs in and shows a fresh local folder. Each test then writes files straight into
 * the server's root, refreshes or clicks on the window thread, and checks the server's disk, both
 * lists and the log. Files written to the server's disk appear in the remote list only after a
 * refresh, and Dispose logs off before deleting the local folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Ftp.Tests
{
	[Collection("ftp")]
	public class RemoteTests : IDisposable
	{
		// A CR LF and a zero byte, which an ASCII-mode transfer or a text read would change.
		private static readonly byte[] Content = { 0x41, 0x0D, 0x0A, 0x00, 0xFF, 0x0A, 0x42 };
		private readonly FtpServer server;
		/// <summary>
		/// Each test instance gets its own local folder, which receives downloads and supplies
		/// uploads.
		/// </summary>
		private readonly string local = MainWindow.NewFolder();

		public RemoteTests(FtpServer server)
		{
			this.server = server;
			// Logging in comes first, so the remote list already shows the server root when a test
			// starts.
			MainWindow.Connect("127.0.0.1", server.Port);
			MainWindow.OpenLocal(local);
		}

		public void Dispose()
		{
			// Logging off here lets the next test's constructor log in again from a closed
			// session.
			MainWindow.Run(() => FtpClient.Disconnect_Click(null, null));
			Directory.Delete(local, true);
		}

		private string OnServer(string name)
		{
			// A name such as "docs/deeper" passes through whole, so one call reaches a nested
			// path.
			return Path.Combine(server.Root, name);
		}

		[Fact]
		public void DoubleClickAndChangeFolderOpenRemoteFolders()
		{
			Directory.CreateDirectory(OnServer("docs/deeper"));
			File.WriteAllText(OnServer("docs/in-docs.txt"), "x");
			File.WriteAllText(OnServer("docs/deeper/in-deeper.txt"), "x");
			// The refresh picks up what was just written straight to the server's disk.
			MainWindow.Run(() => FtpClient.RC.RemoteView_Refresh_Click(null, null));

			MainWindow.Select(FtpRemoteControl.RemoteView, "docs");
			MainWindow.Run(() => FtpClient.RC.RemoteView_DoubleClick(null, null));
			Assert.Equal(new[] { "..", "deeper", "in-docs.txt" }, MainWindow.Names(FtpRemoteControl.RemoteView));

			MainWindow.Run(() =>
			{
				// Changing folder by a typed name works relative to the remote folder now shown,
				// here docs.
				FtpRemoteControl.t1.Text = "deeper";
				FtpRemoteControl.cb1.PerformClick();
			});
			Assert.Equal(new[] { "..", "in-deeper.txt" }, MainWindow.Names(FtpRemoteControl.RemoteView));
		}

		[Fact]
		public void MakeFolderCreatesItOnTheServer()
		{
			MainWindow.Run(() =>
			{
				FtpRemoteControl.t2.Text = "created";
				FtpRemoteControl.mb1.PerformClick();
			});

			Assert.True(Directory.Exists(OnServer("created")));
			// The fourth column holds the listing's permission text, which begins with d for a
			// folder.
			Assert.StartsWith("d", MainWindow.Item(FtpRemoteControl.RemoteView, "created").SubItems[3].Text);
		}

		[Fact]
		public void DeleteRemovesRemoteFilesAndEmptyFolders()
		{
			File.WriteAllText(OnServer("old.txt"), "x");
			Directory.CreateDirectory(OnServer("old-dir"));
			MainWindow.Run(() => FtpClient.RC.RemoteView_Refresh_Click(null, null));

			MainWindow.Select(FtpRemoteControl.RemoteView, "old.txt", "old-dir");
			MainWindow.Run(() => FtpClient.deleteR.PerformClick());

			Assert.False(File.Exists(OnServer("old.txt")));
			Assert.False(Directory.Exists(OnServer("old-dir")));
			// The rows are gone too, so the remote list was read again after the deletes.
			Assert.Null(MainWindow.Item(FtpRemoteControl.RemoteView, "old.txt"));
			Assert.Null(MainWindow.Item(FtpRemoteControl.RemoteView, "old-dir"));

			// The ".." row is neither file nor folder, and deleting it does nothing.
			MainWindow.Select(FtpRemoteControl.RemoteView, "..");
			// With no assertion, this passes when the handler returns within Run's wait and throws
			// nothing, since EndInvoke rethrows what the action threw.
			MainWindow.Run(() => FtpClient.RC.RemoteView_Delete_Click(null, null));
		}

		[Fact]
		public void UploadStoresFilesByteForByte()
		{
			// The two files go up through two different controls, one of them with a name that has
			// no extension.
			File.WriteAllBytes(Path.Combine(local, "Makefile"), Content);
			File.WriteAllBytes(Path.Combine(local, "up.bin"), Content);
			MainWindow.OpenLocal(local);

			MainWindow.Select(FtpLocalControl.LocalView, "Makefile");
			MainWindow.Run(() => FtpClient.btnUpload.PerformClick());
			MainWindow.Select(FtpLocalControl.LocalView, "up.bin");
			// Another program reading the file does not stop its upload.
			using(File.OpenRead(Path.Combine(local, "up.bin")))
				MainWindow.Run(() => FtpClient.FC.transferL.PerformClick());

			// Equal bytes mean the CR LF, zero and 0xFF bytes crossed unchanged.
			Assert.Equal(Content, File.ReadAllBytes(OnServer("Makefile")));
			Assert.Equal(Content, File.ReadAllBytes(OnServer("up.bin")));
			Assert.NotNull(MainWindow.Item(FtpRemoteControl.RemoteView, "up.bin"));
		}

		[Fact]
		public void DownloadWritesFilesByteForByte()
		{
			// Both files come down through two different controls and must arrive in the local
			// folder unchanged.
			File.WriteAllBytes(OnServer("down.bin"), Content);
			File.WriteAllBytes(OnServer("down2.bin"), Content);
			MainWindow.Run(() => FtpClient.RC.RemoteView_Refresh_Click(null, null));

			MainWindow.Select(FtpRemoteControl.RemoteView, "down.bin");
			MainWindow.Run(() => FtpClient.btnDownload.PerformClick());
			MainWindow.Select(FtpRemoteControl.RemoteView, "down2.bin");
			MainWindow.Run(() => FtpClient.transferR.PerformClick());

			Assert.Equal(Content, File.ReadAllBytes(Path.Combine(local, "down.bin")));
			Assert.Equal(Content, File.ReadAllBytes(Path.Combine(local, "down2.bin")));
			// The row shows that the local list was read again after the download.
			Assert.NotNull(MainWindow.Item(FtpLocalControl.LocalView, "down2.bin"));
		}

		[Fact]
		public void DisconnectLogsOffAndClearsTheSession()
		{
			// The menu's disconnect must send QUIT, close the socket, leave only ".." in the
			// remote list and empty the connection boxes.
			MainWindow.Run(() => FtpClient.FC.ftpdiscon.PerformClick());

			Assert.Contains("QUIT\r\n", MainWindow.Log);
			Assert.Contains("Logged Off: 127.0.0.1", MainWindow.Log);
			Assert.False(FtpAccess.s.Connected);
			Assert.Equal(new[] { ".." }, MainWindow.Names(FtpRemoteControl.RemoteView));
			// Joined, the four texts are empty only if every box is empty.
			Assert.Equal("", FtpClient.serverText.Text + FtpClient.portText.Text + FtpClient.userText.Text + FtpClient.passText.Text);

			// The toolbar's Disconnect, with no connection left.
			MainWindow.Run(() => typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(FtpClient.toolBar, new object[] { new ToolBarButtonClickEventArgs(FtpClient.disconnectTool) }));
			// The toolbar raises its ButtonClick through the protected OnButtonClick, so invoking
			// it by reflection acts as a click on Disconnect; with no session left, the log must
			// end with a note instead.
			Assert.EndsWith("* Not connected\r\n", MainWindow.Log);
		}

		[Fact]
		public void TransfersRefuseFoldersAndParentName()
		{
			Directory.CreateDirectory(OnServer("remote-dir"));
			Directory.CreateDirectory(OnServer("stored-dir"));
			Directory.CreateDirectory(Path.Combine(local, "local.d"));
			// A local file named like a server folder makes its upload meet that folder.
			File.WriteAllBytes(Path.Combine(local, "stored-dir"), Content);
			MainWindow.OpenLocal(local);
			MainWindow.Run(() => FtpClient.RC.RemoteView_Refresh_Click(null, null));

			MainWindow.Select(FtpRemoteControl.RemoteView, "remote-dir");
			MainWindow.Run(() => FtpClient.btnDownload.PerformClick());
			// Each refusal is checked by the log's last line and by nothing new appearing on disk.
			Assert.EndsWith("* directory downloading is not supported\r\n", MainWindow.Log);
			Assert.False(File.Exists(Path.Combine(local, "remote-dir")));

			MainWindow.Select(FtpRemoteControl.RemoteView, "..");
			MainWindow.Run(() => FtpClient.btnDownload.PerformClick());
			Assert.EndsWith("* invalid file name: ..\r\n", MainWindow.Log);

			MainWindow.Select(FtpLocalControl.LocalView, "local.d");
			MainWindow.Run(() => FtpClient.btnUpload.PerformClick());
			Assert.EndsWith("* directory uploading is not supported\r\n", MainWindow.Log);
			Assert.False(Directory.Exists(OnServer("local.d")));

			// The server refuses to store a file over its folder.
			MainWindow.Select(FtpLocalControl.LocalView, "stored-dir");
			MainWindow.Run(() => FtpClient.btnUpload.PerformClick());
			// The folder is still there after the upload attempt.
			Assert.True(Directory.Exists(OnServer("stored-dir")));

			// The session still answers after the refused transfers.
			File.WriteAllBytes(OnServer("after.bin"), Content);
			// A download after all the refusals shows that the control connection is still in
			// step.
			MainWindow.Run(() => FtpClient.RC.RemoteView_Refresh_Click(null, null));
			MainWindow.Select(FtpRemoteControl.RemoteView, "after.bin");
			MainWindow.Run(() => FtpClient.btnDownload.PerformClick());
			Assert.Equal(Content, File.ReadAllBytes(Path.Combine(local, "after.bin")));
		}
	}
}
