using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;

namespace Ftp
{
//Start of FtpClient class
public class FtpClient
{
	//Shared objects used on class
	public static MenuItem menu1 = new MenuItem();
	/// <summary>
	/// These static forms and controls are shared by the static event handlers below.
	/// </summary>
	public static Form form;
	public static Form aboutForm;
	public static Form connectForm;
	public static Form helpForm;
	public static Button aboutOK = new Button();
	public static GroupBox gbControl = new GroupBox();
	public static TextBox serverText = new TextBox();
	public static TextBox portText = new TextBox();
	public static TextBox userText = new TextBox();
	public static TextBox passText = new TextBox();
	public static Button btnDownload = new Button();
	public static Button btnUpload = new Button();
	public static Button btnRefresh = new Button();
	public static ComboBox cbDrives = new ComboBox();
	public static Button SCHDIR = new Button();
	public static Button SMKDIR = new Button();
	public static Button SVIEW = new Button();
	public static Button SEXECUTE = new Button();
	public static Button SRENAME = new Button();
	public static Button SDELETE = new Button();
	public static Button SREFRESH = new Button();
	public static ImageList imageList = new ImageList();
	public static MainMenu menu = new MainMenu();
	public static RichTextBox scr;
    public static System.ComponentModel.Container components = null;
	//MenuItem objects
	public static MenuItem ftp = new MenuItem();
	public static MenuItem ftpquick = new MenuItem();
	public MenuItem ftpdiscon = new MenuItem();
    public static MenuItem exit = new MenuItem();
    public static MenuItem help = new MenuItem();
    public static MenuItem helphelp = new MenuItem();
    public static MenuItem about = new MenuItem();
    public static MenuItem deleteL = new MenuItem();
    public static MenuItem renameL = new MenuItem();
    public static MenuItem separatorL = new MenuItem();
    public static MenuItem separator1L = new MenuItem();
    public static MenuItem separator2L = new MenuItem();
    public static MenuItem refreshL = new MenuItem();
    public static MenuItem transferR = new MenuItem();
    public static MenuItem makefolderR = new MenuItem();
    public static MenuItem deleteR = new MenuItem();
    public static MenuItem renameR = new MenuItem();
    public static MenuItem changefolderR = new MenuItem();
    public static MenuItem separatorR = new MenuItem();
    public static MenuItem separator1R = new MenuItem();
    public static MenuItem separator2R = new MenuItem();
    public static MenuItem refreshR = new MenuItem();
    public MenuItem transferL = new MenuItem();
    public MenuItem makefolderL = new MenuItem();
	//Toolbar items
	public static ToolBar toolBar = new ToolBar();
	public static ToolBarButton connectTool = new ToolBarButton();
	public static ToolBarButton disconnectTool = new ToolBarButton();
	//ContextMenus and a ListView
    public ContextMenu contextL;
    public static ContextMenu contextR;
    public static ListView RView;
    public static ListView LView;
	//Selected drive variable
    static int selectedDrive = -1;
    //local path variable
    static String localPath = null;
    
	//Shared helper objects for the remote view, local view, transfers and server access
	public static FtpRemoteControl	RC = new FtpRemoteControl();
	public static FtpLocalControl	LC = new FtpLocalControl();
	public static FtpTransfer      	TC = new FtpTransfer();
	public static FtpAccess	        FA = new FtpAccess();
	/// <summary>
	/// FC is created after RC, LC, TC and FA, because static initialisers run in textual order and
	/// Main uses FC.
	/// </summary>
	public static FtpClient        	FC = new FtpClient();
        
	/// <summary>
	/// The main entry point for C#FTP.  
	/// </summary>
           	     
	public static void Main()
	{
	    // InitializeComponent ends in form.ShowDialog, which runs the message loop and returns
	    // only once the main form has closed.
	    FC.InitializeComponent();
	    // Pending window messages are processed before the sizes are recalculated.
	    Application.DoEvents();
		FC.SetRightSizeValues();    
	}

	//Responds to user input on the serverText{TextBox}.  And trims extra leading
	//or following white space.    
   				
	public String pro_ser()
	{		
	    String  server = serverText.Text;
	    // Only the space character is trimmed. Tabs and other white space stay in the value.
	    server = server.Trim(new Char[]{' '});
	    return server; 	
	}
	
	//Responds to user input on the portText{TextBox}.  And converts from
	//String to Integer.      

	public static int pro_port()
	{                      
	    // Convert.ToInt32 throws FormatException for text that is not a number, including empty
	    // text, and OverflowException for values outside the Int32 range. The caller must handle
	    // both.
	    int port = Convert.ToInt32(portText.Text);
	    return port; 				
	}
	
	//Responds to user input on the userText{TextBox}.  And trims extra leading
	//or following white space.    

