using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Ftp.Tests
{
	/// <summary>
	/// The program's main window, built by FtpClient.InitializeComponent as Main builds it and
	/// run on a thread of its own, so that tests act through the controls and handlers it wires.
	/// </summary>
	static class MainWindow
	{
		static MainWindow()
		{
			Thread ui = new Thread(() => FtpClient.FC.InitializeComponent());
			ui.IsBackground = true;
			ui.Start();
			for(int waited = 0; FtpClient.form == null || !FtpClient.form.IsHandleCreated; waited += 50)
			{
				if(waited > 30000)
					throw new TimeoutException("the main window did not show");
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// Runs action on the window's thread, as a user's click would; a window that hangs fails.
		/// </summary>
		public static void Run(Action action)
		{
			IAsyncResult done = FtpClient.form.BeginInvoke(action);
			Assert.True(done.AsyncWaitHandle.WaitOne(30000), "the window stopped responding");
			FtpClient.form.EndInvoke(done);
		}

		/// <summary>
		/// Logs in as the program's Quick Connect does, with the server name in its box.
		/// </summary>
		public static void Connect(string host, int port, string password = FtpServer.Password)
		{
			Run(() =>
			{
				FtpClient.serverText.Text = host;
				FtpClient.userText.Text = FtpServer.User;
				FtpClient.passText.Text = password;
				new FtpAccess().Connect_Protocol(host, port);
			});
		}

		/// <summary>
		/// Shows folder in the local list, as the Refresh of the local list does for the current one.
		/// </summary>
		public static void OpenLocal(string folder)
		{
			Run(() =>
			{
				FtpLocalControl.current_path = folder + "/";
				FtpClient.LC.LocalView_Refresh_Click(null, EventArgs.Empty);
			});
		}

		/// <summary>
		/// Selects the items with these names and no others.
		/// </summary>
		public static void Select(ListView view, params string[] names)
		{
			Run(() =>
			{
				foreach(ListViewItem item in view.Items)
					item.Selected = names.Contains(item.Text);
			});
		}

		public static ListViewItem Item(ListView view, string name)
		{
			return view.Items.Cast<ListViewItem>().SingleOrDefault(item => item.Text == name);
		}

		public static string[] Names(ListView view)
		{
			return view.Items.Cast<ListViewItem>().Select(item => item.Text).OrderBy(name => name).ToArray();
		}

		public static string Log
		{
			get { return FtpClient.scr.Text; }
		}

		/// <summary>
		/// A fresh folder under the system's temporary folder.
		/// </summary>
		public static string NewFolder()
		{
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ftp-test-" + Guid.NewGuid().ToString("N"))).FullName;
		}
	}
}
