using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
// gui specific
using System.Drawing;

namespace Ftp
{
	/// <summary>
	/// FtpLocalControl contains operations for local window's listview.
	/// </summary>
	public class FtpLocalControl
	{
		/// <summary>
		/// local folder or file?
		/// </summary>
		public bool isDir = true;

		public static FtpClient main = new FtpClient();
		public static ListView LocalView = new ListView();
		public static Form fmkdir = new Form();
		public static TextBox t1 = new TextBox();
		public static Button mb1 = new Button();
		public static Button mb2 = new Button();
		public static Label ml1 = new Label();

		/// <summary>
		/// Drive? or path?
		/// </summary>
		public static string current_path = "";

		/// <summary>
		/// Constructor
		/// </summary>
		public FtpLocalControl()
		{
		}

		public ListView addListView()
		{
			// Initial directory: the drive that MakeLocalDriveList selected.
			current_path = FtpClient.cbDrives.SelectedItem.ToString();

			ImageList LocalListImage = new ImageList();

			// Get Directory's and file's Name
			string[] LocalDir = Directory.GetDirectories(current_path);
			string[] LocalFile = Directory.GetFiles(current_path);

			// Abstract Full Path
			string current = current_dir("");
      
			fmkdir.Size = new Size(275,120);
			fmkdir.Text = "New Folder";
			fmkdir.HelpButton = false;
			fmkdir.MaximizeBox = false;
			fmkdir.MinimizeBox = false;
			fmkdir.FormBorderStyle = FormBorderStyle.FixedDialog;
			ml1.Location = new Point(10,10);
			ml1.Text = "Name of Folder";
			t1.Location = new Point(10,35);
			t1.Width = 250;
			mb1.Location = new Point(60,65);
			mb1.Text = "OK";
			mb2.Location = new Point(140,65);
			mb2.Text = "Cancel";
			mb1.Click += new EventHandler(this.Mdir_OKClick);
			mb2.Click += new EventHandler(this.Mdir_CancelClick);

			// Refresh Listview
			Refresh();

			// Adding directory name in listview
			foreach(string i in LocalDir)
			{
				// Strips the parent folder from the full path; current equals current_path here,
				// and a drive already ends in a separator, so no extra character is removed.
				LocalView.Items.Add(daddItem(new ListViewItem(), i.Remove(0, current.Length)));
			}

			// Adding file name in listview
			foreach(string i in LocalFile)
			{
				LocalView.Items.Add(faddItem(new ListViewItem(), i.Remove(0, current.Length)));
			}

			LocalView.LargeImageList = LocalListImage;

			return LocalView;
		}

		/// <summary>
		/// Using LocalView
		/// </summary>
		/// <param name="path"></param>
		public void GetListView(string path)
		{
			ImageList LocalListImage = new ImageList();

			// Get Directory's and file's Name
			string[] LocalDir = Directory.GetDirectories(current_dir(path));
			string[] LocalFile = Directory.GetFiles(current_dir(path));

			// get current path
			string current = current_dir(path);
			// Stores the folder with one trailing "/" so item names can be appended directly; at the
			// root the drive "/" stays as it is.
			current_path = current.TrimEnd('/') + "/";
		
			Refresh();

			foreach(string i in LocalDir)
			{
				LocalView.Items.Add(daddItem(new ListViewItem(), Path.GetFileName(i)));
				LocalView.View = View.Details;
			}

			foreach(string i in LocalFile)
			{
				LocalView.Items.Add(faddItem(new ListViewItem(), Path.GetFileName(i)));
			}

			LocalView.LargeImageList = LocalListImage;
		}

		/// <summary>
		/// If user wants to going to parents's directory, it turns them to parent's directory.
		/// </summary>
		public void getParentView()
		{
			ImageList LocalListImage = new ImageList();

			// The parent becomes the current folder, with one trailing "/" as GetListView keeps it.
			current_path = get_parent(current_path).TrimEnd('/') + "/";
			string[] LocalFile = Directory.GetFiles(current_path);
			string[] LocalDir = Directory.GetDirectories(current_path);

			Refresh();

			// Adding Directory name in Listview
			foreach(string i in LocalDir)
			{
				LocalView.Items.Add(daddItem(new ListViewItem(), Path.GetFileName(i)));
			}
			// Adding File name in Listview
			foreach(string i in LocalFile)
			{
				LocalView.Items.Add(faddItem(new ListViewItem(), Path.GetFileName(i)));
			}

			LocalView.LargeImageList = LocalListImage;
		}

		/// <summary>
		/// LocalView DoubleClick event method
		/// </summary>
		public void LocalView_DoubleClick(Object sender, EventArgs e)
		{
			// Each selected item is appended to the current path in turn, so selecting several
			// nests them.
			foreach(ListViewItem item in LocalView.SelectedItems)
			{
				Console.WriteLine(item.Text.Trim());
				// Only folders, ".." among them, are opened; a file is left as it is.
				if(Directory.Exists(current_dir(item.Text.Trim())))
					GetListView(item.Text.Trim());
			}
		}
		
		/// <summary>
		/// LocalView MakeDirectory buttonclick event
		/// </summary>
		public void LocalView_Mkdir_Click(Object sender, EventArgs e)
		{
			fmkdir.Controls.Add(mb1);
			fmkdir.Controls.Add(mb2);
			fmkdir.Controls.Add(ml1);
			fmkdir.Controls.Add(t1);
			// Focus goes to the name box first, then to OK.
			t1.TabIndex = 1;
			mb1.TabIndex = 2;
			fmkdir.Activate();
			fmkdir.ShowDialog();
			Console.WriteLine("hi");
		}

