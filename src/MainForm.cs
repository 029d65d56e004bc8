/*
 * Main window of a programmer for target chips. It holds one hex image in memory, shows it as
 * read-only rich text, and moves it between a hex file and a target reached over a serial bus.
 * Identify, erase and run talk to the bus directly on the UI thread through WBus and BusTarget.
 * Download, upload, verify and the task list are handed to the MainThread object as an action code
 * plus a modal ProgressForm. The auto-reload thread is paused around each such operation and calls
 * back through Invoke. Every settings change updates a static Settings value and then re-runs a
 * set*Settings method that rebuilds the menu check marks from it, while three timers poll worker
 * errors, clear the reload marker in the title, close the form after an unattended run and start a
 * task list passed on the command line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Resources;

namespace BumbleBee
{
    /// <summary>
    /// Main program form.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {

        /* lastFileName remembers the last instance the title bar was set. / Is used to stop the continous title bar changes. */
        private string lastFileName = "";

        /* lastTarget remembers the last name of the target which is used. / Is used for target preserves. */
        private string lastTarget = "";

        /* Preserved dialog screen */
        private PreserveForm pform;

        /* Contains the opened hex file image */
        private HexImage image;

        /* Recently used files container object */
        private RecentlyUsedFiles ruf;

        /* Recently used files menu items */
        private ArrayList rufmi;

        /* This is the device column menu item in the set menu. */
        private ToolStripColumnHolder menuDevices;

        /* Main thread */
        private MainThread mt;

		/* Auto reload thread */
		private AutoReloadThread art;

        /* When the reload display counter is higher than 0, the display is showing the file has been reloaded */
        private int reloadDisplayCounter = 0;

        // close this
        private bool closethis = false;

        // these are for printing..
        private int currentLine = 0;
        private int currentPage = 1;

        #region Writer Generated Code Management
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the File, Target, Programmer, Settings and Help menus in that order, with merging
        /// switched off.
        /// </summary>
        private MenuStrip menuStrip1;
        /// <summary>
        /// Its first six dropdown items (New, Open, Save, Save As..., Reload and a separator) fix
        /// index 6, where CheckRUF inserts the recent-file entries and from which ChooseRUF counts.
        /// Adding or removing an item ahead of that point shifts both.
        /// </summary>
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem reloadToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem targetToolStripMenuItem;
        private ToolStripMenuItem setToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem identifyToolStripMenuItem;
        private ToolStripMenuItem eraseToolStripMenuItem;
        private ToolStripMenuItem downloadToolStripMenuItem;
        private ToolStripMenuItem uploadToolStripMenuItem;
        private ToolStripMenuItem verifyToolStripMenuItem;
        private ToolStripMenuItem runToolStripMenuItem;
        private ToolStripMenuItem executeListToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem byRegionToolStripMenuItem;
        private ToolStripMenuItem downloadCodeToolStripMenuItem;
        private ToolStripMenuItem downloadDataToolStripMenuItem;
        private ToolStripMenuItem downloadConfigurationToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem uploadCodeToolStripMenuItem;
        private ToolStripMenuItem uploadDataToolStripMenuItem;
        private ToolStripMenuItem uploadConfigurationToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem tTYConsoleToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem verifyCodeToolStripMenuItem;
        private ToolStripMenuItem verifyDataToolStripMenuItem;
        private ToolStripMenuItem verifyConfigurationToolStripMenuItem;
        /// <summary>
        /// Its eight children carry plain numbers from 1200 to 115200 as their text.
        /// setTTYBaudrateSettings and clickedTTYBaudrateSelect parse that text with Int32.Parse, so
        /// each child must stay a ToolStripMenuItem with a numeric text.
        /// </summary>
        private ToolStripMenuItem TTYbaudrateToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripSeparator toolStripMenuItem2;
        /// <summary>
        /// All four console items share TTYStartToolStripMenuItem_Click, which tells them apart by
        /// object reference rather than by text.
        /// </summary>
        private ToolStripMenuItem b6TToolStripMenuItem;
        private ToolStripMenuItem b6IToolStripMenuItem;
        private ToolStripMenuItem aUXTToolStripMenuItem;
        private ToolStripMenuItem aUXIToolStripMenuItem;
        private ToolStripMenuItem programmerToolStripMenuItem;
        private ToolStripMenuItem identifyToolStripMenuItem1;
        private ToolStripMenuItem settingsToolStripMenuItem;
        /// <summary>
        /// Starts empty and is filled by scanPorts with one item per COM port, whose text has the
        /// form "COMn". setPortSettings reads n back from the text after the first three
        /// characters.
        /// </summary>
        private ToolStripMenuItem portToolStripMenuItem;
        /// <summary>
        /// Its five children, 9600 to 115200, are parsed as numbers in the same way as the console
        /// baudrates.
        /// </summary>
        private ToolStripMenuItem baudrateToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripMenuItem toolStripMenuItem14;
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem toolStripMenuItem16;
        /// <summary>
        /// This item and the other boolean options are matched in clickSetting by their exact text,
        /// so renaming one of them breaks its toggle.
        /// </summary>
        private ToolStripMenuItem activateRTSToolStripMenuItem;
        private ToolStripMenuItem activateDTRToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        /// <summary>
        /// Child order is significant: setDefaultActionSettings checks an item when its index
        /// equals Settings.defaultAction.
        /// </summary>
        private ToolStripMenuItem defaultActionToolStripMenuItem;
        /// <summary>
        /// The Yes, No, Ask children are checked by index in setAutoReloadSettings, so their order
        /// carries meaning.
        /// </summary>
        private ToolStripMenuItem autoreloadToolStripMenuItem;
        private ToolStripMenuItem configureTaskListToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem showConfirmationsToolStripMenuItem;
        private ToolStripMenuItem makeSoundsToolStripMenuItem;
        private ToolStripMenuItem miniWindowToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpTopicsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ToolStripButton saveToolStripButton;
        private ToolStripButton ReloadToolStripButton;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton downloadToolStripButton;
        private ToolStripButton uploadToolStripButton;
        private ToolStripButton verifyToolStripButton;
        private ToolStripButton runToolStripButton;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripButton tasklistToolStripButton;
        private ToolStripButton eraseToolStripButton;
        private ToolStripButton newToolStripButton;
        private ToolStripButton openToolStripButton;
        /// <summary>
        /// Read-only and without word wrap. The double-click handler and the print code both read
        /// its plain text by fixed column positions.
        /// </summary>
        private RichTextBox richTextBox1;
        /// <summary>
        /// Created by the designer, but setTargetDevices clears the Set dropdown at startup and
        /// puts its own "Auto" entry in the column holder in its place.
        /// </summary>
        private ToolStripMenuItem autoToolStripMenuItem;
        private OpenFileDialog openFileDialog1;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private ToolStripMenuItem openToolStripMenuItem1;
        private ToolStripMenuItem execTaskListToolStripMenuItem;
        private ToolStripMenuItem yesToolStripMenuItem;
        private ToolStripMenuItem noToolStripMenuItem;
        private ToolStripMenuItem askToolStripMenuItem;
        private SaveFileDialog saveFileDialog1;
        private ToolStripMenuItem downloadIDToolStripMenuItem;
        private ToolStripMenuItem uploadIDToolStripMenuItem;
        private ToolStripMenuItem verifyIDToolStripMenuItem;
        private HelpProvider helpProvider1;
        /// <summary>
        /// Enabled from the start with the default 100 ms interval. Each tick checks the worker
        /// thread for an error and counts down the reload marker in the title.
        /// </summary>
        private Timer timer1;
        /// <summary>
        /// downloadImageList holds the same four bitmaps in reverse key order, so the progress
        /// animation runs the other way for downloads.
        /// </summary>
        private ImageList uploadImageList;
        private ImageList downloadImageList;
        private PrintDialog printDialog1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private ImageList verifyImageList;
        private ImageList listStartImageList;
        /// <summary>
        /// Eight entries: four keyed "listok" followed by four keyed "list".
        /// </summary>
        private ImageList listEndImageList;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem preservedValuesToolStripMenuItem;
        private ToolStripMenuItem printPreviewToolStripMenuItem;
        /// <summary>
        /// Shares printDocument1 with the print dialog, so preview and print both advance the same
        /// currentLine and currentPage fields.
        /// </summary>
        private PrintPreviewDialog printPreviewDialog1;
        private ToolStripMenuItem editDataToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        /// <summary>
        /// Ticks every 500 ms and closes the form on its first tick; it is started only on the
        /// auto-close paths.
        /// </summary>
        private Timer timer2;
        private ToolStripMenuItem verifyTargetToolStripMenuItem;
        /// <summary>
        /// Ticks after 200 ms. Its handler stops it first and then runs the task list once, so the
        /// list starts from the message loop after the constructor has returned.
        /// </summary>
        private Timer timer3;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // On a finalizer call, with disposing false, only the base class runs.
            if( disposing )
            {
                // components owns the timers and image lists that were created with it, so
                // disposing it disposes them as well.
                if( components != null )
                  components.Dispose();
            }
            // The base call is made in both cases and disposes the form's controls and window.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.targetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.identifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.executeListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.preservedValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.byRegionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.uploadCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.verifyCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verifyDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verifyIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verifyConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tTYConsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TTYbaudrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.b6TToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.b6IToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aUXTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aUXIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.programmerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.identifyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.portToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.baudrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.activateRTSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activateDTRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verifyTargetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.defaultActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.execTaskListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoreloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.yesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.askToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configureTaskListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.showConfirmationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeSoundsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miniWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTopicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ReloadToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.eraseToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.downloadToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.uploadToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.verifyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.runToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tasklistToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.uploadImageList = new System.Windows.Forms.ImageList(this.components);
            this.downloadImageList = new System.Windows.Forms.ImageList(this.components);
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.verifyImageList = new System.Windows.Forms.ImageList(this.components);
            this.listStartImageList = new System.Windows.Forms.ImageList(this.components);
            this.listEndImageList = new System.Windows.Forms.ImageList(this.components);
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.AllowMerge = false;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.targetToolStripMenuItem,
            this.programmerToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(448, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.reloadToolStripMenuItem,
            this.toolStripMenuItem1,
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.newToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.newToolStripMenuItem.Text = "&New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newFile_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openFile_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = global::BumbleBee.Properties.Resources.Save;
            this.saveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveFile_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.saveAsToolStripMenuItem.Text = "Save As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAs_Click);
            // 
            // reloadToolStripMenuItem
            // 
            this.reloadToolStripMenuItem.Name = "reloadToolStripMenuItem";
            this.reloadToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.reloadToolStripMenuItem.Text = "&Reload";
            this.reloadToolStripMenuItem.Click += new System.EventHandler(this.reloadFile_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(148, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Image = global::BumbleBee.Properties.Resources.Print;
            this.printToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.printToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.printToolStripMenuItem.Text = "&Print";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.printPreviewToolStripMenuItem.Text = "Print preview";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(148, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // targetToolStripMenuItem
            // 
            this.targetToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setToolStripMenuItem,
            this.toolStripSeparator3,
            this.identifyToolStripMenuItem,
            this.eraseToolStripMenuItem,
            this.downloadToolStripMenuItem,
            this.uploadToolStripMenuItem,
            this.verifyToolStripMenuItem,
            this.runToolStripMenuItem,
            this.executeListToolStripMenuItem,
            this.toolStripSeparator1,
            this.preservedValuesToolStripMenuItem,
            this.editDataToolStripMenuItem,
            this.toolStripSeparator4,
            this.byRegionToolStripMenuItem,
            this.toolStripSeparator5,
            this.tTYConsoleToolStripMenuItem});
            this.targetToolStripMenuItem.Name = "targetToolStripMenuItem";
            this.targetToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
            this.targetToolStripMenuItem.Text = "&Target";
            // 
            // setToolStripMenuItem
            // 
            this.setToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoToolStripMenuItem});
            this.setToolStripMenuItem.Name = "setToolStripMenuItem";
            this.setToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.setToolStripMenuItem.Text = "Set";
            // 
            // autoToolStripMenuItem
            // 
            this.autoToolStripMenuItem.Name = "autoToolStripMenuItem";
            this.autoToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this.autoToolStripMenuItem.Text = "&Auto";
            this.autoToolStripMenuItem.Click += new System.EventHandler(this.clickedDeviceSet);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(202, 6);
            // 
            // identifyToolStripMenuItem
            // 
            this.identifyToolStripMenuItem.Name = "identifyToolStripMenuItem";
            this.identifyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.identifyToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.identifyToolStripMenuItem.Text = "&Identify";
            this.identifyToolStripMenuItem.Click += new System.EventHandler(this.identifyToolStripMenuItem_Click);
            // 
            // eraseToolStripMenuItem
            // 
            this.eraseToolStripMenuItem.Name = "eraseToolStripMenuItem";
            this.eraseToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.eraseToolStripMenuItem.Text = "&Erase";
            this.eraseToolStripMenuItem.Click += new System.EventHandler(this.erase_Click);
            // 
            // downloadToolStripMenuItem
            // 
            this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
            this.downloadToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.downloadToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.downloadToolStripMenuItem.Text = "&Download";
            this.downloadToolStripMenuItem.Click += new System.EventHandler(this.download_Click);
            // 
            // uploadToolStripMenuItem
            // 
            this.uploadToolStripMenuItem.Name = "uploadToolStripMenuItem";
            this.uploadToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.uploadToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.uploadToolStripMenuItem.Text = "&Upload";
            this.uploadToolStripMenuItem.Click += new System.EventHandler(this.upload_Click);
            // 
            // verifyToolStripMenuItem
            // 
            this.verifyToolStripMenuItem.Name = "verifyToolStripMenuItem";
            this.verifyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.verifyToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.verifyToolStripMenuItem.Text = "&Verify";
            this.verifyToolStripMenuItem.Click += new System.EventHandler(this.verify_Click);
            // 
            // runToolStripMenuItem
            // 
            this.runToolStripMenuItem.Image = global::BumbleBee.Properties.Resources.Play;
            this.runToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.runToolStripMenuItem.Name = "runToolStripMenuItem";
            this.runToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.runToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.runToolStripMenuItem.Text = "&Run";
            this.runToolStripMenuItem.Click += new System.EventHandler(this.run_Click);
            // 
            // executeListToolStripMenuItem
            // 
            this.executeListToolStripMenuItem.Name = "executeListToolStripMenuItem";
            this.executeListToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.executeListToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.executeListToolStripMenuItem.Text = "Execute Task &List";
            this.executeListToolStripMenuItem.Click += new System.EventHandler(this.executeList_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(202, 6);
            // 
            // preservedValuesToolStripMenuItem
            // 
            this.preservedValuesToolStripMenuItem.Name = "preservedValuesToolStripMenuItem";
            this.preservedValuesToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.preservedValuesToolStripMenuItem.Text = "Preserved Values";
            this.preservedValuesToolStripMenuItem.Click += new System.EventHandler(this.preservedValuesToolStripMenuItem_Click);
            // 
            // editDataToolStripMenuItem
            // 
            this.editDataToolStripMenuItem.Name = "editDataToolStripMenuItem";
            this.editDataToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.editDataToolStripMenuItem.Text = "Edit Data";
            this.editDataToolStripMenuItem.Click += new System.EventHandler(this.editDataToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(202, 6);
            // 
            // byRegionToolStripMenuItem
            // 
            this.byRegionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downloadCodeToolStripMenuItem,
            this.downloadDataToolStripMenuItem,
            this.downloadIDToolStripMenuItem,
            this.downloadConfigurationToolStripMenuItem,
            this.toolStripSeparator6,
            this.uploadCodeToolStripMenuItem,
            this.uploadDataToolStripMenuItem,
            this.uploadIDToolStripMenuItem,
            this.uploadConfigurationToolStripMenuItem,
            this.toolStripSeparator7,
            this.verifyCodeToolStripMenuItem,
            this.verifyDataToolStripMenuItem,
            this.verifyIDToolStripMenuItem,
            this.verifyConfigurationToolStripMenuItem});
            this.byRegionToolStripMenuItem.Name = "byRegionToolStripMenuItem";
            this.byRegionToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.byRegionToolStripMenuItem.Text = "By region";
            // 
            // downloadCodeToolStripMenuItem
            // 
            this.downloadCodeToolStripMenuItem.Name = "downloadCodeToolStripMenuItem";
            this.downloadCodeToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.downloadCodeToolStripMenuItem.Text = "Download code";
            this.downloadCodeToolStripMenuItem.Click += new System.EventHandler(this.downloadPart_Click);
            // 
            // downloadDataToolStripMenuItem
            // 
            this.downloadDataToolStripMenuItem.Name = "downloadDataToolStripMenuItem";
            this.downloadDataToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.downloadDataToolStripMenuItem.Text = "Download data";
            this.downloadDataToolStripMenuItem.Click += new System.EventHandler(this.downloadPart_Click);
            // 
            // downloadIDToolStripMenuItem
            // 
            this.downloadIDToolStripMenuItem.Name = "downloadIDToolStripMenuItem";
            this.downloadIDToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.downloadIDToolStripMenuItem.Text = "Download user ID";
            this.downloadIDToolStripMenuItem.Click += new System.EventHandler(this.downloadPart_Click);
            // 
            // downloadConfigurationToolStripMenuItem
            // 
            this.downloadConfigurationToolStripMenuItem.Name = "downloadConfigurationToolStripMenuItem";
            this.downloadConfigurationToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.downloadConfigurationToolStripMenuItem.Text = "Download configuration";
            this.downloadConfigurationToolStripMenuItem.Click += new System.EventHandler(this.downloadPart_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(195, 6);
            // 
            // uploadCodeToolStripMenuItem
            // 
            this.uploadCodeToolStripMenuItem.Name = "uploadCodeToolStripMenuItem";
            this.uploadCodeToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.uploadCodeToolStripMenuItem.Text = "Upload code";
            this.uploadCodeToolStripMenuItem.Click += new System.EventHandler(this.uploadPart_Click);
            // 
            // uploadDataToolStripMenuItem
            // 
            this.uploadDataToolStripMenuItem.Name = "uploadDataToolStripMenuItem";
            this.uploadDataToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.uploadDataToolStripMenuItem.Text = "Upload data";
            this.uploadDataToolStripMenuItem.Click += new System.EventHandler(this.uploadPart_Click);
            // 
            // uploadIDToolStripMenuItem
            // 
            this.uploadIDToolStripMenuItem.Name = "uploadIDToolStripMenuItem";
            this.uploadIDToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.uploadIDToolStripMenuItem.Text = "Upload user ID";
            this.uploadIDToolStripMenuItem.Click += new System.EventHandler(this.uploadPart_Click);
            // 
            // uploadConfigurationToolStripMenuItem
            // 
            this.uploadConfigurationToolStripMenuItem.Name = "uploadConfigurationToolStripMenuItem";
            this.uploadConfigurationToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.uploadConfigurationToolStripMenuItem.Text = "Upload configuration";
            this.uploadConfigurationToolStripMenuItem.Click += new System.EventHandler(this.uploadPart_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(195, 6);
            // 
            // verifyCodeToolStripMenuItem
            // 
            this.verifyCodeToolStripMenuItem.Name = "verifyCodeToolStripMenuItem";
            this.verifyCodeToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.verifyCodeToolStripMenuItem.Text = "Verify code";
            this.verifyCodeToolStripMenuItem.Click += new System.EventHandler(this.verifyPart_Click);
            // 
            // verifyDataToolStripMenuItem
            // 
            this.verifyDataToolStripMenuItem.Name = "verifyDataToolStripMenuItem";
            this.verifyDataToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.verifyDataToolStripMenuItem.Text = "Verify data";
            this.verifyDataToolStripMenuItem.Click += new System.EventHandler(this.verifyPart_Click);
            // 
            // verifyIDToolStripMenuItem
            // 
            this.verifyIDToolStripMenuItem.Name = "verifyIDToolStripMenuItem";
            this.verifyIDToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.verifyIDToolStripMenuItem.Text = "Verify user ID";
            this.verifyIDToolStripMenuItem.Click += new System.EventHandler(this.verifyPart_Click);
            // 
            // verifyConfigurationToolStripMenuItem
            // 
            this.verifyConfigurationToolStripMenuItem.Name = "verifyConfigurationToolStripMenuItem";
            this.verifyConfigurationToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.verifyConfigurationToolStripMenuItem.Text = "Verify configuration";
            this.verifyConfigurationToolStripMenuItem.Click += new System.EventHandler(this.verifyPart_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(202, 6);
            // 
            // tTYConsoleToolStripMenuItem
            // 
            this.tTYConsoleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TTYbaudrateToolStripMenuItem,
            this.toolStripMenuItem2,
            this.b6TToolStripMenuItem,
            this.b6IToolStripMenuItem,
            this.aUXTToolStripMenuItem,
            this.aUXIToolStripMenuItem});
            this.tTYConsoleToolStripMenuItem.Name = "tTYConsoleToolStripMenuItem";
            this.tTYConsoleToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.tTYConsoleToolStripMenuItem.Text = "TTY console";
            // 
            // TTYbaudrateToolStripMenuItem
            // 
            this.TTYbaudrateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8,
            this.toolStripMenuItem9,
            this.toolStripMenuItem10,
            this.toolStripMenuItem11});
            this.TTYbaudrateToolStripMenuItem.Name = "TTYbaudrateToolStripMenuItem";
            this.TTYbaudrateToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.TTYbaudrateToolStripMenuItem.Text = "Baudrate";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem4.Text = "1200";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.clickedTTYBaudrateSelect);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem5.Text = "2400";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.clickedTTYBaudrateSelect);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem6.Text = "4800";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.clickedTTYBaudrateSelect);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem7.Text = "9600";
            this.toolStripMenuItem7.Click += new System.EventHandler(this.clickedTTYBaudrateSelect);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem8.Text = "19200";
            this.toolStripMenuItem8.Click += new System.EventHandler(this.clickedTTYBaudrateSelect);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem9.Text = "38400";
            this.toolStripMenuItem9.Click += new System.EventHandler(this.clickedTTYBaudrateSelect);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem10.Text = "57600";
            this.toolStripMenuItem10.Click += new System.EventHandler(this.clickedTTYBaudrateSelect);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem11.Text = "115200";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.clickedTTYBaudrateSelect);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(126, 6);
            // 
            // b6TToolStripMenuItem
            // 
            this.b6TToolStripMenuItem.Name = "b6TToolStripMenuItem";
            this.b6TToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.b6TToolStripMenuItem.Text = "B6T";
            this.b6TToolStripMenuItem.Click += new System.EventHandler(this.TTYStartToolStripMenuItem_Click);
            // 
            // b6IToolStripMenuItem
            // 
            this.b6IToolStripMenuItem.Name = "b6IToolStripMenuItem";
            this.b6IToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.b6IToolStripMenuItem.Text = "B6I";
            this.b6IToolStripMenuItem.Click += new System.EventHandler(this.TTYStartToolStripMenuItem_Click);
            // 
            // aUXTToolStripMenuItem
            // 
            this.aUXTToolStripMenuItem.Name = "aUXTToolStripMenuItem";
            this.aUXTToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.aUXTToolStripMenuItem.Text = "AUXT";
            this.aUXTToolStripMenuItem.Click += new System.EventHandler(this.TTYStartToolStripMenuItem_Click);
            // 
            // aUXIToolStripMenuItem
            // 
            this.aUXIToolStripMenuItem.Name = "aUXIToolStripMenuItem";
            this.aUXIToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.aUXIToolStripMenuItem.Text = "AUXI";
            this.aUXIToolStripMenuItem.Click += new System.EventHandler(this.TTYStartToolStripMenuItem_Click);
            // 
            // programmerToolStripMenuItem
            // 
            this.programmerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.identifyToolStripMenuItem1});
            this.programmerToolStripMenuItem.Name = "programmerToolStripMenuItem";
            this.programmerToolStripMenuItem.Size = new System.Drawing.Size(77, 20);
            this.programmerToolStripMenuItem.Text = "&Programmer";
            // 
            // identifyToolStripMenuItem1
            // 
            this.identifyToolStripMenuItem1.Name = "identifyToolStripMenuItem1";
            this.identifyToolStripMenuItem1.Size = new System.Drawing.Size(123, 22);
            this.identifyToolStripMenuItem1.Text = "&Identify";
            this.identifyToolStripMenuItem1.Click += new System.EventHandler(this.identifyToolStripMenuItem1_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.portToolStripMenuItem,
            this.baudrateToolStripMenuItem,
            this.activateRTSToolStripMenuItem,
            this.activateDTRToolStripMenuItem,
            this.verifyTargetToolStripMenuItem,
            this.toolStripSeparator8,
            this.defaultActionToolStripMenuItem,
            this.autoreloadToolStripMenuItem,
            this.configureTaskListToolStripMenuItem,
            this.toolStripSeparator9,
            this.showConfirmationsToolStripMenuItem,
            this.makeSoundsToolStripMenuItem,
            this.miniWindowToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.settingsToolStripMenuItem.Text = "&Settings";
            // 
            // portToolStripMenuItem
            // 
            this.portToolStripMenuItem.Name = "portToolStripMenuItem";
            this.portToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.portToolStripMenuItem.Text = "Port";
            // 
            // baudrateToolStripMenuItem
            // 
            this.baudrateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem12,
            this.toolStripMenuItem13,
            this.toolStripMenuItem14,
            this.toolStripMenuItem15,
            this.toolStripMenuItem16});
            this.baudrateToolStripMenuItem.Name = "baudrateToolStripMenuItem";
            this.baudrateToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.baudrateToolStripMenuItem.Text = "Baudrate";
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem12.Text = "9600";
            this.toolStripMenuItem12.Click += new System.EventHandler(this.clickedBaudrateSelect);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem13.Text = "19200";
            this.toolStripMenuItem13.Click += new System.EventHandler(this.clickedBaudrateSelect);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem14.Text = "38400";
            this.toolStripMenuItem14.Click += new System.EventHandler(this.clickedBaudrateSelect);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem15.Text = "57600";
            this.toolStripMenuItem15.Click += new System.EventHandler(this.clickedBaudrateSelect);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(121, 22);
            this.toolStripMenuItem16.Text = "115200";
            this.toolStripMenuItem16.Click += new System.EventHandler(this.clickedBaudrateSelect);
            // 
            // activateRTSToolStripMenuItem
            // 
            this.activateRTSToolStripMenuItem.Name = "activateRTSToolStripMenuItem";
            this.activateRTSToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.activateRTSToolStripMenuItem.Text = "Activate RTS";
            this.activateRTSToolStripMenuItem.Click += new System.EventHandler(this.clickSetting);
            // 
            // activateDTRToolStripMenuItem
            // 
            this.activateDTRToolStripMenuItem.Name = "activateDTRToolStripMenuItem";
            this.activateDTRToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.activateDTRToolStripMenuItem.Text = "Activate DTR";
            this.activateDTRToolStripMenuItem.Click += new System.EventHandler(this.clickSetting);
            // 
            // verifyTargetToolStripMenuItem
            // 
            this.verifyTargetToolStripMenuItem.Name = "verifyTargetToolStripMenuItem";
            this.verifyTargetToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.verifyTargetToolStripMenuItem.Text = "Verify set target";
            this.verifyTargetToolStripMenuItem.Click += new System.EventHandler(this.clickSetting);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(175, 6);
            // 
            // defaultActionToolStripMenuItem
            // 
            this.defaultActionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem1,
            this.execTaskListToolStripMenuItem});
            this.defaultActionToolStripMenuItem.Name = "defaultActionToolStripMenuItem";
            this.defaultActionToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.defaultActionToolStripMenuItem.Text = "Default action";
            // 
            // openToolStripMenuItem1
            // 
            this.openToolStripMenuItem1.Name = "openToolStripMenuItem1";
            this.openToolStripMenuItem1.Size = new System.Drawing.Size(168, 22);
            this.openToolStripMenuItem1.Text = "Open";
            this.openToolStripMenuItem1.Click += new System.EventHandler(this.clickedDefaultAction);
            // 
            // execTaskListToolStripMenuItem
            // 
            this.execTaskListToolStripMenuItem.Name = "execTaskListToolStripMenuItem";
            this.execTaskListToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.execTaskListToolStripMenuItem.Text = "Execute Task List";
            this.execTaskListToolStripMenuItem.Click += new System.EventHandler(this.clickedDefaultAction);
            // 
            // autoreloadToolStripMenuItem
            // 
            this.autoreloadToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.yesToolStripMenuItem,
            this.noToolStripMenuItem,
            this.askToolStripMenuItem});
            this.autoreloadToolStripMenuItem.Name = "autoreloadToolStripMenuItem";
            this.autoreloadToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.autoreloadToolStripMenuItem.Text = "Auto-reload";
            // 
            // yesToolStripMenuItem
            // 
            this.yesToolStripMenuItem.Name = "yesToolStripMenuItem";
            this.yesToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.yesToolStripMenuItem.Text = "Yes";
            this.yesToolStripMenuItem.Click += new System.EventHandler(this.clickedAutoReload);
            // 
            // noToolStripMenuItem
            // 
            this.noToolStripMenuItem.Name = "noToolStripMenuItem";
            this.noToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.noToolStripMenuItem.Text = "No";
            this.noToolStripMenuItem.Click += new System.EventHandler(this.clickedAutoReload);
            // 
            // askToolStripMenuItem
            // 
            this.askToolStripMenuItem.CheckOnClick = true;
            this.askToolStripMenuItem.Name = "askToolStripMenuItem";
            this.askToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.askToolStripMenuItem.Text = "Ask";
            this.askToolStripMenuItem.Click += new System.EventHandler(this.clickedAutoReload);
            // 
            // configureTaskListToolStripMenuItem
            // 
            this.configureTaskListToolStripMenuItem.Name = "configureTaskListToolStripMenuItem";
            this.configureTaskListToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.configureTaskListToolStripMenuItem.Text = "Configure task list";
            this.configureTaskListToolStripMenuItem.Click += new System.EventHandler(this.configureTaskListToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(175, 6);
            // 
            // showConfirmationsToolStripMenuItem
            // 
            this.showConfirmationsToolStripMenuItem.Name = "showConfirmationsToolStripMenuItem";
            this.showConfirmationsToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.showConfirmationsToolStripMenuItem.Text = "Show confirmations";
            this.showConfirmationsToolStripMenuItem.Click += new System.EventHandler(this.clickSetting);
            // 
            // makeSoundsToolStripMenuItem
            // 
            this.makeSoundsToolStripMenuItem.Name = "makeSoundsToolStripMenuItem";
            this.makeSoundsToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.makeSoundsToolStripMenuItem.Text = "Make sounds";
            this.makeSoundsToolStripMenuItem.Click += new System.EventHandler(this.clickSetting);
            // 
            // miniWindowToolStripMenuItem
            // 
            this.miniWindowToolStripMenuItem.Name = "miniWindowToolStripMenuItem";
            this.miniWindowToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.miniWindowToolStripMenuItem.Text = "Mini window";
            this.miniWindowToolStripMenuItem.Click += new System.EventHandler(this.clickSetting);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpTopicsToolStripMenuItem,
            this.toolStripSeparator10,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpTopicsToolStripMenuItem
            // 
            this.helpTopicsToolStripMenuItem.Image = global::BumbleBee.Properties.Resources.Help;
            this.helpTopicsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.helpTopicsToolStripMenuItem.Name = "helpTopicsToolStripMenuItem";
            this.helpTopicsToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.helpTopicsToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.helpTopicsToolStripMenuItem.Text = "Help topics";
            this.helpTopicsToolStripMenuItem.Click += new System.EventHandler(this.helpTopicsToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(153, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.aboutToolStripMenuItem.Text = "About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.openToolStripButton,
            this.saveToolStripButton,
            this.ReloadToolStripButton,
            this.toolStripSeparator11,
            this.eraseToolStripButton,
            this.downloadToolStripButton,
            this.uploadToolStripButton,
            this.verifyToolStripButton,
            this.runToolStripButton,
            this.toolStripSeparator12,
            this.tasklistToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(448, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripButton.Image")));
            this.newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.newToolStripButton.Text = "&New";
            this.newToolStripButton.Click += new System.EventHandler(this.newFile_Click);
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripButton.Image")));
            this.openToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.openToolStripButton.Text = "&Open";
            this.openToolStripButton.Click += new System.EventHandler(this.openFile_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = global::BumbleBee.Properties.Resources.Save;
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveToolStripButton.Text = "Save";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveFile_Click);
            // 
            // ReloadToolStripButton
            // 
            this.ReloadToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ReloadToolStripButton.Image = global::BumbleBee.Properties.Resources.Refresh;
            this.ReloadToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ReloadToolStripButton.Name = "ReloadToolStripButton";
            this.ReloadToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.ReloadToolStripButton.Text = "Reload";
            this.ReloadToolStripButton.Click += new System.EventHandler(this.reloadFile_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
            // 
            // eraseToolStripButton
            // 
            this.eraseToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.eraseToolStripButton.Image = global::BumbleBee.Properties.Resources.erase;
            this.eraseToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.eraseToolStripButton.Name = "eraseToolStripButton";
            this.eraseToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.eraseToolStripButton.Text = "Erase";
            this.eraseToolStripButton.Click += new System.EventHandler(this.erase_Click);
            // 
            // downloadToolStripButton
            // 
            this.downloadToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.downloadToolStripButton.Image = global::BumbleBee.Properties.Resources.download;
            this.downloadToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.downloadToolStripButton.Name = "downloadToolStripButton";
            this.downloadToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.downloadToolStripButton.Text = "Download";
            this.downloadToolStripButton.Click += new System.EventHandler(this.download_Click);
            // 
            // uploadToolStripButton
            // 
            this.uploadToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.uploadToolStripButton.Image = global::BumbleBee.Properties.Resources.upload;
            this.uploadToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.uploadToolStripButton.Name = "uploadToolStripButton";
            this.uploadToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.uploadToolStripButton.Text = "Upload";
            this.uploadToolStripButton.Click += new System.EventHandler(this.upload_Click);
            // 
            // verifyToolStripButton
            // 
            this.verifyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.verifyToolStripButton.Image = global::BumbleBee.Properties.Resources.verify;
            this.verifyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.verifyToolStripButton.Name = "verifyToolStripButton";
            this.verifyToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.verifyToolStripButton.Text = "Verify";
            this.verifyToolStripButton.Click += new System.EventHandler(this.verify_Click);
            // 
            // runToolStripButton
            // 
            this.runToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.runToolStripButton.Image = global::BumbleBee.Properties.Resources.Play;
            this.runToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.runToolStripButton.Name = "runToolStripButton";
            this.runToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.runToolStripButton.Text = "Run";
            this.runToolStripButton.Click += new System.EventHandler(this.run_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(6, 25);
            // 
            // tasklistToolStripButton
            // 
            this.tasklistToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tasklistToolStripButton.Image = global::BumbleBee.Properties.Resources.Task;
            this.tasklistToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tasklistToolStripButton.Name = "tasklistToolStripButton";
            this.tasklistToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.tasklistToolStripButton.Text = "Execute task list";
            this.tasklistToolStripButton.Click += new System.EventHandler(this.executeList_Click);
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.Color.White;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.DetectUrls = false;
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(0, 71);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(448, 287);
            this.richTextBox1.TabIndex = 2;
            this.richTextBox1.TabStop = false;
            this.richTextBox1.Text = "";
            this.richTextBox1.WordWrap = false;
            this.richTextBox1.DoubleClick += new System.EventHandler(this.richTextBox1_DoubleClick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "hex";
            this.openFileDialog1.Filter = "Hex image files|*.hex|All files|*.*";
            this.openFileDialog1.Title = "Open Hex image file";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(448, 22);
            this.panel1.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(96, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 14);
            this.label3.TabIndex = 2;
            this.label3.Text = "Data";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Gray;
            this.label2.Location = new System.Drawing.Point(47, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 14);
            this.label2.TabIndex = 1;
            this.label2.Text = "Word";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(-2, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Byte";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Hex image files|*.hex|All files|*.*";
            this.saveFileDialog1.Title = "Save Hex image file";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // uploadImageList
            // 
            this.uploadImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("uploadImageList.ImageStream")));
            this.uploadImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.uploadImageList.Images.SetKeyName(0, "comp1.bmp");
            this.uploadImageList.Images.SetKeyName(1, "comp2.bmp");
            this.uploadImageList.Images.SetKeyName(2, "comp3.bmp");
            this.uploadImageList.Images.SetKeyName(3, "comp4.bmp");
            // 
            // downloadImageList
            // 
            this.downloadImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("downloadImageList.ImageStream")));
            this.downloadImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.downloadImageList.Images.SetKeyName(0, "comp4.bmp");
            this.downloadImageList.Images.SetKeyName(1, "comp3.bmp");
            this.downloadImageList.Images.SetKeyName(2, "comp2.bmp");
            this.downloadImageList.Images.SetKeyName(3, "comp1.bmp");
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // verifyImageList
            // 
            this.verifyImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("verifyImageList.ImageStream")));
            this.verifyImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.verifyImageList.Images.SetKeyName(0, "veri1.bmp");
            this.verifyImageList.Images.SetKeyName(1, "veri2.bmp");
            this.verifyImageList.Images.SetKeyName(2, "veri3.bmp");
            this.verifyImageList.Images.SetKeyName(3, "veri4.bmp");
            // 
            // listStartImageList
            // 
            this.listStartImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("listStartImageList.ImageStream")));
            this.listStartImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.listStartImageList.Images.SetKeyName(0, "list.bmp");
            // 
            // listEndImageList
            // 
            this.listEndImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("listEndImageList.ImageStream")));
            this.listEndImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.listEndImageList.Images.SetKeyName(0, "listok.bmp");
            this.listEndImageList.Images.SetKeyName(1, "listok.bmp");
            this.listEndImageList.Images.SetKeyName(2, "listok.bmp");
            this.listEndImageList.Images.SetKeyName(3, "listok.bmp");
            this.listEndImageList.Images.SetKeyName(4, "list.bmp");
            this.listEndImageList.Images.SetKeyName(5, "list.bmp");
            this.listEndImageList.Images.SetKeyName(6, "list.bmp");
            this.listEndImageList.Images.SetKeyName(7, "list.bmp");
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Document = this.printDocument1;
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.Visible = false;
            // 
            // timer2
            // 
            this.timer2.Interval = 500;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // timer3
            // 
            this.timer3.Interval = 200;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 358);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "BumbleBee";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion

        #region Mainform Code

        /// <summary>
        /// Constructor.
        /// </summary>
        public MainForm()
        {
            // The start is logged before any form setup, so it is recorded even if a later step
            // throws.
            Log.write("BumbleBee started", false);

            // Creates the controls; all the menu work below depends on them existing.
            InitializeComponent();

            // Settings must be loaded before initGUI, because every set*Settings method reads them
            // to place check marks.
            Settings.Load();

            // Target definitions must be present before setTargetDevices asks for their names.
            Target.LoadTargetDefinitions();

            // Builds menuDevices, which setDeviceSettings inside initGUI uses; without this step
            // that call would hit a null field.
            setTargetDevices();

            // The port items must exist before setPortSettings runs. Otherwise its fallback to the
            // first available port could not take effect.
            scanPorts();

            // Applies the loaded settings to the menus and to the window mode.
            initGUI();

            // create main thread..
            mt = new MainThread();

            // create auto-reloader thread, define to this..
			art = new AutoReloadThread(this);
			
			// default..
            image = new HexImage();

            // recently used files..
            ruf = new RecentlyUsedFiles();
            // rufmi has to exist before CheckRUF, since ClearRUF walks it.
            rufmi = new ArrayList();
            CheckRUF();

            // pre-conditionate file name label..
            DisplayFileName(null);

            // create preserved form..
            pform = new PreserveForm(this);

            // Turns on help for the form through helpProvider1.
            helpProvider1.SetShowHelp(this, true);
        }

        /// <summary>
        /// Constructor with command line arguments.
        /// </summary>
        public MainForm(string[] args) : this()
        {
            // Arguments are handled left to right, so a later /TARGET overrides an earlier one,
            // and a later .hex file replaces the one opened before it.
            if (args != null)
            {
                bool loaded = false;

                for (int i = 0; i < args.Length; i++)
                {
                    // Options begin with a slash and are compared in upper case. For example,
                    // "/autoclose" becomes "AUTOCLOSE".
                    if (args[i].StartsWith("/"))
                    {
                        string upper = args[i].Substring(1).ToUpper();

                        if (upper.Equals("TARGET") || upper.StartsWith("TARGET="))
                        {
                            string target = null;

                            // The two-argument form "/TARGET name" takes the next argument as the
                            // name. When it is the last argument, target stays null and the error
                            // below is shown.
                            if (upper.Equals("TARGET") && (i + 1 < args.Length))
                            {
                                // Advances i past the name, so the loop does not treat it as a
                                // file or an option. The name is upper-cased here.
                                target = args[++i].ToUpper();
                            }
                            else if (upper.StartsWith("TARGET="))
                            {
                                // Skips the seven characters of "TARGET=". For example,
                                // "/target=auto" leaves "AUTO".
                                target = upper.Substring(7);
                            }

                            if (target != null)
                            {
                                // "AUTO" clears the fixed target, meaning the chip is identified
                                // on each operation, and marks Auto in the device menu.
                                if (target.Equals("AUTO"))
                                {
                                    Settings.selectedTarget = null;
                                    setDeviceSettings();
                                }
                                else
                                {
                                    // A leading "PIC" is dropped before lookup, so "PICXYZ" and
                                    // "XYZ" both search for "XYZ".
                                    if (target.StartsWith("PIC"))
                                    {
                                        target = target.Substring(3);
                                    }

                                    Target ta = Target.GetPicByName(target);

                                    if (ta == null)
                                    {
                                        // In the two-argument form i has already moved on, so the
                                        // message quotes the device name rather than the option.
                                        new ErrorForm(new Exception("Target device " + args[i] + " at command line option not found")).ShowDialog(this);
                                    }
                                    else
                                    {
                                        // The canonical name from the definition is stored, not
                                        // the upper-cased argument, so the menu selection can
                                        // match it.
                                        Settings.selectedTarget = ta.GetName();
                                        setDeviceSettings();
                                    }
                                }
                            }
                            else
                            {
                                new ErrorForm(new Exception("Expected target device after target command line option")).ShowDialog(this);
                            }
                        }
                        else if (upper.Equals("AUTOCLOSE"))
                        {
                            // Makes executeList_Click close the form after a run; timer1_Tick also
                            // reads it after an error.
                            Settings.autoClose = true;
                        }
                        else
                        {
                            new ErrorForm(new Exception("Unknown command line option: " + args[i])).ShowDialog(this);
                        }
                    }
                    else if (args[i].ToUpper().EndsWith(".HEX"))
                    {
                        // OpenFile shows its own error dialog on failure, so loaded is set even
                        // when the file could not be read.
                        OpenFile(args[i]);
                        loaded = true;
                    }
                    else
                    {
                        new ErrorForm(new Exception("Unknown command line option: " + args[i])).ShowDialog(this);
                    }
                }

                if (loaded)
                {
                    // The task list is started only when a file argument was seen and the default
                    // action is the task list.
                    if (Settings.defaultAction == Settings.ACTION_TASKLIST)
                    {
                        // The list runs from timer3 rather than here because the form is not shown
                        // yet. Its progress dialog needs a running message loop and a visible
                        // owner.
                        timer3.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Check whether we need to display the pinned memory list, based on the selected target.
        /// </summary>
        /// <param name="bt"></param>
        private void CheckTargetPreserve(BusTarget bt)
        {
            // No definition means nothing to compare, so the preserve list and lastTarget are left
            // as they are.
            Target tbi = bt.GetTarget();

            if (tbi != null)
            {
                // The list is rebuilt only when the chip differs from the last one seen. Repeated
                // operations on the same chip keep the values already read, until
                // ClearPreservedTarget empties lastTarget.
                if (!tbi.name.Equals(lastTarget))
                {
                    // Clears the old entries before the new chip's preserve set and address width
                    // are handed over.
                    pform.Clear();
                    pform.SetPreserve(tbi.preserve);
                    pform.addressBytes = tbi.addressBytes;

                    // Reading and showing the form happens only when the definition has a preserve
                    // set. lastTarget is updated either way, so a chip with no preserve set is not
                    // checked again.
                    if (tbi.preserve != null)
                    {
                        ReadPreserveds(bt);
                        pform.Visible = true;
                    }

                    lastTarget = tbi.name;
                }
            }
        }

        /// <summary>
        /// Read the current contents of the pinned memory locations from the target.
        /// </summary>
        /// <param name="bt"></param>
        public void ReadPreserveds(BusTarget bt)
        {
            // The addresses come from the preserve set handed over in CheckTargetPreserve, and bt
            // returns one value per address in the same order.
            int[] addrs = pform.GetPreserve().GetPreservedAddresses();

            int[] vals = bt.ReadPreserveds(addrs);

            // A negative value marks an address that was not read, and that address is left out of
            // the list.
            for (int i = 0; i < addrs.Length; ++i)
            {
                // if value read..
                // add into the pinned memory list

                if (vals[i] >= 0)
                {
                    // Both lookups are keyed by address. A missing type gives an empty
                    // description, and a missing mask gives 0xffff, so the whole 16-bit word is
                    // kept.
                    object descobj = pform.GetPreserve().ps[addrs[i]];
                    String desc = "";

                    if (descobj != null)
                    {
                        desc = Preserve.GetTypeDescription((int)descobj);
                    }

                    object maskobj = pform.GetPreserve().pm[addrs[i]];
                    int mask = 0xffff; // default..

                    if (maskobj != null)
                    {
                        mask = (int)maskobj;
                    }

                    // Each entry keeps its mask, which AddPreservedToImage later uses to merge
                    // only the masked bits back into the image.
                    pform.AddPreserve(desc, addrs[i], vals[i], mask);
                }
            }
        }

        /// <summary>
        /// Fill the com port selection menu items with the ports that are available on the computer..
        /// </summary>
        private void scanPorts()
		{
			// Names are padded to width 6 before sorting so that the number sorts by length first.
			// "COM9" becomes "  COM9", "COM10" becomes " COM10", and the extra space puts COM9
			// first.
			string[] ports = SerialPort.GetPortNames();

			for (int i =0; i < ports.Length; i++) { ports[i] = ports[i].PadLeft(6, ' '); }

			Array.Sort(ports, Comparer.DefaultInvariant);

			// The padding was only for the sort and is removed before the names are used as menu
			// text.
			for (int i =0; i < ports.Length; i++) { ports[i] = ports[i].Trim(); }

			for (int i =0; i < ports.Length; i++)
			{
				// Only ports named COMn are listed, because the port number is later parsed from
				// the text after "COM".
				if (!ports[i].StartsWith("COM")) continue;

				ToolStripItem tsi = portToolStripMenuItem.DropDown.Items.Add(ports[i]);

				tsi.Click += new EventHandler(this.clickedPortSelect);
			}
		}

        /// <summary>
        /// Create the list of target devices..
        /// </summary>
        private void setTargetDevices()
        {
            // Clearing the dropdown removes the designer's Auto item; this method rebuilds the
            // whole list inside one column holder.
            setToolStripMenuItem.DropDown.Items.Clear();

            string[] names = Target.GetTargetNames();

            menuDevices = new ToolStripColumnHolder(60, 8);
            setToolStripMenuItem.DropDown.Items.Add(menuDevices);

            // Names are sorted first so that each two-character prefix group is contiguous and
            // gets exactly one header.
            Array.Sort(names, Comparer.DefaultInvariant);

            string pre2 = "";

            menuDevices.Add("Auto");

            for (int i = 0; i < names.Length; i++)
            {
                // Each name needs at least two characters. For example, sorted names "16A", "16B",
                // "18C" give header "PIC16", two entries, then header "PIC18" and one entry.
                if (!names[i].Substring(0, 2).Equals(pre2))
                {
                    pre2 = names[i].Substring(0, 2);
                    menuDevices.AddHeader("PIC" + pre2);
                }

                menuDevices.Add(names[i]);
            }
        }

        /// <summary>
        /// Adjust user interface by the settings..
        /// </summary>
        private void initGUI()
        {
            // setDeviceSettings comes last because setTargetDevices has already built menuDevices
            // and Settings.selectedTarget is loaded.
            setPortSettings();
            setBaudrateSettings();
            setTTYBaudrateSettings();
            setAutoReloadSettings();
            setDefaultActionSettings();
            setSettings();
            setDeviceSettings(); 
        }

		/// <summary>
        /// Remove recently used files.
		/// </summary>
		private void ClearRUF()
		{
			// Only the entries recorded in rufmi are removed, which leaves the fixed File menu
			// items in place.
			for (int i =0; i < rufmi.Count; ++i)
			{
				fileToolStripMenuItem.DropDownItems.Remove((ToolStripItem) rufmi[i]);
			}

			rufmi.Clear();
		}
		
		/// <summary>
        /// Check and set recently used files.
		/// </summary>
		private void CheckRUF()
		{
			ArrayList names = ruf.GetRUF();

			// With an empty list nothing is cleared or added, so any entries already in the menu
			// stay.
			if (names.Count > 0)
			{
                ClearRUF();

                // One slot per file plus a trailing separator. For two files: items[0] is "&1
                // first", items[1] is "&2 second", items[2] is the separator.
                ToolStripItem[] items = new ToolStripItem[names.Count + 1];

                for (int i = names.Count; i > 0; i--)
                {
                    // AmpFilter is applied to the path so that characters in it are not taken as
                    // menu accelerators; the "&" before the number makes the digit the
                    // accelerator.
                    items[i - 1] = new System.Windows.Forms.ToolStripMenuItem("&" + i + " " + Common.AmpFilter((string)names[i - 1]), null, this.ChooseRUF);
                }

                items[names.Count] = new System.Windows.Forms.ToolStripSeparator();

                // Inserting from the last slot backwards, each at index 6, leaves items[0] at
                // index 6, then the rest, then the separator. That order is what ChooseRUF relies
                // on.
                for (int i = (items.Length - 1); i >= 0; i--)
                {
                    fileToolStripMenuItem.DropDownItems.Insert(6, items[i]);
                    rufmi.Add(items[i]);
                }
			}
		}

        /// <summary>
        /// Open a recently used file.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="ea"></param>
        public void ChooseRUF(object Sender, System.EventArgs ea)
        {
            ToolStripMenuItem t = (ToolStripMenuItem)Sender;
            // The clicked item's menu index minus 6 gives its position in the recent-files list.
            // For example, index 7 selects the second file.
            int num = fileToolStripMenuItem.DropDownItems.IndexOf(t);
            String file = ruf.GetRUF(num - 6);
			OpenFile(file);
        }

        /// <summary>
        /// Set com port setting.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="ea"></param>
        private void clickedPortSelect(object Sender, System.EventArgs ea)
		{
			ToolStripItem ti = (ToolStripItem) Sender;

			// "COM3" gives 3. Settings stores only the number.
			int port = Int32.Parse(ti.Text.Substring(3));
			Settings.port = port;

			setPortSettings();
		}

        /// <summary>
        /// Set com port baudrate setting.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="ea"></param>
		private void clickedBaudrateSelect(object Sender, System.EventArgs ea)
		{
			ToolStripItem ti = (ToolStripItem) Sender;

			// The item text itself is the baudrate, for example "57600".
			int baudrate = Int32.Parse(ti.Text);

			Settings.baudrate = baudrate;

			setBaudrateSettings();
		}

        /// <summary>
        /// Set TTY baudrate setting.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="ea"></param>
		private void clickedTTYBaudrateSelect(object Sender, System.EventArgs ea)
		{
			ToolStripItem ti = (ToolStripItem) Sender;

			int baudrate = Int32.Parse(ti.Text);

			Settings.TTYBaudrate = baudrate;

			setTTYBaudrateSettings();
		}

        /// <summary>
        /// Set auto-reload setting.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="ea"></param>
        private void clickedAutoReload(object Sender, System.EventArgs ea)
        {
            // The checks are separate exact text matches. A text that matches none leaves the
            // setting unchanged but still refreshes the check marks below.
            ToolStripItem ti = (ToolStripItem)Sender;

            if (ti.Text.Equals("Yes"))
            {
                // These values must match the item positions that setAutoReloadSettings compares
                // against: Yes, No, Ask.
                Settings.autoReload = Settings.RELOAD_YES;
            }

            if (ti.Text.Equals("No"))
            {
                Settings.autoReload = Settings.RELOAD_NO;
            }

            if (ti.Text.Equals("Ask"))
            {
                Settings.autoReload = Settings.RELOAD_ASK;
            }

            setAutoReloadSettings();
        }

        /// <summary>
        /// Set default action setting.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="ea"></param>
        private void clickedDefaultAction(object Sender, System.EventArgs ea)
        {
            ToolStripItem ti = (ToolStripItem)Sender;

            // As with auto-reload, only the two exact texts change the setting.
            if (ti.Text.Equals("Open"))
            {
                Settings.defaultAction = Settings.ACTION_OPEN;
            }

            if (ti.Text.Equals("Execute Task List"))
            {
                Settings.defaultAction = Settings.ACTION_TASKLIST;
            }

            setDefaultActionSettings();
        }

        /// <summary>
        /// Select target setting.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="ea"></param>
        private void clickedDeviceSet(object Sender, System.EventArgs ea)
        {
            ToolStripItem ti = (ToolStripItem)Sender;
            String tn = ti.Text;

            // "Auto" is stored as null, which the rest of the form reads as identify the chip on
            // every operation.
            if (tn.Equals("Auto"))
            {
                tn = null;
            }

            Settings.selectedTarget = tn;

            setDeviceSettings();
        }

        /// <summary>
        /// Select a boolean setting.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="ea"></param>
        private void clickSetting(object Sender, System.EventArgs ea)
		{
			ToolStripItem ti = (ToolStripItem) Sender;

			// Each option flips its static flag, and setSettings then copies all flags back to the
			// menu and re-applies the window mode.
			if (ti.Text.Equals("Activate RTS")) { Settings.rts = !Settings.rts; }
			if (ti.Text.Equals("Activate DTR")) { Settings.dtr = !Settings.dtr; }
			if (ti.Text.Equals("Verify set target")) { Settings.verifySetTarget = !Settings.verifySetTarget; }
			if (ti.Text.Equals("Show confirmations")) { Settings.showSuccesDialogs = !Settings.showSuccesDialogs; }
			if (ti.Text.Equals("Make sounds")) { Settings.makeSounds = !Settings.makeSounds; }
            if (ti.Text.Equals("Mini window")) { Settings.miniWindow = !Settings.miniWindow; }

			setSettings();
		}

        /// <summary>
        /// Set ports setting status.
        /// </summary>
		void setPortSettings()
		{
			// beenset records whether the stored port is still present among the scanned ports.
			bool beenset = false;

			for (int i = 0; i < portToolStripMenuItem.DropDown.Items.Count; ++i)
			{
				ToolStripMenuItem mi = (ToolStripMenuItem) portToolStripMenuItem.DropDown.Items[i];
				// Every item here came from scanPorts and starts with "COM", so the parse yields
				// the port number.
				int port = Int32.Parse(mi.Text.Substring(3));

				mi.Checked = (port == Settings.port);
				
				if (port == Settings.port) { beenset = true; }
			}

			// When the stored port is gone, the first listed port becomes the setting. With no
			// ports at all, the stored value is kept and nothing is checked.
			if (!beenset && portToolStripMenuItem.DropDown.Items.Count > 0)
            {
                Settings.port = Int32.Parse(portToolStripMenuItem.DropDown.Items[0].Text.Substring(3));
                ((ToolStripMenuItem) portToolStripMenuItem.DropDown.Items[0]).Checked = true;
            }
		}

        /// <summary>
        /// Set baudrate setting status.
        /// </summary>
		void setBaudrateSettings()
		{
			// A stored baudrate that is not in the list leaves every item unchecked and the
			// setting itself unchanged.
			for (int i = 0; i < baudrateToolStripMenuItem.DropDown.Items.Count; ++i)
			{
				ToolStripMenuItem mi = (ToolStripMenuItem) baudrateToolStripMenuItem.DropDown.Items[i];
				int brate = Int32.Parse(mi.Text);

				mi.Checked = (brate == Settings.baudrate);
			}
		}

        /// <summary>
        /// Set TTY baudrate status.
        /// </summary>
        void setTTYBaudrateSettings()
        {
            for (int i = 0; i < TTYbaudrateToolStripMenuItem.DropDown.Items.Count; ++i)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)TTYbaudrateToolStripMenuItem.DropDown.Items[i];
                int brate = Int32.Parse(mi.Text);

                mi.Checked = (brate == Settings.TTYBaudrate);
            }
        }

        /// <summary>
        /// Set auto-reload setting status.
        /// </summary>
        void setAutoReloadSettings()
        {
            for (int i = 0; i < autoreloadToolStripMenuItem.DropDown.Items.Count; ++i)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)autoreloadToolStripMenuItem.DropDown.Items[i];
                // The menu index is the stored value, so the dropdown order must stay Yes, No, Ask
                // to match RELOAD_YES, RELOAD_NO and RELOAD_ASK.
                mi.Checked = (Settings.autoReload == i);
            }
        }

        /// <summary>
        /// Set default action setting status.
        /// </summary>
        void setDefaultActionSettings()
        {
            for (int i = 0; i < defaultActionToolStripMenuItem.DropDown.Items.Count; ++i)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)defaultActionToolStripMenuItem.DropDown.Items[i];
                // The index is compared with Settings.defaultAction, so Open must stay first
                // (ACTION_OPEN) and Execute Task List second (ACTION_TASKLIST).
                mi.Checked = (Settings.defaultAction == i);
            }
        }

        /// <summary>
        /// Set boolean options setting status.
        /// </summary>
		void setSettings()
		{
			// Runs at startup and after each boolean toggle, and then re-applies the window mode.
			// In normal mode any toggle therefore sets the window back to 464 by 400.
			activateRTSToolStripMenuItem.Checked = Settings.rts;
			activateDTRToolStripMenuItem.Checked = Settings.dtr;
			verifyTargetToolStripMenuItem.Checked = Settings.verifySetTarget;
			showConfirmationsToolStripMenuItem.Checked = Settings.showSuccesDialogs;
			makeSoundsToolStripMenuItem.Checked = Settings.makeSounds;
            miniWindowToolStripMenuItem.Checked = Settings.miniWindow;
            if (Settings.miniWindow)
            {
                ChangeToMiniWindow();
            }
            else
            {
                ChangeToNormalWindow();
            }
        }

        /// <summary>
        /// Set device setting status.
        /// </summary>
        void setDeviceSettings()
        {
            // SelectItem reports whether the name was found in the column holder.
            bool beenset = false;

            if (Settings.selectedTarget == null)
            {
                beenset = menuDevices.SelectItem("Auto");
            }
            else
            {
                beenset = menuDevices.SelectItem(Settings.selectedTarget);
            }

            // An unknown stored name only moves the menu mark to Auto. Settings.selectedTarget
            // keeps its stored value.
            if (!beenset) { menuDevices.SelectItem("Auto"); }
        }

        /// <summary>
        /// Show about dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new AboutForm().ShowDialog(this);
		}

        /// <summary>
        /// Display the loaded hex file image.
        /// </summary>
        public void DisplayImage()
        {
            // The box is cleared before the whole image is rendered again as RTF, and the title is
            // then rebuilt from the image's file name.
            richTextBox1.Clear();
            richTextBox1.Rtf = image.ToRTF();
            DisplayFileName(image.filename);
        }

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}

        /// <summary>
        /// On closing..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
			// Both threads are stopped before settings and the recent-file list are written, and
			// the preserve form is closed last.
			art.Stop();
            mt.Stop();
            Settings.Save();
            ruf.WriteRUF();
            pform.Close();
            Log.write("BumbleBee closed");
        }

        /// <summary>
        /// Show task list configuration dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configureTaskListToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new TaskListForm().ShowDialog(this);
		}

        /// <summary>
        /// Show hex file open dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openFile_Click(object sender, EventArgs e)
		{
			// A cancelled dialog leaves the current image untouched.
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				OpenFile(openFileDialog1.FileName);
			}
		}

        /// <summary>
        /// Open file.
        /// </summary>
        /// <param name="file"></param>
        private void OpenFile(String file)
        {
			try
			{
				// The new HexImage is built first. If reading fails, the exception skips the
				// remaining steps, so the old image, recent list and display stay as they were.
				image = new HexImage(file);
				// The file is added to the recent list, and the File menu is rebuilt from it
				// before the image is shown.
				ruf.AddFile(file);
				CheckRUF();
				DisplayImage();
                // The reloader is pointed at the newly opened file.
                art.SetFile(file);
			}
			catch(Exception ex)
			{
				new ErrorForm(ex).ShowDialog(this);
			}
        }

        /// <summary>
        /// From another thread..
        /// </summary>
        public void ReloadFileFromOtherThread()
        {
            // A hidden form (for example in mini or closing state) gets no reload. Invoke runs
            // ReloadFile on the form's UI thread and blocks the calling thread until it finishes.
            if (this.Visible)
            {
                Invoke(new ReloadFileDelegate(this.ReloadFile));
            }
        }

        public delegate void ReloadFileDelegate();

        /// <summary>
        /// Reload hex file.
        /// </summary>
        public void ReloadFile()
        {
            try
            {
                // An image that was never saved or loaded has no file. The exception is caught
                // below and shown as an error.
                if (image.filename == null) { throw new Exception("No image to reload yet"); }

                image.ReloadFile();

                DisplayImage();

                // The marker is appended only when none is showing. DisplayImage above has already
                // reset the title to "BumbleBee - name".
                if (reloadDisplayCounter == 0)
                {
                    Text += " * reloaded *";
                }

                // Five gives timer1_Tick a fixed number of ticks before it strips the marker
                // again.
                reloadDisplayCounter = 5;
            }
            catch (Exception ex)
            {
                new ErrorForm(ex).ShowDialog(this);
            }
        }

        /// <summary>
        /// Create a new hex file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newFile_Click(object sender, EventArgs e)
        {
			// Replaces the image with an empty one rather than clearing the old object.
			image = new HexImage();
			richTextBox1.Clear();

            // The reloader no longer has a file, and the title shows "[untitled]".
            art.SetFile(null);
            lastFileName = "";
            DisplayFileName(null);
        }

        /// <summary>
        /// Show hex file save dialog, unless the file is already created, then just save..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The reloader is paused for the whole save and resumed on both the normal and the
                // error path.
                art.PauseReloader();

                // An image without a file name asks for one. A cancelled dialog leaves the name
                // null, and nothing is written.
                if (image.filename == null)
                {
                    if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                    {
                        image.filename = saveFileDialog1.FileName;

                        image.SaveFile();

						DisplayFileName(image.filename);

                        // The name is added to the recent list here, but the File menu is only
                        // rebuilt on the next CheckRUF call.
                        ruf.AddFile(image.filename);
                    }
                }
                else
                {
                    image.SaveFile();
                }

                // After a cancelled first save this passes null.
                art.SetFile(image.filename);

                art.ResumeReloader();
            }
            catch(Exception ex)
            {
                art.ResumeReloader();
                new ErrorForm(ex).ShowDialog(this);
            }
        }

        /// <summary>
        /// Show hex file save as dialog, always.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveAs_Click(object sender, EventArgs e)
		{
            try
            {
                art.PauseReloader();

                // The current name is put in the dialog as the starting suggestion.
                if (image.filename != null)
                {
                    saveFileDialog1.FileName = image.filename;
                }

                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    image.filename = saveFileDialog1.FileName;

                    image.SaveFile();

					DisplayFileName(image.filename);
                }

                // After a cancelled dialog the old name is still handed to the reloader.
                if (image.filename != null)
                {
                    art.SetFile(image.filename);
                }

                art.ResumeReloader();
            }
			catch(Exception ex)
			{
				art.ResumeReloader();
				new ErrorForm(ex).ShowDialog(this);
			}
		}

        /// <summary>
        /// Reload hex file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void reloadFile_Click(object sender, EventArgs e)
        {
            ReloadFile();
        }

        /// <summary>
        /// Show programmer information.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void identifyToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // Asks only the programmer, not the target. The type and version become available
                // once Connect has returned.
                WBus wb = new WBus();

                wb.Connect();
                new ProgrammerInfoForm(wb.programmingDeviceType, wb.programmingDeviceVersion).ShowDialog(this);
                wb.Close();
            }
            catch (Exception ex)
            {
                new ErrorForm(ex).ShowDialog(this);
            }
        }
        /// <summary>
        /// Mini window mode..
        /// </summary>
        void ChangeToMiniWindow()
        {
            // Restores the window from maximized or minimized before resizing, so that the size
            // below applies.
            this.WindowState = FormWindowState.Normal;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            // Sets the client height to the menu strip plus the tool strip, so the hex view and
            // column panel are cut off and only the commands stay visible; the width fits every menu.
            SetClientSizeCore(Math.Max(280, menuStrip1.PreferredSize.Width), menuStrip1.Height + toolStrip1.Height);
            // Keeps the small command window above other windows.
            this.TopMost = true;
        }

        /// <summary>
        /// Normal window mode..
        /// </summary>
        void ChangeToNormalWindow()
        {
            // Outer size, not client size, so the hex view gets the space left below the menu,
            // tool strip and column panel.
            this.Width = 464;
            this.Height = 400;
            this.WindowState = FormWindowState.Normal;
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MinimizeBox = true;
            this.MaximizeBox = true;
            this.TopMost = false;
        }

        /// <summary>
        /// Show information of target device.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void identifyToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// wb is declared outside the try so that the catch can close the bus if any step
			// fails.
			WBus wb = null;

            try
            {
                wb = new WBus();
                BusTarget bt = new BusTarget(wb);

                bt.Connect();
                // Identify fills in the target, device code, ID and revision that are shown below.
                bt.Identify();

                // With no fixed target, the device menu is set back to Auto after the chip has
                // been identified.
                if (Settings.selectedTarget == null)
                {
                    TargetSelectReset();
                }

                // The bus is closed before the info dialog opens, so the port is not held while
                // the user reads it.
                bt.Close();

                if (bt.GetTarget() != null)
                {
                    Sound.OK();
                    // Each code is shown as a four-digit hex string.
                    new TargetInfoForm(bt.GetTarget().name, Common.DecToHex(bt.GetDeviceCode(), 4), Common.DecToHex(bt.GetDeviceID(), 4), Common.DecToHex(bt.GetDeviceRevision(), 4)).ShowDialog(this);
                }
                else
                {
                    throw new Exception("Target has no ID...");
                }
            }
            catch (Exception ex)
            {
				// Errors from closing are swallowed so the original error is the one reported.
				try
				{
					if (wb != null) { wb.Close();}
				}
				catch {}
				
                new ErrorForm(ex).ShowDialog(this);
            }
        }

        /// <summary>
        /// Start TTY console.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TTYStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The code string depends on which item was clicked: "0000" for B6T (the default),
            // then "0001", "0002" and "0003" for B6I, AUXT and AUXI.
            String start = "0000";

            if (sender == b6IToolStripMenuItem)
            {
                start = "0001";
            }
            else if (sender == aUXTToolStripMenuItem)
            {
                start = "0002";
            }
            else if (sender == aUXIToolStripMenuItem)
            {
                start = "0003";
            }
            
            // Any exception from the console form is dropped without a dialog.
            try
            {
                new TTYForm(start).ShowDialog(this);
            }
            catch { }
        }

        /// <summary>
        /// Display correct file name in the title bar.
        /// </summary>
        /// <param name="fileName"></param>
        public void DisplayFileName(String fileName)
        {
            if (fileName != null)
            {
                // Only the part after the last backslash is kept: "C:\work\a.hex" becomes "a.hex".
                // A name without a backslash is kept whole.
                fileName = fileName.Substring(fileName.LastIndexOf('\\') + 1);
            }

            // lastFileName gets the short name, or null for an untitled image.
            lastFileName = fileName;

            if (fileName == null) { fileName = "[untitled]"; }

            this.Text = "BumbleBee - " + fileName;
        }

        /// <summary>
        /// Check and display any errors from the main processing thread.
        /// </summary>
        private void timer1_Tick(Object myObject, EventArgs myEventArgs)
        {
            // mt is checked because the timer is enabled in InitializeComponent, which runs before
            // the constructor creates the worker.
            if (mt != null)
            {
                Exception err = mt.GetError();

                // Each tick shows at most one error. The dialog is modal, so ticks arriving
                // meanwhile are handled after it closes.
                if (err != null)
                {
                    new ErrorForm(err).ShowDialog(this);

                    // On an auto-close task-list run that failed, the form closes only after the
                    // user has dismissed the error.
                    if (closethis && Settings.autoClose)
                    {
                        timer2.Start();
                    }
                }
            }

            // hex file reload check..
            if (reloadDisplayCounter > 0)
            {
                // On the first tick after a reload the image file is read again.
                if (reloadDisplayCounter == 5)
                {
                    image.ReloadFile();
                }

                reloadDisplayCounter--;

                // Counting from 5, the fourth tick brings the counter to 1 and removes the marker.
                // At the default 100 ms interval the marker shows for about 0.4 s.
                if (reloadDisplayCounter == 1)
                {
                    String text = this.Text;

                    if (text.EndsWith(" * reloaded *"))
                    {
                        // 13 is the length of " * reloaded *", and it is stripped only when it is
                        // still at the end of the title.
                        this.Text = text.Substring(0, text.Length - 13);
                    }

                    reloadDisplayCounter = 0;
                }
            }
        }

        /// <summary>
        /// Reset the device selection to Auto.
        /// </summary>
        private void TargetSelectReset()
        {
            // Only the menu mark changes; Settings.selectedTarget stays null.
            menuDevices.SelectItem("Auto");
        }

        /// <summary>
        /// Download to image from target.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void download_Click(object sender, EventArgs e)
        {
			// The reloader stays paused for the whole modal operation, and finally resumes it even
			// if something throws.
			art.PauseReloader();
			
			try
			{
				ProgressForm pf = new ProgressForm("Download...", downloadImageList);

				// Action 1 is download. The worker reports to pf, and ShowDialog blocks here until
				// the progress form closes.
				mt.SetAction(1, pf);

				pf.ShowDialog(this);

				if (Settings.selectedTarget == null)
				{
					TargetSelectReset();
				}

				// A downloaded image replaces the current one. Its file name is cleared and the
				// reloader is detached, so a later Save asks for a new name.
				if (mt.GetImage() != null) { image = mt.GetImage(); image.filename = null; art.SetFile(null); DisplayImage(); }
			}
			finally
			{
				art.ResumeReloader();
			}
        }

        /// <summary>
        /// Upload to target from image..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upload_Click(object sender, EventArgs e)
        {
			art.PauseReloader();
			
			try
			{
                // Upload needs an image with data. Otherwise an error is shown and the worker is
                // not started.
                if ((image == null) || (!image.HasData()))
                {
                    new ErrorForm(new Exception("No image to upload to target yet...")).ShowDialog(this);
                }
                else
                {
                    // The worker takes the image before the action starts; action 2 is upload.
                    mt.SetImage(image);
					
                    ProgressForm pf = new ProgressForm("Upload...", uploadImageList);

                    mt.SetAction(2, pf);

                    pf.ShowDialog(this);
					
					if (Settings.selectedTarget == null)
					{
						TargetSelectReset();
					}
                }
            }
			finally
			{
				art.ResumeReloader();
			}
        }

        /// <summary>
        /// Verify image with target..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void verify_Click(object sender, EventArgs e)
        {
			art.PauseReloader();
			
			try
			{
                // Same guard as upload; action 3 is verify.
                if ((image == null) || (!image.HasData()))
                {
                    new ErrorForm(new Exception("No image to verify...")).ShowDialog(this);
                }
                else
                {
                    mt.SetImage(image);

                    ProgressForm pf = new ProgressForm("Verify...", verifyImageList);

                    mt.SetAction(3, pf);

                    pf.ShowDialog(this);
					
					if (Settings.selectedTarget == null)
					{
						TargetSelectReset();
					}
                }
            }
			finally
			{
				art.ResumeReloader();
			}
        }

        /// <summary>
        /// Returns true only when every bus step succeeded. Errors are reported here, so
        /// erase_Click only has to handle success.
        /// </summary>
        private bool Erase()
        {
			WBus wb = null;
			
            try
            {
                wb = new WBus();
                BusTarget bt = new BusTarget(wb);

                bt.Connect();
                bt.Identify();

                // The preserve check reads the chip's preserved locations before bt.Erase runs,
                // while they still hold their old values.
                CheckTargetPreserve(bt); // check to update pinned memory list..

                if (Settings.selectedTarget == null)
                {
                    TargetSelectReset();
                }

                bt.Erase();

                // On success the bus is closed after the erase. On failure the catch closes it
                // instead.
                bt.Close();

                return true;
            }
            catch (Exception ex)
            {
				try
				{
					if (wb != null) { wb.Close();}
				}
				catch {}
				
                new ErrorForm(ex).ShowDialog(this);
            }

            return false;
        }

        /// <summary>
        /// Send a command to erase the target.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void erase_Click(object sender, EventArgs e)
        {
            // Sound and confirmation come only on success, and the dialog only when confirmations
            // are switched on.
            if (Erase())
            {
                Sound.OK();

                if (Settings.showSuccesDialogs)
                {
                    new OKForm("Erase", "Target succesfully erased").ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Follows the same sequence as Erase, with bt.Run in place of bt.Erase.
        /// </summary>
        private bool Run()
        {
            WBus wb = null;

            try
            {
                wb = new WBus();
                BusTarget bt = new BusTarget(wb);

                bt.Connect();
                bt.Identify();

                CheckTargetPreserve(bt); // check to update pinned memory list..

                if (Settings.selectedTarget == null)
                {
                    TargetSelectReset();
                }

                bt.Run();

                bt.Close();

                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    if (wb != null) { wb.Close(); }
                }
                catch { }

                new ErrorForm(ex).ShowDialog(this);
            }

            return false;
        }

        /// <summary>
        /// Send a command to run the target.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void run_Click(object sender, EventArgs e)
        {
            // Same success handling as erase_Click.
            if (Run())
            {
                Sound.OK();

                if (Settings.showSuccesDialogs)
                {
                    new OKForm("Run", "Target succesfully put into run mode.").ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Print the opened hex file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((image == null) || (!image.HasData()))
            {
                new ErrorForm(new Exception("No image to print")).ShowDialog(this);
            }
            else
            {
                // The dialog is tied to the shared document, so PrintPage is what draws the pages.
                printDialog1.Document = printDocument1;

                if (printDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        printDocument1.Print();
                    }
                    catch (Exception ex)
                    {
                        new ErrorForm(ex).ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Execute the print command..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printDocument1_PrintPage(Object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // The full path is printed, unlike the title bar, which shows only the short name.
            string filename = "[not saved]";

            if (image.filename != null)
            {
                filename = image.filename;
            }

            float linesPerPage = 0;
            float yPos = 0;
            int loopCounter = 0;
            float leftMargin = 0;
            float topMargin = 0;
            string line = null;

            Font printFont = new Font("Courier New", 10);
            Font boldFont = new Font("Courier New", 10, FontStyle.Bold);

            leftMargin = e.MarginBounds.Left;
            topMargin = e.MarginBounds.Top;

            // Two line heights are kept back: the header goes on the first line, and text starts
            // two lines below the top margin.
            linesPerPage = e.MarginBounds.Height / printFont.GetHeight(e.Graphics) - 2;

            // For example, 120 text lines with linesPerPage at 50.6 give Math.Ceiling(120 / 50) =
            // 3 pages.
            int pages = (int)Math.Ceiling(richTextBox1.Lines.Length / Math.Truncate(linesPerPage));

            e.Graphics.DrawString(filename, boldFont, Brushes.Black, leftMargin, topMargin, new StringFormat());
            e.Graphics.DrawString("Page " + currentPage + " / " + pages, printFont, Brushes.Black, e.MarginBounds.Right - e.Graphics.MeasureString("Page " + currentPage + " / " + pages, printFont).Width, topMargin, new StringFormat());

            // Resumes at currentLine, which the previous page's call left past its last printed
            // line.
            while ((loopCounter < linesPerPage) && (currentLine < richTextBox1.Lines.Length))
            {
                line = richTextBox1.Lines[currentLine++];

                yPos = topMargin + ((loopCounter + 2) * printFont.GetHeight(e.Graphics));

                // The first 13 characters are drawn in bold. Substring(14) below needs each line
                // to be at least 14 characters long.
                e.Graphics.DrawString(line.Substring(0, 13), boldFont, Brushes.Black, leftMargin, yPos, new StringFormat());

                SizeF size = e.Graphics.MeasureString(line.Substring(0, 13), boldFont);

                // The regular part starts at column 14 and is placed just after the measured width
                // of the bold part.
                e.Graphics.DrawString("   " + line.Substring(14), printFont, Brushes.Black, leftMargin + size.Width, yPos, new StringFormat());

                loopCounter++;
            }

            // More pages are requested only while lines remain. The last page resets the counters
            // for the next print or preview.
            if ((line != null) && (currentLine < richTextBox1.Lines.Length))
            {
                currentPage++;
                e.HasMorePages = true;
            }
            else
            {
                currentLine = 0;
                currentPage = 1;
                e.HasMorePages = false;
            }
            // Both fonts are created per page and disposed once it is drawn.
            printFont.Dispose();
            boldFont.Dispose();
        }

        /// <summary>
        /// Download a part from the target into the image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downloadPart_Click(object sender, EventArgs e)
        {
            int part = -1;
            String str = ((ToolStripMenuItem)sender).Text.ToUpper();

            // The region code passed to the worker follows the end of the item text. A text
            // matching none of these leaves -1. "Upload user ID" matches through its "ID"
            // ending.
            if (str.EndsWith("CODE")) { part = Target.REG_CODE; }
            else if (str.EndsWith("DATA")) { part = Target.REG_DATA; }
            else if (str.EndsWith("ID"))   { part = Target.REG_USERID; }
            else if (str.EndsWith("CONFIGURATION")) { part = Target.REG_CONFIG; }

            // From here on it matches download_Click, with the region code passed to the worker as
            // well.
            art.PauseReloader();

            try
            {
                ProgressForm pf = new ProgressForm("Download...", downloadImageList);

                mt.SetAction(1, part, pf);

                pf.ShowDialog(this);

                if (Settings.selectedTarget == null)
                {
                    TargetSelectReset();
                }

                // A region download is merged into the current image with Add, so the file name
                // and the other regions stay.
                if (mt.GetImage() != null) { image.Add(mt.GetImage()); DisplayImage(); }
            }
            finally
            {
                art.ResumeReloader();
            }
        }

        /// <summary>
        /// Upload a part from the image to the target.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uploadPart_Click(object sender, EventArgs e)
        {
            int part = -1;
            String str = ((ToolStripMenuItem)sender).Text.ToUpper();

            if (str.EndsWith("CODE")) { part = Target.REG_CODE; }
            else if (str.EndsWith("DATA")) { part = Target.REG_DATA; }
            else if (str.EndsWith("ID")) { part = Target.REG_USERID; }
            else if (str.EndsWith("CONFIGURATION")) { part = Target.REG_CONFIG; }

            // The reloader is paused before the image check, and finally resumes it on every path.
            art.PauseReloader();

            try
            {
                if ((image == null) || (!image.HasData()))
                {
                    new ErrorForm(new Exception("No image to upload to target yet...")).ShowDialog(this);
                }
                else
                {
                    mt.SetImage(image);

                    ProgressForm pf = new ProgressForm("Upload...", uploadImageList);

                    // Action 2 with a region code uploads only that region of the image.
                    mt.SetAction(2, part, pf);

                    pf.ShowDialog(this);

                    if (Settings.selectedTarget == null)
                    {
                        TargetSelectReset();
                    }
                }
            }
            finally
            {
                art.ResumeReloader();
            }
        }

        /// <summary>
        /// Verify a part of the image with the target.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void verifyPart_Click(object sender, EventArgs e)
        {
            int part = -1;
            String str = ((ToolStripMenuItem)sender).Text.ToUpper();

            if (str.EndsWith("CODE")) { part = Target.REG_CODE; }
            else if (str.EndsWith("DATA")) { part = Target.REG_DATA; }
            else if (str.EndsWith("ID")) { part = Target.REG_USERID; }
            else if (str.EndsWith("CONFIGURATION")) { part = Target.REG_CONFIG; }

            art.PauseReloader();

            try
            {
                if ((image == null) || (!image.HasData()))
                {
                    new ErrorForm(new Exception("No image to verify...")).ShowDialog(this);
                }
                else
                {
                    mt.SetImage(image);

                    ProgressForm pf = new ProgressForm("Verify...", verifyImageList);

                    // Action 3 with a region code verifies only that region.
                    mt.SetAction(3, part, pf);

                    pf.ShowDialog(this);

                    if (Settings.selectedTarget == null)
                    {
                        TargetSelectReset();
                    }
                }
            }
            finally
            {
                art.ResumeReloader();
            }
        }

        /// <summary>
        /// Execute the earlier defined task list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void executeList_Click(object sender, EventArgs e)
        {
            // Paused for the whole list, including the optional file reload below.
            art.PauseReloader();

            try
            {
                // The upload and verify bits of executelist need image data. This local bool
                // hides the image field, so the field is reached as this.image below.
                bool image = (((Settings.executelist & Settings.EXECUTE_LIST_UPLOAD) == Settings.EXECUTE_LIST_UPLOAD) || ((Settings.executelist & Settings.EXECUTE_LIST_VERIFY) == Settings.EXECUTE_LIST_VERIFY));

                if (image) // if upload or verify in list, remember to get new image..
                {
                    if ((this.image == null) || (!this.image.HasData())) // if no image data..
                    {
                        new ErrorForm(new Exception("No image to upload or verify yet...")).ShowDialog(this);
                        // This return still passes through finally, so the reloader is resumed and
                        // the auto-close step runs even though nothing was executed.
                        return;
                    }
                }

                // The reload bit reloads the file before the list runs. For an image with no file name,
                // this step is skipped.
                if ((Settings.executelist & Settings.EXECUTE_LIST_RELOAD) == Settings.EXECUTE_LIST_RELOAD) // if reload in list..
                {
                    if ((this.image != null) && (this.image.filename != null)) // if have a filename..
                    {
                        // ReloadFile shows its own error dialog on failure, and the list then
                        // continues with the image already in memory.
                        ReloadFile();
                    }
                }

                // The four image lists are given in the order start, upload, verify, end.
                ProgressForm pf = new ProgressForm("Task list...", new ImageList[] { listStartImageList, uploadImageList, verifyImageList, listEndImageList });

                if (image) // if upload or verify in list, get new image..
                {
                    mt.SetImage(this.image);
                }

                // Action 4 runs the configured task list on the worker.
                mt.SetAction(4, pf);

                pf.ShowDialog(this);

                if (Settings.selectedTarget == null)
                {
                    TargetSelectReset();
                }
            }
            finally
            {
                art.ResumeReloader();

                // autoClose..
                if (Settings.autoClose)
                {
                    // After an error, timer1_Tick closes the form once the error has been shown.
                    // After success, timer2 closes it half a second from now.
                    if (mt.WasError())
                    {
                        closethis = true;
                    }
                    else
                    {
                        timer2.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Invokable; show hex filer reload form..
        /// </summary>
        public void ShowReloadForm()
        {
            // Same pattern as ReloadFileFromOtherThread: nothing happens while the form is hidden,
            // and the calling thread waits for the dialog to close.
            if (this.Visible)
            {
                Invoke(new ShowReloadFormDelegate(this.InvShowReloadForm));
            }
        }

        public delegate void ShowReloadFormDelegate();

        /// <summary>
        /// Show hex file reload from the UI thread..
        /// </summary>
        public void InvShowReloadForm()
        {
            // The reload dialog gets the reloader so it can act on the user's choice.
            new ReloadForm(art).ShowDialog(this);
        }

        /// <summary>
        /// Save pinned memory locations to the image / hex file.
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="value"></param>
        /// <param name="mask"></param>
        public void AddPreservedToImage(int addr, int value, int mask, int addressBytes)
        {
            // Without an image the value cannot be merged, and an error is shown.
            if (image == null)
            {
                new ErrorForm(new Exception("There is no image to add the preserved values to")).ShowDialog(this);
                return;
            }

            // Reads the current word at addr using the chip's address width.
            int iv = image.GetW(addr, addressBytes);
            int nv = value & mask;

            // Only the masked bits come from the chip. For example, image word 0x3FFF, value
            // 0x1234 and mask 0x00FF give 0x3F00 | 0x34 = 0x3F34.
            int ni = (iv & ~mask) | nv;

            image.SetW(addr, addressBytes, ni);

            // The view is redrawn without DisplayImage, so the title is left unchanged.
            richTextBox1.Rtf = image.ToRTF();
        }

        /// <summary>
        /// Show pinned memory list dialog form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void preservedValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the form that already exists rather than a new one; it keeps whatever entries
            // it has.
            pform.Visible = true;
        }

        /// <summary>
        /// Preview printing..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((image == null) || (!image.HasData()))
            {
                new ErrorForm(new Exception("No image to print.")).ShowDialog(this);
            }
            else
            {
                printPreviewDialog1.Document = printDocument1;
                // Mono's preview leaves its own controller in the document; later prints need the old one.
                System.Drawing.Printing.PrintController controller = printDocument1.PrintController;

                try
                {
                    printPreviewDialog1.ShowDialog(this);
                }
                catch (Exception ex)
                {
                    new ErrorForm(ex).ShowDialog(this);
                }
                // The saved controller is put back after the dialog closes, including after an
                // error.
                printDocument1.PrintController = controller;
            }
        }

        /// <summary>
        /// Show help documentation..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void helpTopicsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The help file name has no path, so it is looked up relative to the current
            // directory.
            Help.ShowHelp(this, "bumblebee.chm");
        }

        /// <summary>
        /// Show data edit dialog..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The edit dialog gets this form so it can call SetDataValue.
            new DataEditForm(this).ShowDialog(this);
        }

        /// <summary>
        /// Set value into hex file image..
        /// </summary>
        /// <param name="address"></param>
        /// <param name="value"></param>
        /// <param name="datatype"></param>
        public void SetDataValue(int address, int value, int datatype)
        {
            // Without an image the value is dropped silently.
            if (image == null) { return; }

            if (datatype == DataEditForm.DATABYTE)
            {
                image.Set(address, value);
            }
            else
            {
                int val = value;

                if (datatype == DataEditForm.DATAWORDLSB)
                {
                    // DATAWORDLSB swaps the two bytes before a two-byte write: 0x1234 is stored as
                    // 0x3412. DATABYTE writes a single byte, and any other value writes the word
                    // unswapped.
                    val = (((value << 8) & 0xff00) | (value >> 8));
                }

                // Both word forms are written as two bytes at address.
                image.SetW(address, 2, val);
            }

            // Redraws the view so the new value is visible.
            richTextBox1.Rtf = image.ToRTF();
        }

        /// <summary>
        /// Find position in the hex image and show data edit dialog..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void richTextBox1_DoubleClick(object sender, EventArgs e)
        {
            // The click position and the plain text are read together so that column arithmetic
            // works on the same text.
            int ss = richTextBox1.SelectionStart;
            String rt = richTextBox1.Text;

            int i = ss - 1;

            // i stops on the newline before the clicked line, or at -1 on the first line. The line
            // then starts at i + 1.
            for ( ; (i >= 0) && (rt[i] != '\n'); i--);

            // Without an image (empty text) there is no address to read.
            if (rt.Length < i + 7) return;

            // The first six characters of the line are read as the hex address of its first data
            // byte.
            int addr = Common.HexToDec(rt.Substring(i + 1, 6));

            // Data starts at column 14, and each byte takes three characters. With the line at
            // index 0 (i = -1) and a click at 20: (21 - 15) / 3 = 2, so addr2 = addr + 2.
            int addr2 = addr + ((ss - i - 15) / 3);

            int value = 0;

            // A click inside the address columns opens nothing and only removes the selection.
            if ((ss - i) >= 15)
            {
                // Reads the two hex digits of the clicked byte. In the example above that is the
                // text at index 20 and 21.
                value = Common.HexToDec(rt.Substring(i + 15 + ((addr2 - addr) * 3), 2));

                new DataEditForm(this, addr2, value).ShowDialog(this);
            }
            else
            {
                richTextBox1.DeselectAll();
            }
        }

        /// <summary>
        /// Clear preserved memory locations list..
        /// </summary>
        public void ClearPreservedTarget()
        {
            // An empty lastTarget makes the next CheckTargetPreserve rebuild and re-read the list,
            // even for the same chip.
            lastTarget = "";
        }

        /// <summary>
        /// Auto-close timer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer2_Tick(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which stops the threads and saves settings.
            Close();
        }

        /// <summary>
        /// Auto-execute timer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer3_Tick(object sender, EventArgs e)
        {
            // Stopped first so that the task list runs exactly once. The null arguments are unused
            // by executeList_Click.
            timer3.Stop();
            executeList_Click(null, null);
        }

        #endregion

    }
}
