/*
 * Provides a Windows Forms window that runs a chosen XML source through a list of XSL stylesheets,
 * each writing to its own output file, and that can save and reload this setup as an XML status
 * file. The shared Status object stato holds the source path and a Hashtable of XmlUtilityCheck
 * entries keyed by output path. xslList shows one row per entry, and resultList shows one row per
 * finished transformation. On load, config.xml names the status file to restore, and loading or
 * saving a status through the menu writes that name back. Rows and entries are linked only by the
 * output path, rebuilt from columns 2 and 3, and by the hash code kept in the hidden column 4, so
 * every method that builds rows must keep that column layout.
 */
namespace GuiXCC
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml;

	using XmlLib;

	public class MainForm : System.Windows.Forms.Form
    {
	    /// <summary>
	    /// Created in MainForm_Load and later handlers assume it is set; its Xsls table holds the
	    /// transformations, and xslList only mirrors it.
	    /// </summary>
	    private Status stato = null;
	    private MainMenu mainMenu1;
	    private System.Windows.Forms.OpenFileDialog openFileXml;
	    private System.Windows.Forms.SaveFileDialog saveFileOut;
	    private System.Windows.Forms.OpenFileDialog openFileXsl;
	    private Label label4;
	    private Label label2;
	    private Label label1;
	    private TextBox pathXml;
	    private MenuItem menuItem1;
	    private MenuItem menuItem2;
	    private MenuItem menuItem3;
	    private MenuItem menuItem4;
	    private MenuItem menuItem5;
	    private ToolBar toolBar1;
	    private System.Windows.Forms.ImageList iconeResult;
	    private ToolBarButton openXml;
	    private ToolBarButton openXsl;
	    private ToolBarButton cancel;
	    private ToolBarButton close;
	    private ToolBarButton transform;
	    private System.Windows.Forms.ImageList iconeToolbar;
	    private ToolBarButton separator1;
	    private ToolBarButton separator2;
	    private ListView xslList;
	    private ColumnHeader nameColumnHeader;
	    private ColumnHeader pathColumnHeader;
	    private ColumnHeader outNameColumnHeader;
	    private ColumnHeader outPathColumnHeader;
	    private ListView resultList;
	    private ColumnHeader columnHeader1;
	    private ColumnHeader columnHeader2;
	    private ColumnHeader columnHeader3;
	    /// <summary>
	    /// Width 0 in the designer hides this column; saveStatus reads it to match checked rows
	    /// with table entries.
	    /// </summary>
	    private ColumnHeader hashColumnHeader;
	    /// <summary>
	    /// Full path of config.xml beside the executable, set in MainForm_Load; SaveConfig stores
	    /// the current status file name in it.
	    /// </summary>
	    private String configFile = "";
	    private MenuItem menuItem6;
	    private OpenFileDialog openStatusDialog;
	    private System.Windows.Forms.ErrorProvider errorProvider1;
	    private Button remXslButton;
	    private SaveFileDialog saveStatusDialog;
	    private Label label3;
	    private MenuItem menuItem7;
	    private Button button1;
	    /// <summary>
	    /// Required designer variable.
	    /// </summary>
	    private System.ComponentModel.IContainer components = null;
        #region Costruttori e Distruttori
        public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are released only on explicit disposal; both image lists
			// were created inside that container.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.openFileXml = new System.Windows.Forms.OpenFileDialog();
			this.saveFileOut = new System.Windows.Forms.SaveFileDialog();
			this.openFileXsl = new System.Windows.Forms.OpenFileDialog();
			this.iconeResult = new System.Windows.Forms.ImageList(this.components);
			this.xslList = new System.Windows.Forms.ListView();
			this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.pathColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.outNameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.outPathColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.hashColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.pathXml = new System.Windows.Forms.TextBox();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.openXml = new System.Windows.Forms.ToolBarButton();
			this.openXsl = new System.Windows.Forms.ToolBarButton();
			this.cancel = new System.Windows.Forms.ToolBarButton();
			this.separator1 = new System.Windows.Forms.ToolBarButton();
			this.transform = new System.Windows.Forms.ToolBarButton();
			this.separator2 = new System.Windows.Forms.ToolBarButton();
			this.close = new System.Windows.Forms.ToolBarButton();
			this.iconeToolbar = new System.Windows.Forms.ImageList(this.components);
			this.resultList = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.openStatusDialog = new System.Windows.Forms.OpenFileDialog();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.remXslButton = new System.Windows.Forms.Button();
			this.saveStatusDialog = new System.Windows.Forms.SaveFileDialog();
			this.label3 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem4});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem7,
																					  this.menuItem2,
																					  this.menuItem3,
																					  this.menuItem6});
			this.menuItem1.Text = "File";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.menuItem2.Text = "Save current status as...";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
			this.menuItem3.Text = "Load status";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 3;
			this.menuItem6.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.menuItem6.Text = "Exit";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem5});
			this.menuItem4.Text = "?";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 0;
			this.menuItem5.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.menuItem5.Text = "about";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// openFileXml
			// 
			this.openFileXml.DefaultExt = "xml";
			this.openFileXml.Filter = "Xml Files (*.xml)|*.xml|All Files (*.*)|*.*";
			this.openFileXml.Title = "Select the xml source";
			// 
			// saveFileOut
			// 
			this.saveFileOut.Title = "Save as...";
			// 
			// openFileXsl
			// 
			this.openFileXsl.DefaultExt = "xsl";
			this.openFileXsl.Filter = "Xsl Files (*.xsl)|*.xsl|All Files (*.*)|*.*";
			this.openFileXsl.Title = "Select the style";
			// 
			// iconeResult
			// 
			this.iconeResult.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.iconeResult.ImageSize = new System.Drawing.Size(16, 16);
			this.iconeResult.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconeResult.ImageStream")));
			this.iconeResult.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// xslList
			// 
			this.xslList.AllowColumnReorder = true;
			this.xslList.BackColor = System.Drawing.SystemColors.Window;
			this.xslList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.xslList.CheckBoxes = true;
			this.xslList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.nameColumnHeader,
																					  this.pathColumnHeader,
																					  this.outNameColumnHeader,
																					  this.outPathColumnHeader,
																					  this.hashColumnHeader});
			this.xslList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
			this.xslList.ForeColor = System.Drawing.SystemColors.WindowText;
			this.xslList.FullRowSelect = true;
			this.xslList.GridLines = true;
			this.xslList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.xslList.Location = new System.Drawing.Point(8, 134);
			this.xslList.MultiSelect = false;
			this.xslList.Name = "xslList";
			this.xslList.Size = new System.Drawing.Size(520, 144);
			this.xslList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.xslList.TabIndex = 35;
			this.xslList.View = System.Windows.Forms.View.Details;
			this.xslList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.xslList_ItemCheck);
			// 
			// nameColumnHeader
			// 
			this.nameColumnHeader.Text = "name";
			this.nameColumnHeader.Width = 100;
			// 
			// pathColumnHeader
			// 
			this.pathColumnHeader.Text = "path";
			this.pathColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.pathColumnHeader.Width = 160;
			// 
			// outNameColumnHeader
			// 
			this.outNameColumnHeader.Text = "output name";
			this.outNameColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.outNameColumnHeader.Width = 100;
			// 
			// outPathColumnHeader
			// 
			this.outPathColumnHeader.Text = "output path";
			this.outPathColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.outPathColumnHeader.Width = 160;
			// 
			// hashColumnHeader
			// 
			this.hashColumnHeader.Text = "hash code";
			this.hashColumnHeader.Width = 0;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.RoyalBlue;
			this.label4.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold);
			this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label4.Location = new System.Drawing.Point(8, 113);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(520, 18);
			this.label4.TabIndex = 27;
			this.label4.Text = "XSL Files";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold);
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label2.Location = new System.Drawing.Point(8, 200);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 24);
			this.label2.TabIndex = 26;
			this.label2.Text = "Result";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.RoyalBlue;
			this.label1.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold);
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(8, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 20);
			this.label1.TabIndex = 24;
			this.label1.Text = "XML Source";
			// 
			// pathXml
			// 
			this.pathXml.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pathXml.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.pathXml.ForeColor = System.Drawing.Color.Red;
			this.pathXml.Location = new System.Drawing.Point(104, 72);
			this.pathXml.Name = "pathXml";
			this.pathXml.Size = new System.Drawing.Size(400, 20);
			this.pathXml.TabIndex = 22;
			this.pathXml.Text = "";
			this.pathXml.TextChanged += new System.EventHandler(this.pathXml_TextChanged);
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.openXml,
																						this.openXsl,
																						this.cancel,
																						this.separator1,
																						this.transform,
																						this.separator2,
																						this.close});
			this.toolBar1.ButtonSize = new System.Drawing.Size(40, 25);
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.iconeToolbar;
			this.toolBar1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(536, 59);
			this.toolBar1.TabIndex = 36;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// openXml
			// 
			this.openXml.ImageIndex = 0;
			this.openXml.Text = "source";
			this.openXml.ToolTipText = "Open the xml source";
			// 
			// openXsl
			// 
			this.openXsl.Enabled = false;
			this.openXsl.ImageIndex = 1;
			this.openXsl.Text = "xsl";
			this.openXsl.ToolTipText = "Add a new xsl Transformation";
			// 
			// cancel
			// 
			this.cancel.ImageIndex = 2;
			this.cancel.Text = "cancel";
			this.cancel.ToolTipText = "Cancel all";
			// 
			// separator1
			// 
			this.separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// transform
			// 
			this.transform.Enabled = false;
			this.transform.ImageIndex = 3;
			this.transform.Text = "transfom";
			this.transform.ToolTipText = "Transform the selected items";
			// 
			// separator2
			// 
			this.separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// close
			// 
			this.close.ImageIndex = 4;
			this.close.Text = "exit";
			this.close.ToolTipText = "Exit from the program";
			// 
			// iconeToolbar
			// 
			this.iconeToolbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.iconeToolbar.ImageSize = new System.Drawing.Size(32, 32);
			this.iconeToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconeToolbar.ImageStream")));
			this.iconeToolbar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// resultList
			// 
			this.resultList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.resultList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.columnHeader1,
																						 this.columnHeader2,
																						 this.columnHeader3});
			this.resultList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
			this.resultList.FullRowSelect = true;
			this.resultList.GridLines = true;
			this.resultList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.resultList.Location = new System.Drawing.Point(8, 339);
			this.resultList.MultiSelect = false;
			this.resultList.Name = "resultList";
			this.resultList.Size = new System.Drawing.Size(520, 128);
			this.resultList.SmallImageList = this.iconeResult;
			this.resultList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.resultList.TabIndex = 38;
			this.resultList.View = System.Windows.Forms.View.Details;
			this.resultList.SelectedIndexChanged += new System.EventHandler(this.resultList_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "result";
			this.columnHeader1.Width = 64;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "message";
			this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader2.Width = 210;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "exception";
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader3.Width = 195;
			// 
			// openStatusDialog
			// 
			this.openStatusDialog.Filter = "XML files (*.xml)|*.xml";
			this.openStatusDialog.ReadOnlyChecked = true;
			this.openStatusDialog.Title = "Select the status...";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// remXslButton
			// 
			this.remXslButton.Enabled = false;
			this.remXslButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.remXslButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.remXslButton.Location = new System.Drawing.Point(456, 280);
			this.remXslButton.Name = "remXslButton";
			this.remXslButton.Size = new System.Drawing.Size(72, 23);
			this.remXslButton.TabIndex = 37;
			this.remXslButton.Text = "remove xsl";
			this.remXslButton.Click += new System.EventHandler(this.remXslButton_Click);
			// 
			// saveStatusDialog
			// 
			this.saveStatusDialog.Filter = "Xml Files (*.xml)|*.xml|All Files (*.*)|*.*";
			this.saveStatusDialog.Title = "Save current status as...";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.RoyalBlue;
			this.label3.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold);
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(8, 317);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(520, 18);
			this.label3.TabIndex = 39;
			this.label3.Text = "Transformation result";
			// 
			// button1
			// 
			this.button1.Enabled = false;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.button1.Location = new System.Drawing.Point(456, 470);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 23);
			this.button1.TabIndex = 40;
			this.button1.Text = "clear result";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 0;
			this.menuItem7.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItem7.Text = "Save";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(536, 499);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.resultList);
			this.Controls.Add(this.remXslButton);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.xslList);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pathXml);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "XML Control Center";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
			this.ResumeLayout(false);

		}
		#endregion
		#region Entry-Point
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop until the window closes.
			Application.Run(new MainForm());
		}
	    #endregion

	    private void MainForm_Load(object sender, EventArgs e)
	    {
		    // ShowDialog blocks, so the status is loaded only after the splash window is closed.
		    splash sp = new splash();
		    sp.ShowDialog();
		    sp.Activate();
		    try
		    {
			    configFile = System.Windows.Forms.Application.StartupPath + "\\config.xml";
			    // A non-null result is read as the path of the last status file, which is both
			    // given to Status and loaded by CaricaStato; null means no status was recorded.
			    string stat=ConfigXMLApplication.LoadConfig(configFile);
			    if (stat!=null)
			    {
				    stato=new Status(stat);
				    CaricaStato(stat);
			    }
			    else
			    {
				    // Only the path is set here and no file is read, so the lists start empty and
				    // Save writes to default.xml.
				    stato=new Status(System.Windows.Forms.Application.StartupPath + "\\default.xml");
			    }
		    }
		    catch(System.Xml.XmlException exc)
		    {
			    // A broken config.xml records no status: the default one is used.
			    MessageBox.Show("Error on config.xml file! "+exc);
			    stato=new Status(System.Windows.Forms.Application.StartupPath + "\\default.xml");
		    }
	    }

	    private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
	    {
		    // The indices follow the order of toolBar1.Buttons. Indices 3 and 5 are separators and
		    // have no action. Reordering the buttons requires changing these cases.
		    switch (toolBar1.Buttons.IndexOf(e.Button))
		    {
			    case 0:openXmlAction();break;
			    case 1:openXslAction();break;
			    case 2:cancelAction();break;
			    case 4:transformAction();break;
			    case 6:closeAction();break;
		    }
	    }

	    /// <summary>
	    /// Clearing pathXml fires pathXml_TextChanged, which disables the xsl and transform
	    /// buttons; the table is then emptied so rows and entries stay in step.
	    /// </summary>
	    private void cancelAction()
	    {
		    pathXml.Text="";
		    resultList.Items.Clear();
		    xslList.Items.Clear();
		    stato.Xsls.Clear();
		    transform.Enabled=false;
	    }


	    private void transformAction()
	    {
		    this.Cursor = Cursors.WaitCursor;
		    foreach (object it in xslList.CheckedItems)
		    {
			    ListViewItem t=it as ListViewItem; 
			    // Rebuilds the key that saveOutAction stored the entry under, the output path,
			    // from the directory in column 3 and the file name in column 2.
			    string path=System.IO.Path.Combine(t.SubItems[3].Text,t.SubItems[2].Text);
			    // Example: a row with output name a.html in directory C:\out gives the key
			    // C:\out\a.html, the same string as PathResult when the save dialog returned that
			    // full path.
			    XmlLib.XmlUtility xsl=(XmlLib.XmlUtility)stato.Xsls[path];
			    // The current source is copied into each entry just before Transform, so an entry
			    // added or loaded under an older source uses the one shown now; outcomes reach
			    // resultList through OnFinishTrans, subscribed on every entry.
			    xsl.PathXML=pathXml.Text;
			    xsl.Transform();						
		    }
		    this.Cursor = Cursors.Arrow;
	    }
	    /// <summary>
	    /// select a new Xml source file
	    /// </summary>
	    private void openXmlAction()
	    {
		    // Show the dialog and get result.
		    DialogResult result = openFileXml.ShowDialog(); 
		    // Only OK changes the source; assigning pathXml.Text fires pathXml_TextChanged, which
		    // checks that the file exists and enables the other actions.
		    switch (result)
		    {
			    case DialogResult.OK:
			    {
				    pathXml.Text=openFileXml.FileName;				
				    break;
			    }
		    }
	    }


	    private void openXslAction()
	    {
		    // Show the dialog and get result.
		    DialogResult result = openFileXsl.ShowDialog(); 
		    switch (result)
		    {
			    case DialogResult.OK:
			    {
			        // saveOutAction reads openFileXsl.FileName, so it must run after this dialog
			        // returns OK; cancelling the output dialog then adds nothing.
			        saveOutAction();
				    break;
			    }
		    }
	    }

	    private void saveOutAction()
	    {
		    // select xsl result file
		    DialogResult result=saveFileOut.ShowDialog();
		    if (result.Equals(DialogResult.OK))	
		    {	
				// The entry takes the current source, the chosen stylesheet and the output file;
				// its Check value becomes the initial check state of the new row.
				XmlUtilityCheck xsl=new XmlUtilityCheck(pathXml.Text,openFileXsl.FileName,saveFileOut.FileName,false);
				xsl.trasformazione+= new XmlLib.XmlUtility.XmlEventHandler(this.OnFinishTrans);
				if (stato.Xsls==null) stato.Xsls=new Hashtable();
				// One row and one entry for each output path: a second stylesheet for an output
				// already listed is not added.
				if (stato.Xsls.Contains(xsl.PathResult))
					return;
				// Keyed by PathResult, which transformAction and remXslButton_Click rebuild from
				// the row's columns 3 and 2.
				stato.Xsls.Add(xsl.PathResult,xsl);			

				//resetta la lista dei risultati
				resultList.Items.Clear();
				
				//inserisci gli elementi nel listView
				ListViewItem item=new ListViewItem(System.IO.Path.GetFileName(xsl.PathXSL));
				item.Checked=xsl.Check;
				item.SubItems.Add(System.IO.Path.GetDirectoryName(xsl.PathXSL));
				item.SubItems.Add(System.IO.Path.GetFileName(xsl.PathResult));
				item.SubItems.Add(System.IO.Path.GetDirectoryName(xsl.PathResult));
				// xslList sorts rows by name, so row order differs from table order; this hidden
				// hash column lets saveStatus find the row for an entry.
				item.SubItems.Add(""+xsl.GetHashCode());
				xslList.Items.Add(item);
		    }
	    }

	    /// <summary>
	    /// Environment.Exit ends the process at once with code 0, without saving the status.
	    /// </summary>
	    private void closeAction()
	    {
		    // close the application
		    System.Environment.Exit (0);
	    }


		private void OnFinishTrans(object sender, XmlLib.XmlEventArgs e)
		{
			// resultList_SelectedIndexChanged reads this layout back: column 0 holds OK or ERROR,
			// and column 2 holds the exception text, which stays empty on success. Images 0 and 1
			// come from iconeResult.
			if (e.Result)
			{
				ListViewItem item=new ListViewItem("OK");
				item.ImageIndex=0;
				item.SubItems.Add(e.Message);
				item.SubItems.Add("");
				item.BackColor=Color.SpringGreen;
				resultList.Items.Add(item);
			}
			else
			{
				ListViewItem item=new ListViewItem("ERROR");
				item.ImageIndex=1;
				item.SubItems.Add(e.Message);
				item.SubItems.Add(e.MessageException);
				item.BackColor=Color.Salmon;
				resultList.Items.Add(item);
			}			
            button1.Enabled=true;
		}

	    private void remXslButton_Click(object sender, System.EventArgs e)
	    {
	        foreach (object it in xslList.CheckedItems)
	        {
	            ListViewItem t=it as ListViewItem; 
	            xslList.Items.RemoveAt(xslList.Items.IndexOf(t));
	            // Same key as in transformAction: the output directory from column 3 joined with
	            // the file name from column 2.
	            string path=System.IO.Path.Combine(t.SubItems[3].Text,t.SubItems[2].Text);
	            stato.Xsls.Remove(path);
	        }
	    }

	    private void resultList_SelectedIndexChanged(object sender, System.EventArgs e)
	    {
		    ListView lv = (ListView)sender;
		    ListView.SelectedListViewItemCollection sic= lv.SelectedItems;
		    foreach (ListViewItem itemSelected in sic)
		    {
			    // MultiSelect is false, so at most one row is inspected; an OK row, or an ERROR
			    // row without exception text, opens nothing.
			    if (!itemSelected.SubItems[0].Text.Equals("OK") &&
					!itemSelected.SubItems[2].Text.Equals(""))
				{
				    MessageBox.Show(itemSelected.SubItems[2].Text,"Exception");
				}
		    }	
	    }

	    private void pathXml_TextChanged(object sender, System.EventArgs e)
	    {
			// Three cases: empty text disables both buttons and shows no error icon; an existing
			// file enables them and copies the path into stato; any other text shows the error
			// icon. The handler runs on every keystroke, so a path being typed is flagged until it
			// is complete.
			if(pathXml.Text.Length > 0)
			{
			    if (System.IO.File.Exists(pathXml.Text))
			    {
				    openXsl.Enabled=true;
			        transform.Enabled=true;
				    errorProvider1.SetError(pathXml, null);
				    // TextChanged can fire before MainForm_Load has created stato.
				    if (stato!=null)
				        stato.PathXML=pathXml.Text;
			    }
			    else
			    {
				    errorProvider1.SetError(pathXml, "this file not exist! ");
				    openXsl.Enabled = false;
				    transform.Enabled=false;
			    }
			}
		    else
		    {                
			    openXsl.Enabled = false;
			    transform.Enabled=false;
		        errorProvider1.SetError(pathXml, null);
		    }
	    }

	    private void xslList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
	    {
		    // ItemCheck fires before the check state changes, so CheckedItems still holds the old
		    // set and the new state comes from e.NewValue. Example: with two rows checked,
		    // unchecking one sees Count 2 and keeps both buttons on; with one row checked,
		    // unchecking it sees Count 1 and Unchecked and turns them off.
		    if (xslList.CheckedItems.Count>0 || e.NewValue.Equals(CheckState.Checked))
		    {
				transform.Enabled=true;
			    remXslButton.Enabled=true;
		    }
		    if (xslList.CheckedItems.Count==1 && CheckState.Unchecked.Equals(e.NewValue))
		    {
				transform.Enabled=false;
			    remXslButton.Enabled=false;
		    }		
	    }

	    private void menuItem5_Click(object sender, System.EventArgs e)
	    {
			aboutForm ab=new aboutForm();
			ab.ShowDialog();
			ab.Activate();
	    }

	    private void MainForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
	    {
		    // MainForm_DragEnter accepts only FileDrop data, so the dropped paths arrive as a
		    // string array; setting pathXml.Text runs the same validation as typing.
		    String[] fileNames = (String[])e.Data.GetData(DataFormats.FileDrop);
		    foreach (string s in fileNames)
		    {
			    // A name ending in ".xml", in any case, is taken. Only the first match is used.
			    if (s.ToLower(System.Globalization.CultureInfo.InvariantCulture).EndsWith(".xml"))
			    {
				    pathXml.Text=s;
				    break;
			    }
		    }
	    }

	    private void MainForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
	    {
		    // For any other data Effect stays None, so the drop is refused and MainForm_DragDrop
		    // is not called.
		    if(e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
			    e.Effect = DragDropEffects.All;
	    }

	    private void menuItem6_Click(object sender, System.EventArgs e)
	    {
		    System.Environment.Exit (0);		
	    }

	    private void menuItem3_Click(object sender, System.EventArgs e)
	    {
		    DialogResult result = openStatusDialog.ShowDialog(); 
		    switch (result)
		    {
				case DialogResult.OK:
				{
					this.Cursor = Cursors.WaitCursor;
					// CaricaStato shows its own errors, so the file name is recorded in config.xml
					// for the next start after either outcome.
					CaricaStato(openStatusDialog.FileName);
					ConfigXMLApplication.SaveConfig(configFile,openStatusDialog.FileName);
					this.Cursor = Cursors.Arrow;					
					break;
		        }
		    }
	    }

	    private void CaricaStato(String path)
	    {
		    try
		    {
				// Set first so that LoadStatus reads the chosen file, and so that the error
				// message and a later Save use it.
				stato.PathFileStatus=path;
		        // The rows are cleared with the table, so a failed load leaves neither.
		        stato.Xsls.Clear();
				xslList.Items.Clear();
				stato.LoadStatus();
				// Entries read back from the file need the handler again so their results keep
				// reaching resultList; null values are skipped.
				foreach (Object x in stato.Xsls.Values)
				{
					XmlUtilityCheck t=(XmlUtilityCheck)x;
					if (t!=null)
						t.trasformazione+= new XmlLib.XmlUtility.XmlEventHandler(this.OnFinishTrans);
				}
				// Setting the text runs pathXml_TextChanged, which validates the loaded source and
				// copies it back into stato.PathXML.
				pathXml.Text=stato.PathXML;

		        foreach(Object x in stato.Xsls.Values)
		        {
		            XmlUtilityCheck xsl=x as XmlUtilityCheck;
		            // Built with the same five columns as in saveOutAction, because
		            // transformAction, remXslButton_Click and saveStatus read columns 2, 3 and 4.
		            ListViewItem item=new ListViewItem(System.IO.Path.GetFileName(xsl.PathXSL));
		            item.Checked=xsl.Check;
		            item.SubItems.Add(System.IO.Path.GetDirectoryName(xsl.PathXSL));
		            item.SubItems.Add(System.IO.Path.GetFileName(xsl.PathResult));
		            item.SubItems.Add(System.IO.Path.GetDirectoryName(xsl.PathResult));
		            item.SubItems.Add(""+xsl.GetHashCode());
		            xslList.Items.Add(item);
		        }
		    }
		    catch(Exception ex)
		    {
				MessageBox.Show("Error on Status loading: "+stato.PathFileStatus+" "+ex);
		    }
	    }


	    private void menuItem2_Click(object sender, System.EventArgs e)
	    {
		    DialogResult result = saveStatusDialog.ShowDialog();
		    if (result==DialogResult.OK && stato.Xsls !=null)
		    {	
				// Writes the file and makes it the status loaded at the next start;
				// stato.PathFileStatus is not changed, so a later Save still goes to the previous
				// status file.
				saveStatus(saveStatusDialog.FileName);
			    ConfigXMLApplication.SaveConfig(configFile,saveStatusDialog.FileName);
		    }
	    }

        private void button1_Click(object sender, System.EventArgs e)
        {
            resultList.Items.Clear();
        }

	    private void menuItem7_Click(object sender, System.EventArgs e)
	    {
	        // The save goes to the current status file: the last one loaded, else the default
	        // status file.
	        if (xslList.Items.Count!=0)
	            saveStatus(stato.PathFileStatus);
	    }

	    private void saveStatus(String filename)
	    {
		    XmlDocument doc=new XmlDocument();
		    // The empty encoding and standalone arguments leave those attributes out, so the
		    // declaration carries only version 1.0.
		    XmlNode node = doc.CreateXmlDeclaration("1.0","","");
		    doc.AppendChild(node);
		    // Produces status, then xmlsource with the source path, then one trans element per
		    // entry with a checked attribute and xsl and out children.
		    XmlElement stat=doc.CreateElement("status");
		    XmlElement pathXMLSource=doc.CreateElement("xmlsource");
		    // The source is taken from the text box, not from stato.
		    pathXMLSource.InnerText= pathXml.Text;
			stat.AppendChild(pathXMLSource);

		    foreach (Object x in stato.Xsls.Values)
		    {
		        XmlUtilityCheck xsl=x as XmlUtilityCheck;
		        XmlElement xslele=doc.CreateElement("trans");
				// Check is reset and set again only when a checked row carries this entry's hash
				// code, so an unchecked row saves as False and the live entry keeps the new value;
				// bool.ToString writes True or False.
				xsl.Check=false;
		            foreach (Object checket in xslList.CheckedItems)
		            {
						ListViewItem item=checket as ListViewItem;
						string s=item.SubItems[4].Text;
						if (s.Equals(""+xsl.GetHashCode()))
						{
							xsl.Check=item.Checked;
						}
		            }
			    xslele.SetAttribute("checked",xsl.Check.ToString());
		        XmlElement pathXsl=doc.CreateElement("xsl");
		        XmlText path=doc.CreateTextNode(xsl.PathXSL);
		        pathXsl.AppendChild(path);
		        XmlElement pathOut=doc.CreateElement("out");
		        XmlText pato=doc.CreateTextNode(xsl.PathResult);
		        pathOut.AppendChild(pato);

				xslele.AppendChild(pathXsl);
				xslele.AppendChild(pathOut);
				stat.AppendChild(xslele);
		    }

		    doc.AppendChild(stat);
		    // Save replaces any existing file of that name.
		    doc.Save(filename);
		}

    }
}