		/// <summary>
		/// OK button click
		/// </summary>
		private void Mdir_OKClick(Object sender, EventArgs e)
		{
			// directory already exist
			if (Directory.Exists(current_path + t1.Text.Trim()))
			{
				// Previously, fail to create directory
				main.pro_win("* Error: Directory Allready Exists  " + t1.Text.Trim());
				fmkdir.Close();
			}
			else
			{
				// create a new directory.
				Directory.CreateDirectory(current_path + t1.Text.Trim());
				// Notice complete to create a directory
				main.pro_win("* Directory <" + t1.Text.Trim() + "> successfully created");
				// we'll reresh by asking the parent to show us where we are
				GetListView(" ");
				fmkdir.Close();
			}
			t1.Text = "";
		}

		/// <summary>
		/// Cancel button click
		/// </summary>
		private void Mdir_CancelClick(Object sender, EventArgs e)
		{
			fmkdir.Close();
		}

		/// <summary>
		/// Refresh button click
		/// </summary>
		public void LocalView_Refresh_Click(Object sender, EventArgs e)
		{
			GetListView(" ");
			Console.WriteLine("hi");
		}
		
		/// <summary>
		/// Delete button click
		/// </summary>
		public void LocalView_Delete_Click(Object sender, EventArgs e)
		{
			// get source directory
			foreach(ListViewItem item in LocalView.SelectedItems)
			{
				// The ".." row has no sub-items and is no file or folder to delete.
				if(item.SubItems.Count < 3)
					continue;
				// Check Directory or not
				if(item.SubItems[2].Text.Equals("Dir"))
				{
					// Directory deletion
					try
					{
						// false makes Delete fail on a non-empty folder; that IOException is
						// reported as not empty.
						Directory.Delete(current_path + item.Text.Trim(), false);
						main.pro_win("* Directory <" + item.Text.Trim() + "> successfully deleted");
					}
					catch(IOException)
					{
						main.pro_win("* Directory cannot be deleted : Directory Not empty");
					}
					Console.WriteLine(item.SubItems[2].ToString());

				}
				else
				{
					// File deletion
					File.Delete(current_path + item.Text.Trim());
					main.pro_win("* File <" + item.Text.Trim() + "> successfully deleted");
					Console.WriteLine(item.SubItems[2].ToString());

				}
				Console.WriteLine((item.SubItems[2].ToString().Remove(0,item.SubItems[2].ToString().IndexOf("{"))));
			}

			GetListView(" ");
		}

		/// <summary>
		/// Refresh Listview 
		/// </summary>
		private void Refresh()
		{
			LocalView.Clear();
			LocalView.Items.Add("..",0);
			LocalView.Columns.Add("Name" ,-2,HorizontalAlignment.Center);
			LocalView.Columns.Add("Size" ,-2,HorizontalAlignment.Center);
			LocalView.Columns.Add("Type" ,-2,HorizontalAlignment.Center);
		}

		/// <summary>
		/// directory's attribute is printed to listview
		/// </summary>
		private ListViewItem daddItem(ListViewItem arList, string substr)
		{
			// type of Directory
			DirectoryInfo dir = new DirectoryInfo(current_path + substr); 
			arList = new ListViewItem(substr);     
			arList.SubItems.Add("");   
			// type of Directory
			if(dir.Exists)
			{
				arList.SubItems.Add("Dir");
				// daddItem and faddItem both use current_path, so they assume it already names the
				// folder being listed.
				isDir = true;
			}
			else
			{
				// don't need to determine
				arList.SubItems.Add("");
				isDir = false;
			}

			return arList;
		}

		/// <summary>
		/// file's attribute is printed to listview
		/// </summary>
		private ListViewItem faddItem(ListViewItem arList, string substr)
		{
			arList = new ListViewItem(substr);
			FileInfo fi = new FileInfo(current_path + substr);
			// size
			arList.SubItems.Add(fi.Length.ToString());

			// type: extension taken from the item's name
			arList.SubItems.Add(fi.Extension.TrimStart('.'));

			return arList;
		}

		/// <summary>
		/// Extract current directory on whatever the current drive is.
		/// </summary>
		private string current_dir(string path)
		{		
			// add path to directory
			string mySource = current_path + path.Trim();
			// Drive
			if(FtpClient.cbDrives.SelectedItem.ToString().Equals(path)) 
			{
				// When path equals the selected drive text, the drive alone is used.
				mySource = FtpClient.cbDrives.SelectedItem.ToString();
			}

			return mySource;
		}

		/// <summary>
		/// Returns the full path of the parent directory.
		/// </summary>
		private string get_parent(string path)
		{
			string ParentAbsolutePath = "";
      
			try
			{
				// parent directory; a trailing separator is dropped first
				DirectoryInfo DirInfo = new DirectoryInfo(path).Parent;
		
				// Absolute Parent Path; a root has no parent and stays where it is
				ParentAbsolutePath = DirInfo == null ? path : DirInfo.FullName;
				System.Console.WriteLine(ParentAbsolutePath);
			}
			catch(ArgumentNullException) 
			{          
				System.Console.WriteLine("Path is a null reference.");
			}
			catch(ArgumentException) 
			{                
				System.Console.WriteLine("Path is an empty string, contains only white spaces, or contains invalid " +
					"characters.");
			}

			// On an argument error an empty string is returned.
			return ParentAbsolutePath;
		}

		/// <summary>
		/// This method will be used when changing Drives.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void LocalView_ChangeDrive_Click(Object sender, EventArgs e)
		{
			string drivePath = ((MenuItem)sender).Text;

			Console.WriteLine("localpath click : " + drivePath);       
		}
	}
}
