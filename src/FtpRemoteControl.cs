using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
// gui specific
using System.Drawing;

namespace Ftp
{
	/// <summary>
	/// FtpRemoteControl contains operations for remote(ftp server) window's listview.
	/// </summary>
	public class FtpRemoteControl
	{
		public static ListView RemoteView = new ListView();
		public static FtpAccess FC = new FtpAccess();
		public static Form schdir = new Form();
		public static Form smkdir = new Form();
		public static TextBox t1 = new TextBox();
		public static Button cb1 = new Button();
		public static Button cb2 = new Button();
		public static TextBox t2 = new TextBox();
		public static Button mb1 = new Button();
		public static Button mb2 = new Button();
		public static Label cl1 = new Label();
		public static Label ml1 = new Label();

		public static Button rb1 = new Button();
		public static Button rb2 = new Button();
		public static TextBox rt1 = new TextBox();
		// utility
		private const string CRLF = "\r\n";
		/// <summary>
		/// holds directory or not
		/// </summary>
		public bool isDir = false;

		/// <summary>
		/// holds present working directory
		/// </summary>
		public string pwd = " /" ;

		/// <summary>
		/// Constructor
		/// </summary>
		public FtpRemoteControl()
		{
      
		}

		/// <summary>
		/// Creates a Remote,Listview which holds remote's file information such as folder,name of files, size and access.
		/// </summary>
		/// <returns>Returns ListView object</returns>
		public ListView addListView()
		{
			// Change Folder Dialog Box Property
			schdir.Size = new Size(275,120);
			schdir.Text = "Change Folder";
			schdir.HelpButton = true;
			schdir.MaximizeBox = false;
			schdir.MinimizeBox = false;
			schdir.FormBorderStyle = FormBorderStyle.FixedDialog;
			// New Folder Dialog Box Property
			smkdir.Size = new Size(275,120);
			smkdir.Text = "New Folder";
			smkdir.HelpButton = false;
			smkdir.MaximizeBox = false;
			smkdir.MinimizeBox = false;
			smkdir.FormBorderStyle = FormBorderStyle.FixedDialog;
			// New Folder Dialog Box
			ml1.Location = new Point(10,15);
			ml1.Text = "Name of Folder";
			t2.Location = new Point(10,35);
			t2.Width = 250;
			mb1.Location = new Point(60,65);
			mb1.Text = "OK";
			mb2.Location = new Point(140,65);
			mb2.Text = "Cancel";
			mb1.Click += new EventHandler(this.Mdir_OKClick);
			mb2.Click += new EventHandler(this.Mdir_CancelClick);
			// Change Folder Dialog Box
			cl1.Location = new Point(10,15);
			cl1.Text = "Name of Folder";
			t1.Location = new Point(10,25);
			t1.Width = 250;
			cl1.Width = 130;
			ml1.Width = 130;
			cb1.Location = new Point(60,65);
			cb1.Text = "OK";
			cb2.Location = new Point(140,65);
			cb2.Text = "Cancel";
			cb1.Click += new EventHandler(this.Cdir_OKClick);
			cb2.Click += new EventHandler(this.Cdir_CancelClick);
			// Remote Listview
			RemoteView.Columns.Add("Name" ,100,HorizontalAlignment.Left);
			RemoteView.Columns.Add("Size" ,-2,HorizontalAlignment.Right);
			RemoteView.Columns.Add("Modified" ,-2,HorizontalAlignment.Left);
			RemoteView.Columns.Add("Attrib" ,-2,HorizontalAlignment.Left);
			return RemoteView;
		}

