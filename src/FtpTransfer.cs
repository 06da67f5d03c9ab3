using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
// gui specific
using System.Drawing;

namespace Ftp
{
	/// <summary>
	/// FtpTransfer contains operations for transformation between local and remote(ftp server) window.
	/// </summary>
	public class FtpTransfer
	{
		/// <summary>
		/// Main class for FtpClient
		/// </summary>
		public FtpClient main = new FtpClient();
		/// <summary>
		/// For FTP command access 
		/// </summary>
		public FtpAccess FC = new FtpAccess();
		/// <summary>
		/// Holds local listview.
		/// </summary>
		public FtpLocalControl LC = new FtpLocalControl();
		/// <summary>
		/// Holds remote ListView.
		/// </summary>
		public FtpRemoteControl RC = new FtpRemoteControl();
		/// <summary>
		/// ftp transfer data struct
		/// </summary>
		public ServerFileData data = new ServerFileData();
		/// <summary>
		/// C'tor
		/// </summary>
		public FtpTransfer()
		{

		}
		/// <summary>
		/// local->remote
		/// </summary>
		public void RemoteUpload(Object sender, EventArgs e)
		{
			string file;
			string sFile;
			
			// Each selected item is handled on its own; a failure in one is logged and the rest
			// still upload.
			foreach(ListViewItem  item in FtpLocalControl.LocalView.SelectedItems)
			{
				// Store the Directory and File Name
				file = FtpLocalControl.current_path.Trim(' ') + item.Text.Trim(' ');
				sFile = item.Text.Trim(' ');

				DirectoryInfo dir = new DirectoryInfo(file);
				try
				{
					// A folder is refused here; any file is stored, with or without an extension.
					if(dir.Exists)
					{
						// Directory
						main.pro_win("* directory uploading is not supported",Color.Red);
					}
					else
					{
						FC.SysStor(file,sFile);
					}
				}
				catch(Exception err){main.pro_win("* " + err.Message,Color.Red);}
			}
		}

		/// <summary>
		/// remote->local
		/// </summary>
		public void RemoteDownload(Object sender, EventArgs e)
		{
			string dest, file;

			foreach(ListViewItem item in FtpRemoteControl.RemoteView.SelectedItems)
			{
				// copy destination
				dest = FtpLocalControl.current_path + item.Text.Trim();
				// copy file
				file = item.Text.Trim();
				Console.WriteLine("sFile: " + file);

				// Rejects empty names, "." and "..", and anything holding path separators or other
				// invalid file name characters, so a remote name cannot place the download outside
				// the current local folder.
				if(!IsPlainFileName(file))
				{
					main.pro_win("* invalid file name: " + file,Color.Red);
					continue;
				}

				try
				{
					// Any exception from the retrieve is reported as a folder download, whatever
					// its real cause.
					FC.SysRetr(dest, file);
				}
				catch(Exception)
				{
					main.pro_win("* directory downloading is not supported",Color.Red);
				}
			}
			// current_dir trims the space and gives the current path; the local pane is rebuilt so
			// the new file shows.
			LC.GetListView(" ");
		}

		/// <summary>
		/// true if name is a single file name without any folder part
		/// </summary>
		private static bool IsPlainFileName(string name)
		{
			// Example: "a.txt" passes; "..", "" and "x/y" fail.
			return name.Length > 0
				&& name != "."
				&& name != ".."
				&& name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}
	}
}
