using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Security;
using System.Drawing;
using Ftp;

namespace Ftp{
public class FtpAccess
{
	public string acsize;
	private const string CRLF = "\r\n";
	public static Socket s;
	public FtpClient main=new FtpClient();
	public FtpRemoteControl RC = new FtpRemoteControl();
	public string pwd="";

	public    FtpAccess()
	{
			
	}
		

	/// <summary>
	/// Opens the control connection and runs the login chain UserLogin, SysCom, SysPwd and SysType,
	/// which ends with a first directory listing.
	/// </summary>
	public void Connect_Protocol(string server,int port)
	{
		s=new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
		byte[] bmsg=Encoding.ASCII.GetBytes("");
		IPAddress ip=Dns.Resolve(server).AddressList[0];
		IPEndPoint iep=new IPEndPoint(ip,port);
		s.Connect(iep);
			
		if(!s.Connected)
		{
			Console.WriteLine("No Connection set for  " +server);
		}
		if(s.Connected)
		{
			Console.WriteLine("Connected to "+((IPEndPoint)s.RemoteEndPoint).Address+" -> IP=" +((IPEndPoint)s.RemoteEndPoint).Address+" PORT="+((IPEndPoint)s.RemoteEndPoint).Port);
			Console.WriteLine("Local IP=" +((IPEndPoint)s.LocalEndPoint).Address+" PORT="+((IPEndPoint)s.LocalEndPoint).Port);
				
			// Sends a zero-length buffer, then reads the welcome banner as the first reply.
			s.Send(bmsg,0,bmsg.Length,0);
			readCommandReply();
			if(s.Connected)
			{
				// An ArgumentOutOfRangeException here closes the control socket and is reported as
				// a failed connection.
				try{UserLogin();}
				catch(System.ArgumentOutOfRangeException)
				{
					Console.WriteLine("Connection failed");
					main.pro_win("Connection failed",Color.Red);
					s.Close();
				}
				catch(SocketException e){Console.WriteLine("Connect_Protokoll: SocketException: "+e);}
				catch(Exception e)
				{main.pro_win("* "+e.Message,Color.Red);}
			}
			if(! s.Connected)
			{
				Console.WriteLine("Ftp Tranfer Denied by server  " +server);
			}
		}
	}


	public void UserLogin()
	{
		string user=("USER "+main.pro_usr()+CRLF);
		Console.WriteLine("Userlogin: "+user);
		String password=("PASS "+main.pro_pass()+CRLF);
		Console.WriteLine("Userlogin; PASS (hidden)");
		s.Send(Encoding.ASCII.GetBytes(user),user.Length,0);
		main.pro_win("User "+main.pro_usr(),Color.DarkGreen);
		readCommandReply();
		s.Send(Encoding.ASCII.GetBytes(password),password.Length,0);
		main.pro_win("Pass (hidden)",Color.DarkGreen);
		readCommandReply();
		SysCom();		
	}