		/// <summary>
		/// processing remote server response and allocates them.
		/// </summary>
		/// <param name="response">response from remote server before processing it.</param>
		/// <returns>file or directory</returns>
		public ServerFileData[] processLISTResponse(string response)
		{
			// The view is cleared and refilled on every LIST response, so rows never accumulate
			// across listings.
			Console.WriteLine("I am in list command");
	
			// add new entries
			Refresh();
      
			// keep only \r because Windows use \r\n so if we just delete \n,
			// we will get two lines and inverted.
			response = response.Replace(CRLF, "\r");

			// split response to an array
			string[] responseArray = response.Split('\r');
			// to store results
			ServerFileData[] serverFiles = new ServerFileData[responseArray.Length - 1];


			// First pass parses every line and counts the ones that parsed; the second pass packs
			// them into an exact-size array.
			int count = 0;

			// loop throuh the response array and fill our ServerFileData
			for(int i = 0; i < serverFiles.Length; i++)
			{
				// the return function may be null (when isDirectoryItem returns false) so we need to store its
				// value in a temporary variable and check it before add it...
				serverFiles[i] = processLISTResponseLine(responseArray[i],i);

				// just increase count so we can fill our temp array after.
				if(serverFiles[i] != null)
					count++;
			}

			// prepare final array
			ServerFileData[] sfFinal = new ServerFileData[count];
			count=0;

			// clean up list
			for(int i=0; i < serverFiles.Length; i++)
			{
				if(serverFiles[i] != null)
				{
					sfFinal[count] = serverFiles[i];
					count++;
				}
			}

			return sfFinal;
		}
    
		/// <summary>
		/// Extract file or directory information such as file size, date,access from response. 
		/// </summary>
		/// <param name="pResponseLine">one line of response</param>
		/// <param name="i">index of response line</param>
		/// <returns>ServerFileData for ftp transfer</returns>
		private ServerFileData processLISTResponseLine(string pResponseLine, int i)
		{
			ImageList RemoteListImage = new ImageList();	
			ServerFileData data = new ServerFileData();

			try
			{
				// create an array that will store each word
				string[] data_split = new string[8];
				// need it to do things in the loop
				int j=0;
				// then we store this for later use
				data.permission = pResponseLine;

				// Extract information such as date, permission.
				int spacePos = pResponseLine.IndexOf(' '); 

				// Peels off exactly eight space-separated words; if a line has fewer, IndexOf
				// returns -1, Substring throws and the catch drops the line.
				while(j < data_split.Length)
				{
					// store first word in the array
					data_split[j] = pResponseLine.Substring(0, spacePos);
					// remove from our response the data already in the array
					pResponseLine = pResponseLine.Substring(spacePos);
					//remove trailing spaces
					pResponseLine = pResponseLine.Trim();
					j++;

					spacePos = pResponseLine.IndexOf(' ');
        
				}

				// whatever was left in the given response is the file
				// name so store it.
				data.fileName = pResponseLine;

				// Fields follow the Unix "ls -l" layout: word 1 is the link count and is skipped,
				// words 5 to 7 form the date.
				data.permission = data_split[0];
				data.owner = data_split[2];
				data.group = data_split[3];
				data.size = data_split[4];
				data.date = data_split[5] + " " + data_split[6] + " " + data_split[7];

				// if the first char of the permissions sequence is a "d" then its a directory
				data.isDirectory = data.permission[0] == 'd';

				// isDir follows the line just parsed, so IsDirectory and IsFile describe its item.
				isDir = data.isDirectory;

			}
			catch
			{
				// Unparsable lines, such as a "total" header or the empty text after the last line
				// break, become null and are skipped by the caller.
				data = null;
			}

			// adding listview item.
			if(data != null)
				RemoteView.Items.Add(addItem(new ListViewItem(), data.fileName, i, data.size, data.date, data.permission));
			RemoteView.LargeImageList = RemoteListImage;

			return data;
		}

		/// <summary>
		/// if item is directory, it will be true 
		/// </summary>
		public bool IsDirectory 
		{
			get
			{
				return isDir;
			}
		}

		/// <summary>
		/// if item is file, it will be true
		/// </summary>
		public bool IsFile
		{
			get
			{
				return !isDir;
			}
		}

		/// <summary>
		/// RemoteView DoubleClick Event for PWD command
		/// </summary>
		public void RemoteView_DoubleClick(Object sender, EventArgs e)
		{
			Console.WriteLine("RemoteView_DoubleClick");

			string copyfile;

			foreach(ListViewItem item in RemoteView.SelectedItems)
			{
				copyfile = item.Text.Trim();
				
				// The path grows by one segment per double-click, including on "..", so it only
				// mirrors the server while moving downward.
				pwd = pwd + copyfile + "/";
		
				Console.WriteLine(FtpAccess.s.Connected);
				
				FC.SysCwd(copyfile);
				
			}
		}