	public String pro_usr()
	{
	    String user = userText.Text;  
	    user = user.Trim(new Char[]{' '});
	    return  user;       
	}
	
	//Responds to user input on the passText{TextBox}.  And trims extra leading
	//or following white space.

	public String pro_pass()
	{
	    String password = passText.Text;
	    password = password.Trim(new Char[]{' '});
	    return  password;  			
	}

	//Writes text onto the scr{RichTextBox}. And moves the cursor to the end 
	//of the string    
	
	public void pro_win(String message)
	{
	    // The line is appended in the colour left by the last coloured message.
	    scr.AppendText(message + "\r\n");
	}
	
	//Writes text onto the scr{RichTextBox}. And moves the cursor to the end 
	//of the string       
	
	public void pro_win(String message, Color color)
	{
	    // SelectionColor is set before appending, so the new text takes this colour. The other
	    // overload appends in whatever colour is current.
	    scr.SelectionColor = color;
	    scr.AppendText(message + "\r\n");	     
	}

	//InitializeComponent creates all the objects and defines the proporerties for
	//them as well as the attached event handlers. This also calls all Sharp Class objects
	//to create additional menu items and button.   	

	public  void InitializeComponent()
	{
	//Main form for the entire program	
	form = new Form();
	scr = new RichTextBox();
	
	//Sets the responses for GroubBox first
	gbControl.SuspendLayout();
	form.SuspendLayout();	
	
	//Defines scr{RichTextBox} Properties acts as a log file for the running session
	scr.Multiline = true;
	scr.WordWrap = false;
        scr.Text = "\r\n";
	scr.Location = new Point(5, 400);
	scr.ScrollBars = RichTextBoxScrollBars.Vertical;
	scr.AccessibleRole = AccessibleRole.Default;
	scr.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))); 
	scr.Cursor = Cursors.IBeam;
	scr.BackColor = SystemColors.Control; 
	scr.ReadOnly = true; 
	scr.TabIndex = 6;	
	scr.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
	scr.Size = new Size(670, 130);
		
	//Create ftp{MenuItem} with subitems and shortcuts.  Click events are apply to each one.
	ftp.Text = "&FTP";
	ftp.Visible = true;
	ftp.ShowShortcut = true;
	
	//Create ftpquick{MenuItem} for the ftp{MenuItem} Popup list -> this connects to a server
	ftpquick = new MenuItem("Quick &Connect..", new EventHandler(Connect_Click), Shortcut.CtrlW);
	ftpquick.Visible = true;
	ftpquick.ShowShortcut = true;
	
	//Create ftpdiscon{MenuItem} for the ftp{MenuItem} Popup list -> this disconnects to a server 
	ftpdiscon = new MenuItem("&Disconnect..", new EventHandler(Disconnect_Click));
	ftpdiscon.Visible = true;
	ftpdiscon.ShowShortcut = true;
	
	//Create exit{MenuItem} for the ftp{MenuItem} Popup list -> this closes the program
	exit = new MenuItem("Exit", new EventHandler(ExitMenuItem_Click), Shortcut.AltF4);
	exit.Visible = true;
	exit.ShowShortcut = true;

	//Now create help{MenuItem} with two subitems for the drop down menu.  Click events for the
	//subitems are also set here.
	help.Text = "&Help";
	help.Visible = true;
	help.ShowShortcut = true;
	
	//Create helphelp{MenuItem} for the help{MenuItem} Popup list -> this displays
	//the user guide notification box
	helphelp = new MenuItem("&Help", new EventHandler(HelpMenuItem_Click), Shortcut.F1);
	helphelp.Visible = true;
	helphelp.ShowShortcut = true;

	//Create about{MenuItem} for the help{MenuItem} Popup list -> creates the 
	//form containing the about information plus an Ok button to close the form
	about = new MenuItem("&About", new EventHandler(AboutMenuItem_Click), Shortcut.CtrlF1);
	about.Visible = true;
	about.ShowShortcut = true;
	
	//Add items to the ftp{MenuItem} popup and creates the list of items
	ftp.MenuItems.Add(ftpquick);
	ftp.MenuItems.Add(ftpdiscon);
	ftp.MenuItems.Add(exit);
   
	//Add items to the help{MenuItem} popup and creates the list of items
	help.MenuItems.Add(helphelp);
	help.MenuItems.Add(about);

	//Create the MainMenu Object which holds all the items
	menu.MenuItems.Add(ftp);
	menu.MenuItems.Add(help);

 
	//Defines the Imagelist which holds the connect and disconnect bitmap for the toolbar
	//buttons
	imageList.Images.Add(Image.FromFile("connect.bmp"));
	imageList.Images.Add(Image.FromFile("disconnect.bmp"));
	imageList.Images.Add(Image.FromFile("refresh.bmp"));
	
	//Defines the attributes for the Toolbar                    
	toolBar.Appearance = ToolBarAppearance.Flat;
	toolBar.ImageList =  imageList;
	toolBar.ButtonSize = new Size(30,30);

	//Defines the two buttons for the toolbar and defines the bitmaps for the respective
	//buttons from the imagelist
	connectTool.ToolTipText = "Connect";
	connectTool.ImageIndex = 0;   
	disconnectTool.ToolTipText = "Disconnect";
	disconnectTool.ImageIndex = 1;
		
	//defines the Toolsbar click events
        toolBar.ButtonClick += new ToolBarButtonClickEventHandler(ToolBar_ButtonClick);
	toolBar.Buttons.Add(connectTool);
	toolBar.Buttons.Add(disconnectTool);

	//Create the "Upload" button within the gbControl{Level 4 - GroupBox}.  Click events are also
	//defined here.  Button Transfer local file to remote server
        btnUpload.FlatStyle = FlatStyle.Flat;
	btnUpload.Location = new Point(16, 208);
        btnUpload.Name = "btnUpload";
    	btnUpload.TabIndex = 15;
    	btnUpload.Text = "< Upload";
        btnUpload.Click += new System.EventHandler(TC.RemoteUpload);
        
	//Create the "Download" button within the gbControl{Level 4 - GroupBox}.  Click events are also
	//defined here.  Button transfers the remote file to the local system
        btnDownload.FlatStyle = FlatStyle.Flat;
	btnDownload.Location = new Point(16, 184);
	btnDownload.Name = "btnDownload";
    	btnDownload.TabIndex = 13;
    	btnDownload.Text = "Download >";
	btnDownload.Click += new System.EventHandler(TC.RemoteDownload);

	//Create the "Refresh" button within the gbControl{Level 4 - GroupBox}.  Click events are also
	//defined here.  Button refreshes the contents of the ListView contained in the gbControl
        btnRefresh.FlatStyle = FlatStyle.Flat;
	btnRefresh.Location = new Point(16, 72);
	btnRefresh.Name = "btnRefresh";
        btnRefresh.TabIndex = 5;
    	btnRefresh.Text = "< Refresh";
        btnRefresh.Click += new System.EventHandler(Refresh_Click);

	//Create the  Drive listing{ComboBox} located at the top of the gbControl{GroupBox}.  Click
	//events are also defined here.  Object displays your system drives for easy access
	
        cbDrives.Location = new Point(16, 40);
        cbDrives.Size = new Size(72, 21);
        cbDrives.TabIndex = 4;
        cbDrives.SelectedIndexChanged += new System.EventHandler(CbDrives_SelectedIndexChanged);
        
	//Creates the LocalView Controlled and the RemoteView Controlled Context menus  
	        	
	contextL = new ContextMenu();
	contextR = new ContextMenu();
	
	//Creates files for the definition of each MenuItem which pops up over each ListView Control
	//when right clicked
	transferL.Index = 0;
	transferL.Text = "Transfer";
	transferL.Visible = false;
	
	separatorL.Index = 1;
	separatorL.Text = "-";
	separatorL.Visible = false;
	
	deleteL.Index = 2;
	deleteL.Text = "Delete";
	deleteL.Visible = false;
	
	renameL.Visible = false;
	
	separator1L.Index = 3;
	separator1L.Text = "-";
	separator1L.Visible = false;
	
	makefolderL.Index = 4;
	makefolderL.Text = "Make Folder";
	makefolderL.Visible = false;
	
	//RemoteView ListView
	
	transferR.Index = 0;
	transferR.Text = "Transfer";
	transferR.Visible = false;

	separatorR.Index = 1;
	separatorR.Text = "-";
	separatorR.Visible = false;
	
	deleteR.Index = 2;
	deleteR.Text = "Delete";
	deleteR.Visible = false;
	
	separator1R.Index = 4;
	separator1R.Text = "-";
	separator1R.Visible = false;
	
	makefolderR.Index = 5;
	makefolderR.Text = "Make Folder";
	makefolderR.Visible = false;
	
	changefolderR.Index = 6;
	changefolderR.Text = "Change Folder";
	changefolderR.Visible = false;
		
	//Refreshes the local system drive list	
	FC.MakeLocalDriveList();
  	
	//Adds items to the LocalView ContextMenu   
	contextL.MenuItems.AddRange(new MenuItem[] {transferL, separatorL, deleteL, separator1L, makefolderL});
	
	//Adds items to the RemoteView ContextMenu   
	contextR.MenuItems.AddRange(new MenuItem[] {transferR, separatorR, deleteR, separator1R, makefolderR, changefolderR});
	
	//Defines the events associated with each item on the LocalView Context Menu
	transferL.Click += new EventHandler(ContextMenuL_Click);
	deleteL.Click += new EventHandler(ContextMenuL_Click);
	renameL.Click += new EventHandler(ContextMenuL_Click);
	makefolderL.Click += new EventHandler(ContextMenuL_Click);
	refreshL.Click += new EventHandler(ContextMenuL_Click);
	contextL.Popup += new EventHandler(PopupMenuL_Click);
	
	//Defines the events associated with each item on the RemoteView Context Menu
	transferR.Click += new EventHandler(ContextMenuR_Click);
	deleteR.Click += new EventHandler(ContextMenuR_Click);
	renameR.Click += new EventHandler(ContextMenuR_Click);
	makefolderR.Click += new EventHandler(ContextMenuR_Click);
	changefolderR.Click += new EventHandler(ContextMenuR_Click);
	refreshR.Click += new EventHandler(ContextMenuR_Click);
	contextR.Popup += new EventHandler(PopupMenuR_Click); 

	//Creates and ListView use for displaying
	//Local File Listing
        LView = LC.addListView();
        LView.ContextMenu = contextL;
        LView.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
        LView.Location = new Point(415, 50);
        LView.View = View.Details;                        
        LView.Size = new Size(260, 340);
        LView.FullRowSelect = true;
        LView.MultiSelect = true;
        LView.TabIndex = 2;
	LView.DoubleClick += new System.EventHandler(LC.LocalView_DoubleClick);
	
	//Creates and Listview use for displaying FTP Server File Listing
	RView = RC.addListView();
	RView.ContextMenu = contextR;	
     	RView.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom);  
        RView.Location = new Point(5, 50);
        RView.View = View.Details;
        RView.Size = new Size(260, 340);
        RView.FullRowSelect = true;
        RView.MultiSelect = true;
	RView.Sorting = SortOrder.Descending;
        RView.TabIndex = 3;
	RView.DoubleClick += new System.EventHandler(RC.RemoteView_DoubleClick);

	//Creates the gbControl which contains the drive listing{ComboBox}, "Upload", "Download"
	//and "Refresh" buttons
        gbControl.Anchor = AnchorStyles.Top;
	gbControl.Controls.AddRange(new System.Windows.Forms.Control[] {
    	    btnUpload,
            btnDownload,
            cbDrives,
            btnRefresh});
        gbControl.FlatStyle = FlatStyle.Flat;	
        gbControl.Location = new System.Drawing.Point(285, 50);
        gbControl.Name = "gbControl";
        gbControl.Size = new System.Drawing.Size(110, 340);
        gbControl.TabIndex = 25;
        gbControl.TabStop = false;
        gbControl.Text = "Controls";
	
	//Resums the setting defined for the Control GroupBox
        gbControl.ResumeLayout(false);
        form.ResumeLayout(false);
	

	//Form Properties definitions
	//sets the form title
	form.Text = "CSharpFTP";
	
	//Sets the form icon
	form.Icon = new Icon("csftp.ico");
	
	//Sets maximize and minimize boxes on the form
	form.MaximizeBox = true;
	form.MinimizeBox = true;
	
	//Defines how the form can be resized
	form.FormBorderStyle = FormBorderStyle.Sizable;
	
	//Sets the form menu
	form.Menu = menu;

	//Sets the forms minimum size which can be resized		
	form.MinimumSize = new Size(664, 560);
	
	//Defines the forms resize event
	form.Resize += new System.EventHandler(MainForm_Resize);
	
	//Direct the form based on its Base Size
	form.AutoScaleBaseSize = new Size(5, 13);
	
	//Sets the Client Size for the form
	form.ClientSize = new Size(680, 540);
	
	//Adds all other controls to the form
	form.Controls.AddRange(new System.Windows.Forms.Control[] {
        toolBar,
	SCHDIR,
	SMKDIR,
	scr,
	gbControl,
        LView,
        RView});
	
	//Sends the form to front and makes it the active window
	form.Activate();
	
	//Displays the form as visible accepted inputs and results
	form.ShowDialog();
	}

     	
	//Creates the GroupBox resizing values
        private void SetRightSizeValues()
        {

            // Defines the gap values for the program to work with.                      
    	    int edgeSpace = 10;   	
    	    int gapSpace = 10;

    	    //Define the width of the control
    	    int forListControls = (form.Size.Width - gbControl.Size.Width - 2 * gapSpace - 2 * edgeSpace)/2;

    	    //Resize the control sizes to match the gaps
    	    LView.Width = forListControls;
    	    RView.Width = forListControls;
    	           
    	    //Resize and relocate the LocalView and the RemoteView Component   
            LView.Location = new System.Drawing.Point(edgeSpace + forListControls + gapSpace + gbControl.Size.Width + gapSpace, RView.Location.Y);           
        }

	//Method which controls the overall main form resizing
        private void MainForm_Resize(object sender, System.EventArgs e)  
	{
	    // Resizing is skipped while minimized, because the small minimized size would give
	    // negative list widths.
	    if (form.WindowState != FormWindowState.Minimized)
	    {
	        SetRightSizeValues();
	    }
	}
		
	//Creates the LocalView Drive Listing.   This method creates a combobox of all
	//local drives on the system then the listview is updated with the contents of the
	//selected item.             
   
        public void MakeLocalDriveList()
        {
            /////////////////////////////////////////////////
            // build drives combobox if this is the first run
            /////////////////////////////////////////////////
            if(cbDrives.Items.Count <= 0)
	 	{
				// Choose the drive to show first. The loop walks backwards, so searchC ends up as
				// the first drive in list order that compares at or above "c:\". For example, with
				// a:\, c:\ and d:\ it picks c:\, and with only a:\ and d:\ it picks d:\. If no
				// drive qualifies, searchC stays "c:\", and the fallback below selects the first
				// entry.
				string[] drvList = Directory.GetLogicalDrives();
				string searchC = @"c:\";
                for (int i = (drvList.Length)-1; i >= 0 ; i--)
                {
                    if (drvList[i].ToLower().CompareTo(@"c:\") >= 0)
                    {
                        searchC = drvList[i].ToLower();
                    }
                }
                                    
                for (int i = 0; i < drvList.Length; i++)
                {
                    String drive = drvList[i];
                    
                    cbDrives.Items.Add(drive);
                    if (selectedDrive == -1 && drive.ToLower().CompareTo(searchC) == 0)
                    {                    
                        // Setting SelectedIndex raises SelectedIndexChanged, which fills the local
                        // view with the chosen drive's contents.
                        cbDrives.SelectedIndex = i;
                        selectedDrive = i;
                    }
                } 
                // If no drive matched, index 0 is selected. When the match is already at index 0,
                // setting it again does not change the index and raises no second event.
                if (cbDrives.SelectedIndex <= 0)
                {
                    cbDrives.SelectedIndex = 0;
                }
			}
        }
        
	//Method controls the combobox onSelectedItemChanged event
	  		
        private void CbDrives_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // SelectedItem is null when nothing is selected, and ToString then throws. That case,
            // and any listing error, lands in the catch, which logs in red and empties the local
            // view.
            try
            {
                // Retrieves the selected drive
                localPath =  cbDrives.SelectedItem.ToString();
                LC.GetListView(localPath);
                Console.WriteLine(localPath);
            }
            catch(Exception err)
            {                      
			pro_win("* " + err.Message, Color.Red);
                // The list is emptied so it never shows contents from a previously selected drive.
                FtpLocalControl.LocalView.Items.Clear();  
            }
        }
         
	//Defines onPoppup events.  These are dependent on the number of items selected e.g.
	//If user is housing more than one item in the selected list for the menu that is chosen
	//certain items will be set visible if not Deleted, Renamed, and Moved for example.
	
	private void PopupMenuR_Click(object sender, EventArgs e)
        {
            // Items are first shown with remote actions disabled, then enabled only when
            // FA.IsFtpReady() returns true. If the check throws, everything stays visible but
            // disabled, so the menu never offers actions without a ready connection.
            if (contextR.SourceControl is ListView)
            {
                 transferR.Visible = true;
			     transferR.Enabled = false;
                 separatorR.Visible = true;
                 deleteR.Visible = true;
			     deleteR.Enabled = false;
			     renameR.Visible = true;
			     renameR.Enabled = false;
                 separator1R.Visible = true;
                 makefolderR.Visible = true;
			     makefolderR.Enabled = false;
                 changefolderR.Visible = true;	
			     changefolderR.Enabled = false;
				 
				 try
				 {
				    if(FA.IsFtpReady())
				    {				 
                       transferR.Visible = true;
					   transferR.Enabled = true;
					   separatorR.Visible = true;
					   deleteR.Visible = true;
					   deleteR.Enabled = true;
                       renameR.Visible = true;
					   renameR.Enabled = true;
					   separator1R.Visible = true;
					   makefolderR.Visible = true;
					   makefolderR.Enabled = true;
					   changefolderR.Visible = true;
					   changefolderR.Enabled = true;					
					}
				}
				catch(Exception)
				{	
				   transferR.Visible = true;
				   transferR.Enabled = false;
				   separatorR.Visible = true;
				   deleteR.Visible = true;
				   deleteR.Enabled = false;
				   renameR.Visible = true;
				   renameR.Enabled = false;
				   separator1R.Visible = true;
				   makefolderR.Visible = true;
				   makefolderR.Enabled = false;
				   changefolderR.Visible = true;
				   changefolderR.Enabled = false;				
				}
			}
		}
				
    	//Defines onPoppup events.  These are dependent on the number of items selected e.g.
	//If user is housing more than one item in the selected list for the menu that is chosen
	//certain items will be set visible if not Deleted, Renamed, and Moved for example.

        private void PopupMenuL_Click(object sender, EventArgs e)
        {
            // Only Transfer depends on the connection state here. Delete and Make Folder are never
            // disabled on the local menu.
            if (contextL.SourceControl is ListView)
            {
				 transferL.Visible = true;
			     transferL.Enabled = false;
                 separatorL.Visible = true;
                 deleteL.Visible = true;
                 separator1L.Visible = true;
                 makefolderL.Visible = true;				
				 try
				 {
				    if(FA.IsFtpReady())
				    {				 
                       transferL.Visible = true;
					   transferL.Enabled = true;
					   separatorL.Visible = true;
					   deleteL.Visible = true;
					   separator1L.Visible = true;
					   makefolderL.Visible = true;					
					}
				}
				catch(Exception)
				{	
				   transferL.Visible = true;
				   transferL.Enabled = false;
				   separatorL.Visible = true;
				   deleteL.Visible = true;
				   separator1L.Visible = true;
				   makefolderL.Visible = true;	   
				}
			}
		}

	//Defines the method which detail what happens when one of the items in the pop up
	//menu items are selected for the RemoteView ListView Component
    
	private static void ContextMenuR_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Dispatch is by the menu item's Text, so renaming a caption in
                // InitializeComponent silently makes that item do nothing here. "Rename" is
                // deliberately a no-op.
                switch (((MenuItem)sender).Text)
                {
                    case "Transfer":
	                TC.RemoteDownload(sender, e);				 
                        break;
                    case "Delete":			
                        RC.RemoteView_Delete_Click(sender, e);					
                        break;
                    case "Rename":
                        break;
                    case "Make Folder":
                        RC.RemoteView_Mkdir_Click(sender, e);                        
                        break;
                    case "Change Folder":
                        RC.RemoteView_Chdir_Click(sender, e);						
                        break;
                    default:
                        break;
                }
            }
            catch(Exception err)
            {
                // Failures from any action are written to the console and to the session log.
                Console.WriteLine(err);
                FC.pro_win("* " + err.Message, Color.Red);
            }     
        }
    	
	//Defines the method which detail what happens when one of the items in the pop up
	//menu items are selected for the LocalView ListView Component
	
	private static void ContextMenuL_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same text-based dispatch as the remote menu. "Change Drive" matches no item in
                // contextL, so that case is only reached by a menu item carrying that caption.
                switch (((MenuItem)sender).Text)
                {
                    case "Transfer":		
	                TC.RemoteUpload(sender, e);	 
                        break;
                    case "Change Drive":				 
                        LC.LocalView_ChangeDrive_Click(sender, e);
                        break;
                    case "Delete":			
                        LC.LocalView_Delete_Click(sender, e);				
                        break;
                    case "Make Folder":
                        LC.LocalView_Mkdir_Click(sender, e);                        
                        break;
                    default:
                        break;
                }
            }
            catch(Exception err)
            {
                Console.WriteLine(err);
                FC.pro_win("* " + err.Message, Color.Red);
            }     
        }
	
	//Defines the Method used when the exit{MenuItem} is selected from the ftp{MenuItem}
	//Closes and Unloads the entire form from active running program	
	
	private static void ExitMenuItem_Click(object sender, System.EventArgs e)
        { 
            // Closing the main form ends its ShowDialog, which returns control to Main.
            form.Close();         
        }
	
	//Defines the Method used when the helphelp{MenuItem} is selected from the help{MenuItem}	
        //Creates a message box with a ReadMe informational message.
            
        private static void HelpMenuItem_Click(System.Object sender, System.EventArgs e)
        {
	    // This is a modal message box; the main window waits until it is dismissed.
	    MessageBox.Show("The Help Function will be available at CSharpFtp v2.0", "CSharpFtp Documention", MessageBoxButtons.OK, MessageBoxIcon.Information);
	}

	//Defines the Method used when the about{MenuItem} is selected from the help{MenuItem}
	//Creates Form with a Close button, and various bits of information about the program.
	//This method creates the secondary form, plus all other items used within the secondary
	//form as well.  These things include a Button, and various labels.

        private static void AboutMenuItem_Click(System.Object sender, System.EventArgs e)
        {
	    aboutForm = new Form();
            aboutForm.Size = new Size(300, 200);
            aboutForm.Text = "About CSharpFTP";
            aboutForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            aboutForm.MaximizeBox = false;
            aboutForm.MinimizeBox = false;
            // The image files are loaded by relative path from the working directory. A missing
            // file throws before the dialog opens.
            aboutForm.BackgroundImage = new Bitmap("helpbg.bmp");
		
	    //Creates the first of Three Labels for the form
	    System.Windows.Forms.Label labelAbout1 = new System.Windows.Forms.Label();
            labelAbout1.Location = new Point(50, 10);
            labelAbout1.Size = new Size(200, 40);
            labelAbout1.BackColor = Color.Transparent;
            labelAbout1.Image = Image.FromFile("csharp.bmp");
	    
	    //Create the second of three labels for the form
	    System.Windows.Forms.Label labelAbout2 = new System.Windows.Forms.Label();
            labelAbout2.Location = new Point(25, 50);
            labelAbout2.Size = new Size(250, 50);
            // The text contains a newline, so the label shows it on two lines.
            labelAbout2.Text = "This copy of CSharpFTP is licensed to: \n Jordan Sample";
            labelAbout2.TextAlign = ContentAlignment.MiddleCenter;
            labelAbout2.BackColor = Color.Transparent; 
            labelAbout2.ForeColor = Color.Khaki;
            labelAbout2.UseMnemonic = true;

	    //Create the third and final label on the form
	    System.Windows.Forms.Label labelAbout3 = new System.Windows.Forms.Label();
            labelAbout3.Location = new Point(50, 100);
            labelAbout3.Size = new Size(200, 45);
            labelAbout3.Text = "Copyright © 2004 SybeTia";
            labelAbout3.TextAlign = ContentAlignment.MiddleCenter;
            labelAbout3.BackColor = Color.Transparent;
            labelAbout3.ForeColor = Color.Khaki;
            labelAbout3.UseMnemonic = true;
        			
	    //Define the properties for the OK button
	    aboutOK.Location = new Point(110, 145);
	    aboutOK.Text = "Close";
            // aboutOK is a single shared button reused by every About dialog, so its handler is
            // removed before it is attached again.
            aboutOK.Click -= new EventHandler(AboutOK_Click);
            aboutOK.Click += new EventHandler(AboutOK_Click);
	
	    //Adds the label controls to the new form
	    aboutForm.Controls.Add(labelAbout1);
            aboutForm.Controls.Add(labelAbout2);
	    aboutForm.Controls.Add(labelAbout3);
            aboutForm.Controls.Add(aboutOK);

	    //Sends the form to front and makes it the active window
	    aboutForm.Activate();

	    //Displays the form as visible accepted inputs and results
	    aboutForm.ShowDialog();
	}

        //Closes and Unloads the about form from the active running program
        private static void AboutOK_Click(object sender, System.EventArgs e)
        { 
            // Only the most recently created About form is closed, since aboutForm is reassigned
            // on each open.
            aboutForm.Close();	    
	}

	//Defines the ToolBar events in which Connect and Disconnect events
	//are evocated from.
	
	private void ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The case numbers are positions in toolBar.Buttons, so they rely on connectTool being
            // added before disconnectTool.
            switch (toolBar.Buttons.IndexOf(e.Button))
            {
                case 0:
                    Connect_Click(sender, e);
                    break;
                case 1:
                    Disconnect_Click(sender, e);
                    break;
                default:
                    break;
            }
        }
	
	//This method creates the Secondary form used for connecting to a remote server
	//This method creates the secondary form, plus all other items used within the secondary
	//form as well.  These things include a three Buttons, three Textboxes and several labels
	
        private void Connect_Click(System.Object sender, System.EventArgs e)
        {	
	    // A new connect form is built on every open, while the textboxes are shared statics, so
	    // values entered earlier reappear until a disconnect clears them.
	    connectForm = new Form();
            connectForm.Size = new Size(400, 200);
            connectForm.Text = "Quick Connect";
            connectForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            connectForm.MaximizeBox = false;
            connectForm.MinimizeBox = false;      

	    //Creates First Label
	    System.Windows.Forms.Label servName = new System.Windows.Forms.Label();
            servName.Text = "&Server or Url:";
            servName.Location = new Point(20, 20);
            servName.Width = 80;
            servName.TextAlign = ContentAlignment.MiddleLeft;
	    servName.UseMnemonic = true;
      
	    //Define first textbox text input
	    serverText.Location = new Point(100, 20);
            serverText.Width = 150;
            serverText.Enabled = true;
      
	    //Creates second Label
	    System.Windows.Forms.Label portLabel = new System.Windows.Forms.Label();
            portLabel.Text = "P&ort:";
            portLabel.Location = new Point(250, 20);
            portLabel.Width = 50;
            portLabel.TextAlign = ContentAlignment.MiddleLeft;
	    portLabel.UseMnemonic = true;

	    //Creates second textbox text input
	    portText.Location = new Point(300, 20);
            portText.Width = 50;
            portText.Enabled = true;

	    //Create third label
	    System.Windows.Forms.Label userName = new System.Windows.Forms.Label();
            userName.Text = "&User Name:";
            userName.Location = new Point(20, 50);
            userName.Width = 80;
            userName.TextAlign = ContentAlignment.MiddleLeft;
            userName.UseMnemonic = true;      

	    //Creates third textbox text input
	    userText.Location = new Point(100, 50);
            userText.Width = 150;
            userText.Enabled = true;

	    //Creates fourth label
	    System.Windows.Forms.Label passLabel = new System.Windows.Forms.Label();
            passLabel.Text = "&Password:";
            passLabel.Location = new Point(20, 80);
            passLabel.Width = 80;
            passLabel.TextAlign = ContentAlignment.MiddleLeft;
	    passLabel.UseMnemonic = true;   
      
	    //Creates fourth textbox text input as password style {*}
	    passText.Location = new Point(100, 80);
            passText.Width = 250;
            passText.Enabled = true;
	    // The password is masked on screen only. pro_pass still returns the plain text.
	    passText.PasswordChar = '*';
      
	    //Creates button objects for use on this form
	    Button OK = new Button();
            Button Cancel = new Button();

	    //Defines the properties for the first button {OK}
	    OK.Location = new Point(120, 130);
	    OK.Text = "Connect";
            OK.Click += new EventHandler(ConnectOK_Click);
        
	    //Defines the properties for the second button {Cancel/Close}
	    Cancel.Location = new Point(220, 130);
	    Cancel.Text = "Close";
            Cancel.Click += new EventHandler(ConnectCancel_Click);
                                      
	    //Addes all created controls {labels, textboxes, and buttons} to the new form
            connectForm.Controls.Add(servName);
            connectForm.Controls.Add(serverText);
            connectForm.Controls.Add(portLabel);
            connectForm.Controls.Add(portText);
            connectForm.Controls.Add(userName);
            connectForm.Controls.Add(userText);
            connectForm.Controls.Add(passLabel);
            connectForm.Controls.Add(passText);
            connectForm.Controls.Add(OK);
            connectForm.Controls.Add(Cancel);   	    

	    //Sends the form to front and makes it the active window
	    connectForm.Activate();

	    //Displays the form as visible accepted inputs and results
	    connectForm.ShowDialog();        
        }

		//Defines events methods for each respective controller on the connection form	
	    
	private void ConnectOK_Click(object sender, System.EventArgs e)
        {
	    // Any exception from connecting, including an unparsable port, is reported with its own
	    // message, and the dialog stays open so the user can retry.
	    FtpAccess login = new FtpAccess();
	    try 
	    {
		// The dialog closes only after Connect_Protocol returns without throwing.
		login.Connect_Protocol(pro_ser(), pro_port()); 	
		connectForm.Close();        
	    }
	    catch(Exception err)
	    {
	    	pro_win("* " + err.Message, Color.Red);	    
	    }
	}
	
	private static void ConnectCancel_Click(object sender, System.EventArgs e)
        {  
            // Closing ends ShowDialog in Connect_Click without connecting.
            connectForm.Close();
        }
        
	//Defines the Method used when the Disconnect button or Menu item is selected.
    	//Disconnects from the server and clears the textboxes on the main form in 
	//preparation to connect to another or the same server. 

	public static void Disconnect_Click(System.Object sender, System.EventArgs e)
        {
	    FtpAccess Logoff = new FtpAccess();
	    try {
	    	// The fields and the remote view are cleared only when SysClose succeeds. On failure
	    	// the entered connection details remain.
	    	Logoff.SysClose();
            	// The server name is read before the textbox is cleared below, so the log shows
            	// which server was left.
            	FC.pro_win("Logged Off: " + serverText.Text, Color.DarkGreen);	
            	RC.Refresh();

	    	serverText.Text = "";
	    	portText.Text = "";
    	    	userText.Text = "";
    	    	passText.Text = "";
	    	}		
	    catch(Exception) {
		FC.pro_win("* Not connected", Color.Red);		
		}
	 }
	
	//Defines the method used when the Refresh button on the form is selected.
	//The method refreshes the contents of both the local and remote ListView
	//contents.
    	
	private static void Refresh_Click(object sender, System.EventArgs e)   
       	{
     	    try
            {
                // Local is refreshed first, so it is refreshed even when the remote refresh throws
                // without a connection; the exception is logged.
                LC.LocalView_Refresh_Click(sender, e);
                RC.RemoteView_Refresh_Click(sender, e);
            }
            catch(Exception err)
            {
                FC.pro_win("* " + err.Message, Color.Red);
            }    
        }                
    
}//End of FtpClient

}//End of Ftp namespace