	public void SysCom()
	{
		String syst="SYST";
		syst=syst+CRLF;
		s.Send(Encoding.ASCII.GetBytes(syst),syst.Length,0);
		main.pro_win("SYST",Color.DarkGreen);
		readCommandReply();
		SysPwd();
	}
	
	
	public void SysPwd()
	{
		String pwd="PWD";
		pwd=pwd+CRLF;
		s.Send(Encoding.ASCII.GetBytes(pwd),pwd.Length,0);
		main.pro_win("PWD",Color.DarkGreen);
		readCommandReply();

		SysType();
	}
	
	
	public void SysMkd(String ndir)
	{
		String mkd="MKD "+ndir+"/";
		main.pro_win(mkd,Color.DarkGreen);
		
		mkd=mkd+CRLF;
		s.Send(Encoding.ASCII.GetBytes(mkd),mkd.Length,0);

		readCommandReply();

		SysList("");
	}

	
	
	
	public void SysType()
	{
		String type="TYPE A";
		main.pro_win(type,Color.DarkGreen);
		
		type=type+CRLF;
		s.Send(Encoding.ASCII.GetBytes(type),type.Length,0);

		readCommandReply();

		SysList("");
	}
	
	
	public void SysStor(string cfile, string sfile)
	{
		String stor;
		// Binary mode keeps file bytes unchanged in transfer, whereas the ASCII mode set after
		// login may rewrite line endings.
		stor="TYPE I";
		main.pro_win(stor,Color.DarkGreen);
		
		stor=stor+CRLF;
		s.Send(Encoding.ASCII.GetBytes(stor),stor.Length,0);

		readCommandReply();
		
		Socket slist=GetListSocket();
		if(slist==null)
			return;
		
		stor="STOR "+sfile;
		main.pro_win(stor,Color.DarkGreen);
		
		stor=stor+CRLF;
		s.Send(Encoding.ASCII.GetBytes(stor),stor.Length,0);

		// As for RETR, only a 125 or 150 reply lets the file go on the data connection.
		commandReply r=readCommandReply();
		if(r.code!=125&&r.code!=150)
		{
			slist.Close();
			throw new IOException(r.message);
		}
		
		// Read access is enough, so read-only files and files open elsewhere can be sent.
		FileStream fr=new FileStream(cfile,FileMode.Open,FileAccess.Read);
		
		byte[] buf=new byte[1024];
		int n;
		try
		{
			do
			{
				n=fr.Read(buf,0,buf.Length);
				slist.Send(buf,n,0);
			}
			while(n==buf.Length);
		}
		finally
		{
			fr.Close();
			// Closing the data socket marks the end of the upload for the server, so its completion
			// reply can only be read after this, also when sending failed.
			slist.Close();
			readCommandReply();
		}
		
		SysList("");
	}
	
	
	public void SysRetr(string cFileDest, string sFile)
	{
		String retr;
		retr="TYPE I";
		main.pro_win(retr,Color.DarkGreen);
		
		retr=retr+CRLF;
		s.Send(Encoding.ASCII.GetBytes(retr),retr.Length,0);
		
		readCommandReply();
		
		Socket slist=GetListSocket();
		if(slist==null)
			return;
		
		retr="RETR "+sFile;
		main.pro_win(retr,Color.DarkGreen);
		
		retr=retr+CRLF;
		s.Send(Encoding.ASCII.GetBytes(retr),retr.Length,0);
		
		// Only a 125 or 150 reply means the file is coming on the data connection; otherwise,
		// as for a folder, the data socket is closed and nothing is written.
		commandReply r=readCommandReply();
		if(r.code!=125&&r.code!=150)
		{
			slist.Close();
			throw new IOException(r.message);
		}

		byte[] buf;
		int n;
		FileStream fr=new FileStream(cFileDest,FileMode.Create);

		try
		{
			do
			{
				buf=new byte[512];
				n=slist.Receive(buf,buf.Length,0);
				fr.Write(buf,0,n);
			}
			while(n>0);
		}
		finally
		{
			// Also when the data connection breaks, the file and socket are released and the
			// server's closing reply is read.
			fr.Close();
			slist.Close();
			readCommandReply();
		}
	}
	
	
	public void SysCwd(string dir)
	{
		string cwd="CWD "+dir;
		main.pro_win(cwd,Color.DarkGreen);

		cwd=cwd+CRLF;
		s.Send(Encoding.ASCII.GetBytes(cwd),cwd.Length,0);
		
		commandReply r=readCommandReply();
		main.pro_win(r.message);
		SysList("");
	}

	
	
	public void SysRmd(string dir)
	{
		string rmd="RMD "+dir;
		main.pro_win(rmd,Color.DarkGreen);
		rmd=rmd+CRLF;
		s.Send(Encoding.ASCII.GetBytes(rmd),rmd.Length,0);
		readCommandReply();
		SysList("");
	}

	public void SysRmf(string file)
	{
		string dele="DELE "+file;
		main.pro_win(dele,Color.DarkGreen);
		dele=dele+CRLF;
		s.Send(Encoding.ASCII.GetBytes(dele),dele.Length,0);
		readCommandReply();
		SysList("");
	}
	
	
	public void SysList(String current_pwd)
	{
		Console.WriteLine("in list");
		String list="LIST"+current_pwd;
		main.pro_win(list,Color.DarkGreen);
		
		list=list+CRLF;
		// The passive data connection is opened before LIST is sent, so the listing has somewhere
		// to arrive once the server answers.
		Socket slist=GetListSocket();
		if(slist==null)
			return;
		s.Send(Encoding.ASCII.GetBytes(list),list.Length,0);

		int n;
		// A 125 or 150 reply means the listing is coming on the data connection, followed by a
		// closing reply; any other code is the only reply.
		commandReply r=readCommandReply();
		if(r.code==125||r.code==150)
		{
			byte[] buf;
			String serverreply="";
			do
			{
				buf=new byte[1024];
				n=slist.Receive(buf,buf.Length,0);
				serverreply+=Encoding.ASCII.GetString(buf,0,n);
			}
			while(n>0);

			Console.WriteLine(serverreply);
			pwd="/home/";
			Console.WriteLine(s.Connected);
		
			RC.processLISTResponse(serverreply);
			readCommandReply();
		}
		main.pro_win("List Complete ",Color.DarkRed);
		slist.Close();
	}