		/// <summary>
		/// Change Folder button click
		/// </summary>
		public void RemoteView_Chdir_Click(Object sender, EventArgs e)
		{
			schdir.Controls.Add(cb1);
			schdir.Controls.Add(cb2);
			schdir.Controls.Add(t1);
			schdir.Activate();
			schdir.ShowDialog();
			Console.WriteLine("hi");
		}

		/// <summary>
		/// New Folder button click
		/// </summary>
		public void RemoteView_Mkdir_Click(Object sender, EventArgs e)
		{
			smkdir.Controls.Add(mb1);
			smkdir.Controls.Add(mb2);
			smkdir.Controls.Add(t2);
			smkdir.Controls.Add(ml1);
			smkdir.Activate();
			smkdir.ShowDialog();
			Console.WriteLine("hi");
		}

		/// <summary>
		/// Refresh button click
		/// </summary>
		public void RemoteView_Refresh_Click(Object sender, EventArgs e)
		{
			FC.SysList("");
			Console.WriteLine("hi");
		}

		/// <summary>
		/// Delete button click
		/// </summary>
		public void RemoteView_Delete_Click(Object sender, EventArgs e)
		{
			string copyfile;

			foreach(ListViewItem item in RemoteView.SelectedItems)
			{	
				copyfile = item.Text.Trim();

				// The ".." row has no sub-items and is no file or folder to delete.
				if(item.SubItems.Count < 4)
					continue;
				// Check Directory or not
				if(item.SubItems[3].Text.StartsWith("d"))
				{
					// Directory
					FC.SysRmd(copyfile);
				}
				else if(item.SubItems[3].Text.StartsWith("-"))
				{
					// File
					FC.SysRmf(copyfile);
				}
			}
			Console.WriteLine("RemoteView - DeleteClick");
		}
		
		/// <summary>
		/// ChangeDirectory OK "handler"
		/// </summary>
		private void Cdir_OKClick(Object sender, EventArgs e)
		{
			string copyfile = t1.Text.Trim();
			// Appends whatever was typed, so a multi-level or absolute entry leaves pwd out of
			// step with the server.
			pwd = pwd + t1.Text.Trim() + "/";
			FC.SysCwd(copyfile);
			schdir.Close();
			t1.Text = "";
		}

		/// <summary>
		/// ChangeDirectory Cancel "handler"
		/// </summary>
		private void Cdir_CancelClick(Object sender, EventArgs e)
		{
			schdir.Close();
		}

		/// <summary>
		/// MakeDirectory OK "handler"
		/// </summary>
		private void Mdir_OKClick(Object sender, EventArgs e)
		{
			string copyfile = t2.Text.Trim();
			FC.SysMkd(copyfile);
			smkdir.Close();
			t2.Text = "";
		}

		/// <summary>
		/// MakeDirectory Cancel "handler"
		/// </summary>
		private void Mdir_CancelClick(Object sender, EventArgs e)
		{
			smkdir.Close();
		}

		/// <summary>
		/// Builds a listview item with size, modified date and attributes.
		/// </summary>
		private ListViewItem addItem(ListViewItem arList, string substr, int i, string size, string modified, string attr)
		{
			// The passed item is replaced; the index i is used as the image index.
			arList = new ListViewItem(substr,i);     
			arList.SubItems.Add(size);   
			arList.SubItems.Add(modified);  
			arList.SubItems.Add(attr);   

			return arList;
		}

		/// <summary>
		/// Refresh button event
		/// </summary>
		public void Refresh()
		{
			// Clear also removes the columns, so they are added again right after; the ".." row is
			// always first.
			RemoteView.Clear();
			RemoteView.Items.Add("..",0);
			RemoteView.Columns.Add("Name" ,100,HorizontalAlignment.Left);
			RemoteView.Columns.Add("Size" ,-2,HorizontalAlignment.Right);
			RemoteView.Columns.Add("Modified" ,-2,HorizontalAlignment.Left);
			RemoteView.Columns.Add("Attrib" ,-2,HorizontalAlignment.Left);
		}
	}
}
