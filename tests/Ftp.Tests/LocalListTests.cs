/*
 * Drives the program's local file list through the shared main window: each test points the list
 * at its own temporary folder with MainWindow.OpenLocal, runs handlers on the window thread with
 * MainWindow.Run, then compares the list's rows, the disk and the log. Parallel runs are off for
 * the assembly, so these tests take the window one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Ftp.Tests
{
	[Collection("ftp")]
	public class LocalListTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets a folder of its own, which
		/// Dispose removes with everything in it.
		/// </summary>
		private readonly string folder = MainWindow.NewFolder();

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		[Fact]
		public void DriveBoxListsTheSelectedDrive()
		{
			string drive = (string)FtpClient.cbDrives.Items[0];

			MainWindow.Run(() =>
			{
				// Going through -1 makes 0 a real change even if it was already selected, so the
				// drive box's selection handling runs.
				FtpClient.cbDrives.SelectedIndex = -1;
				FtpClient.cbDrives.SelectedIndex = 0;
			});

			// Expected names are the drive's entries plus "..", sorted with the same default
			// comparer Names uses.
			var expected = Directory.GetFileSystemEntries(drive).Select(Path.GetFileName).Concat(new[] { ".." }).OrderBy(name => name);
			Assert.Equal(expected, MainWindow.Names(FtpLocalControl.LocalView));
			// This needs a tmp folder on the first drive, and checks that folders show "Dir" in
			// the third column.
			Assert.Equal("Dir", MainWindow.Item(FtpLocalControl.LocalView, "tmp").SubItems[2].Text);
		}

		[Fact]
		public void DoubleClickOpensFoldersAndTheParent()
		{
			// A folder name with a dot, a file with an extension and a file without one check the
			// type column: "Dir" for any folder, the extension for a file, and empty text when
			// there is none.
			string inner = Directory.CreateDirectory(Path.Combine(folder, "inner")).FullName;
			Directory.CreateDirectory(Path.Combine(inner, "apt.conf.d"));
			File.WriteAllText(Path.Combine(inner, "notes.txt"), "12345");
			File.WriteAllText(Path.Combine(inner, "ab"), "1");
			MainWindow.OpenLocal(folder);

			MainWindow.Select(FtpLocalControl.LocalView, "inner");
			MainWindow.Run(() => FtpClient.LC.LocalView_DoubleClick(null, null));

			Assert.Equal(new[] { "..", "ab", "apt.conf.d", "notes.txt" }, MainWindow.Names(FtpLocalControl.LocalView));
			var notes = MainWindow.Item(FtpLocalControl.LocalView, "notes.txt");
			// The second column is the size in bytes, five for "12345".
			Assert.Equal("5", notes.SubItems[1].Text);
			Assert.Equal("txt", notes.SubItems[2].Text);
			Assert.Equal("", MainWindow.Item(FtpLocalControl.LocalView, "ab").SubItems[2].Text);
			Assert.Equal("Dir", MainWindow.Item(FtpLocalControl.LocalView, "apt.conf.d").SubItems[2].Text);

			// A file is not opened as a folder.
			MainWindow.Select(FtpLocalControl.LocalView, "notes.txt");
			MainWindow.Run(() => FtpClient.LC.LocalView_DoubleClick(null, null));
			Assert.Equal(new[] { "..", "ab", "apt.conf.d", "notes.txt" }, MainWindow.Names(FtpLocalControl.LocalView));

			MainWindow.Select(FtpLocalControl.LocalView, "..");
			MainWindow.Run(() => FtpClient.LC.LocalView_DoubleClick(null, null));

			Assert.Equal(new[] { "..", "inner" }, MainWindow.Names(FtpLocalControl.LocalView));

			// getParentView goes up one folder at a time, and stays at the root.
			MainWindow.Run(() => FtpClient.LC.getParentView());
			// current_path keeps a trailing slash; for a folder /a/b the expected path is /a/.
			Assert.Equal(Path.GetDirectoryName(folder) + "/", FtpLocalControl.current_path);
			Assert.Contains(Path.GetFileName(folder), MainWindow.Names(FtpLocalControl.LocalView));
			MainWindow.Run(() =>
			{
				// From a folder fewer than ten levels deep, ten calls reach "/", and the extra
				// ones show that the path then stops changing.
				for(int i = 0; i < 10; i++)
					FtpClient.LC.getParentView();
			});
			Assert.Equal("/", FtpLocalControl.current_path);
			Assert.Contains("tmp", MainWindow.Names(FtpLocalControl.LocalView));
		}

		[Fact]
		public void MakeFolderCreatesAndListsIt()
		{
			MainWindow.OpenLocal(folder);

			MainWindow.Run(() =>
			{
				// The click acts on the text set just before it, and a folder of that name must
				// appear on disk and as "Dir" in the list.
				FtpLocalControl.t1.Text = "made";
				FtpLocalControl.mb1.PerformClick();
			});

			Assert.True(Directory.Exists(Path.Combine(folder, "made")));
			Assert.Equal("Dir", MainWindow.Item(FtpLocalControl.LocalView, "made").SubItems[2].Text);
		}

		[Fact]
		public void DeleteRemovesFilesAndEmptyFolders()
		{
			File.WriteAllText(Path.Combine(folder, "gone.txt"), "x");
			Directory.CreateDirectory(Path.Combine(folder, "empty.d"));
			File.WriteAllText(Path.Combine(folder, "kept.txt"), "x");
			MainWindow.OpenLocal(folder);

			// ".." is selected along with the two entries to delete; the checks below show it is
			// passed over while the others go.
			MainWindow.Select(FtpLocalControl.LocalView, "..", "gone.txt", "empty.d");
			MainWindow.Run(() => FtpClient.deleteL.PerformClick());

			Assert.Equal(new[] { "kept.txt" }, Directory.GetFileSystemEntries(folder).Select(Path.GetFileName));
			Assert.Equal(new[] { "..", "kept.txt" }, MainWindow.Names(FtpLocalControl.LocalView));
		}

		[Fact]
		public void RefreshButtonRelistsWithoutAServer()
		{
			MainWindow.OpenLocal(folder);
			// With the session closed first, the refresh must still relist the local folder.
			MainWindow.Run(() => FtpClient.Disconnect_Click(null, null));
			// The file is written after the last listing, so only a new listing can show it.
			File.WriteAllText(Path.Combine(folder, "late.txt"), "x");

			MainWindow.Run(() => FtpClient.btnRefresh.PerformClick());

			Assert.NotNull(MainWindow.Item(FtpLocalControl.LocalView, "late.txt"));
		}

		[Fact]
		public void MakeFolderAndDeleteReportWhatTheyCannotDo()
		{
			Directory.CreateDirectory(Path.Combine(folder, "full"));
			File.WriteAllText(Path.Combine(folder, "full", "inside.txt"), "x");
			MainWindow.OpenLocal(folder);

			// Making a folder that exists and deleting one that has content each leave a line in
			// the log and change nothing on disk.
			MainWindow.Run(() =>
			{
				FtpLocalControl.t1.Text = "full";
				FtpLocalControl.mb1.PerformClick();
			});
			Assert.Contains("* Error: Directory Allready Exists  full", MainWindow.Log);

			MainWindow.Select(FtpLocalControl.LocalView, "full");
			MainWindow.Run(() => FtpClient.deleteL.PerformClick());
			Assert.Contains("* Directory cannot be deleted : Directory Not empty", MainWindow.Log);
			// The file inside survives, so the folder was not removed recursively.
			Assert.True(File.Exists(Path.Combine(folder, "full", "inside.txt")));
		}
	}
}