	public void SysClose()
	{
		string byes="QUIT";
		main.pro_win(byes,Color.DarkGreen);
		byes+=CRLF;
		s.Send(Encoding.ASCII.GetBytes(byes),byes.Length,0);
		commandReply r=readCommandReply();
		main.pro_win(r.message,Color.DarkGreen);
		s.Close();
	}

	Socket	GetListSocket()

		{
			string pasv="PASV";                         
			main.pro_win(pasv,Color.DarkGreen);                
			pasv=pasv+CRLF;
			s.Send(Encoding.ASCII.GetBytes(pasv),pasv.Length,0);
			commandReply r=readCommandReply();

			String pasvaddr;
			String[] parts;
			String ip;
			int port;
			try
			{
				pasvaddr=r.message;
				Console.WriteLine("Welcome "+r.message);
				// Keeps the text between the parentheses of the PASV reply, which holds six
				// comma-separated numbers: four address parts and two port parts.
				pasvaddr=pasvaddr.Remove(0,pasvaddr.IndexOf('(')+1);
				pasvaddr=pasvaddr.Substring(0,pasvaddr.IndexOf(')'));
				parts=pasvaddr.Split(',');
				 ip=parts[0]+"."+parts[1]+"."+parts[2]+"."+parts[3];
				 // The data port is the fifth number times 256 plus the sixth, so "...,4,1" gives
				 // 4*256+1 = 1025.
				 port=Convert.ToInt32(parts[4])*256+Convert.ToInt32(parts[5]);
				Console.WriteLine("Welcome "+ip+" "+port);
				Socket slist=new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
				// Connects to the control connection's remote address, not the four address
				// numbers from the reply; those are only logged.
				IPAddress dataIp=((IPEndPoint)s.RemoteEndPoint).Address;
				slist.Connect(new IPEndPoint(dataIp,port));

				return slist;
			}
			catch(SocketException e)
			{
				Console.WriteLine("Socket.Connect: "+e);
				main.pro_win("Connection failed (Connection timed out)",Color.Red);
				// Callers get null when the data connection cannot be made.
				return null;
			}
	}

	public bool IsFtpReady() 
	{
		if(s.Connected==true)
		{
			return true;
		}
		return false;
	}


	public struct commandReply
	{
		public int code;
		public string message;
	}

	public commandReply readCommandReply()
	{
		commandReply r;
		r.code=0;
		r.message="";
		byte[] buf;
		bool stop;
		int n;
		String serverreply="";
		try
		{
			// Waits up to 30000000 microseconds (30 s) for the reply; if nothing is readable by
			// then, code 0 and an empty message are returned without consuming anything.
			if(s.Poll(30000000,SelectMode.SelectRead))
			{
				// One byte at a time, so reading stops at the end of this reply and leaves the next
				// one for the next call.
				do
				{
					buf=new byte[1];

					n=s.Receive(buf);
					serverreply+=Encoding.ASCII.GetString(buf,0,n);
				}
				while(n==buf.Length&!serverreply.EndsWith(CRLF));

				// The first three characters are taken as the numeric reply code; a reply shorter
				// than four characters throws and is swallowed below, returning code 0 with an
				// empty message.
				r.code=Convert.ToInt32(serverreply.Substring(0,3));
				// A hyphen after the code marks a multi-line reply, which ends only at a line
				// starting with the same code and a space, so reading continues until that line
				// and a trailing CRLF arrive.
				if(serverreply[3]=='-'&serverreply.IndexOf(CRLF+r.code+' ')==-1)
				{
					do
					{
						buf=new byte[1];
						n=s.Receive(buf);
						serverreply+=Encoding.ASCII.GetString(buf,0,n);

						stop=(serverreply.IndexOf(CRLF+r.code+' ')>0);
					}
					while(!stop|!serverreply.EndsWith(CRLF));
				}
				// Skips the code and separator (4 characters) and drops the trailing CRLF; for
				// "227 Entering (1,2,3,4,4,1)\r\n" the message is "Entering (1,2,3,4,4,1)".
				r.message=serverreply.Substring(4,serverreply.Length-6);
				Console.WriteLine(r.code+" "+r.message);
				
				main.pro_win(r.code+" "+r.message);
			}
		}
		catch(Exception)
		{
		}
	return r;
}

}
public class ServerFileData
	{
		public bool isDirectory;
		public string fileName;
		public string size;
		public string type;
		public string date;
		public string permission;
		public string owner;
		public string group;
	}

}
