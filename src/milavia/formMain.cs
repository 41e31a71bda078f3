/*
 * Shows an always-on-top, borderless bar that scrolls one upcoming entry at a time, draws an
 * analog clock with prev/next buttons, and repeats the scrolling text in the tray icon. The
 * constructor reads registry and serial state, loads skin images from imgPath and starts three
 * timers. ani (25 ms) and clock (60 s) both call draw, which rebuilds the background image from
 * drawClock, drawBar, drawPrio and drawButtons in that order; timer2 (150 ms) redraws the tray
 * icon. The static fields data, dspItem, posX and posXto are shared by generateData, the drawing
 * code, the tray code and the click handler. Mouse handlers drag the bar, store its position under
 * the ot05 key and snap it beside a companion bar whose position is stored under on05.
 */
namespace milavia {
	using System;
	using System.Resources;
	using System.Net;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Drawing.Imaging;
	using System.Data;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using Microsoft.Win32;
	using System.Text;
	using System.IO;
	using System.Threading;

	public partial class formMain : System.Windows.Forms.Form {
		/// <summary>
		/// Target x at which scrolled text settles; posXto is reset to this after each wrap or item
		/// change.
		/// </summary>
		private const float cPosTo = 18;
		/// <summary>
		/// Start x of the text inside the bar image, so a new item slides in from the right.
		/// </summary>
		private const float cPosX = 150;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer clock;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.Timer ani;
		
		public options opt;
		public serial seri;
		
		public static string imgPath = Application.StartupPath+"/ui/default/";
		private System.Drawing.Image imgOrig;
		private System.Drawing.Image img;
		private Graphics gph;
		
		/// <summary>
		/// Target opacity; each draw call moves Opacity 0.05 toward it.
		/// </summary>
		double o;
		public static filofax ff = null;
		public static Process[] pc = null;
		private static string date = "14.12.2004";
		/// <summary>
		/// Set true only when the stored serial passes chkSerial in getRegestry.
		/// </summary>
		public static bool activated = false;
		
		/// <summary>
		/// Trial text such as "5 days remaining"; it keeps "0" when activated or expired.
		/// </summary>
		public static string expires = "0";
		/// <summary>
		/// Polled by ani_Tick; setting it true closes the form within one 25 ms tick.
		/// </summary>
		public static bool bClose = false;
		
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem miOptions;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem miBuy;
		private System.Windows.Forms.MenuItem miAuth;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem miForum;
		private System.Windows.Forms.MenuItem miWeb;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ImageList imageListToolbar;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		
		/// <summary>
		/// Four-digit build compared with the first four characters of the stored ot_ts_fs value;
		/// it is also sent in the startup request.
		/// </summary>
		public string build = "0613";
		public string ver = "0.6.13";
		public bool expired;
		public ContextMenu origContex;
		private Utility.AdvMenu.AdvMenu advMenu;
		/// <summary>
		/// Entry i is either the plain text of menu item i, or an ArrayList whose item 0 is the
		/// parent text and whose later items are the child texts. createMenu relies on this same
		/// index layout.
		/// </summary>
		public System.Collections.ArrayList ContexMenuStrings;
		
		[DllImport("user32.dll")]
		static extern bool DestroyIcon(IntPtr hIcon);
		
		/// <summary>
		/// Opened writable in getRegestry; the drag code writes locX and locY here on every move.
		/// </summary>
		public static Microsoft.Win32.RegistryKey rgTsfs = null;
		/// <summary>
		/// Stays null when the on05 key or a parent key is missing, and FormMain_MouseDown then
		/// skips docking.
		/// </summary>
		public static Microsoft.Win32.RegistryKey rgTsfsNM = null;
		
		
		/// <summary>
		/// Current text x, eased toward posXto by smoothMove on every drawBar call.
		/// </summary>
		public static float posX = cPosX;
		/// <summary>
		/// Drifts left 0.25 per frame; at 25 ms per frame, going from 18 to below -150 takes about
		/// 672 frames, roughly 17 s.
		/// </summary>
		public static float posXto = 15;
		/// <summary>
		/// Index into data of the entry being shown; wraps in both directions.
		/// </summary>
		public static int dspItem = 0;
		
        /// <summary>
        /// Holds cEntry objects whose ts was not in the past when generateData ran.
        /// </summary>
        public static System.Collections.ArrayList data = new System.Collections.ArrayList();
		
		private Image imgReflectAll;
		private Image imgMain;
		
		private Image imgBarOrig;
		private Image imgReflect;
		
		private Font font;
		private SolidBrush brush;
		private SolidBrush brushDown;
		private SolidBrush brushOut;
		private TextureBrush brushOverlay;
		private Image imgBar;
		private Graphics gBar;
		/// <summary>
		/// Divisor for smoothMove: each frame covers 1/interlation of the remaining distance.
		/// </summary>
		private float interlation;
		/// <summary>
		/// Last string from getContent; timer2 reuses it so the tray shows the same text.
		/// </summary>
		private string sCnt;
		
		private Bitmap bmpTray;
		private Icon ic;
		private TextureBrush brushTray;
		private Image imgTrayBkg, imgTrayBkg1, imgTrayBkg2, imgTrayBkg3;
		private Font fontTray;
		private Graphics tG;
		
		private Image imgPrio1, imgPrio2, imgPrio3;
		
		string[]sMonths = {"jan", "feb", "mar", "apr", "may", "jun", "jul", "aug", "sep", "oct", "nov", "dec"};
		string[]sMonthsFull = {"January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"};
		string[]sDays = {"sun.", "mon.", "tue.", "wed.", "thu.", "fri.", "sat."};
		string[]sDaysShort = {"sun", "mon", "tue", "wed", "thu", "fri", "sat"};
		
		string sTmpGetContent;
		string  sTmpBefore;
		
		Image imgButPrev, imgButPrevOver, imgButPrevDown;
		Image imgButNext, imgButNextOver, imgButNextDown;
		Image imgButLogo;
		bool hover = false;
		bool drwButIntersect = false;
		
		Image imgDock;
		
		private Graphics gClock;
		Image imgMainBkg;
		Image imgClockBkg;
		Image imgClockMin;
		Image imgClockHor;
		
		float minAngle;
		float horAngle;
		
		SolidBrush brushUp;
		
		/// <summary>
		/// 0 means not docked, 1 docked to the right of the companion bar, 2 docked to its left.
		/// </summary>
		int iDock = 0, iDockOld;
		
		Point mouse_offset;
		bool mouseDown = false;
		
		/// <summary>
		/// Cleared by a drag, so releasing the button after a move is not handled as a click.
		/// </summary>
		bool bPerformClick = false;
		
		Process[] prcNM = null;
		Point nmLoc;
		int nmSizeX, nmSizeY, SizeX, SizeY;
		
		
		public formMain() {
			InitializeComponent();
			
			// The installer made this key and its serial value; create them when they are missing.
			RegistryKey rgKey = Registry.CurrentUser.CreateSubKey("Software\\io\\ot05");
			if(rgKey.GetValue("sn") == null){
				rgKey.SetValue("sn", "");
			}
			rgKey.Close();
			
			// Needs contextMenu1 from InitializeComponent and the ot05 key created above. It
			// removes menu items before ContexMenuStrings is captured, so the strings list only
			// the items that remain.
			getRegestry();
			
			ContexMenuStrings = createContexMenuStrings(contextMenu1);
			advMenu = new Utility.AdvMenu.AdvMenu();
			// Runs before createMenu, which hands imageListToolbar to advMenu.
			createImagelist();
			createMenu();
			
			// Every skin file is read from imgPath; a missing file throws out of the constructor.
			imgOrig = Image.FromFile(imgPath+"bar.png");
			imgBarOrig = Image.FromFile(imgPath+"bar_text.png");
			imgClockBkg = Image.FromFile(imgPath+"clock.png");
			imgClockMin = Image.FromFile(imgPath+"clock_min.png");
			imgClockHor = Image.FromFile(imgPath+"clock_hour.png");
			imgButPrev = Image.FromFile(imgPath+"bar_prev.png");
			imgButPrevOver = Image.FromFile(imgPath+"bar_prev_over.png");
			imgButPrevDown = Image.FromFile(imgPath+"bar_prev_down.png");
			imgButNext = Image.FromFile(imgPath+"bar_next.png");
			imgButNextOver = Image.FromFile(imgPath+"bar_next_over.png");
			imgButNextDown = Image.FromFile(imgPath+"bar_next_down.png");
			imgButLogo = Image.FromFile(imgPath+"bar_logo.png");
			imgPrio1 = Image.FromFile(imgPath+"prio1.png");
			imgPrio2 = Image.FromFile(imgPath+"prio2.png");
			imgPrio3 = Image.FromFile(imgPath+"prio3.png");
			imgTrayBkg1 = Image.FromFile(imgPath+"tray1.png");
			imgTrayBkg2 = Image.FromFile(imgPath+"tray2.png");
			imgTrayBkg3 = Image.FromFile(imgPath+"tray3.png");
			
			font = new Font("Arial", 8.25f, FontStyle.Bold);
			brush = new SolidBrush(Color.WhiteSmoke);
			brushDown = new SolidBrush(Color.FromArgb(180, 180, 200));
			brushOut = new SolidBrush(Color.FromArgb(255, 220, 50));
			fontTray = new Font("Arial", 7f, FontStyle.Bold);
			brushTray = new TextureBrush(Image.FromFile(imgPath+"tray_text.png"));
			
			// smoothMove moves a tenth of the remaining distance per frame.
			interlation = 10;
			// If getRegestry found the trial expired, draw sets o back to 0 on every frame.
			o = 1;
			// Clips the window to the rounded bar outline before it is first shown.
			drawReg(false, 0);
			
			ff = new filofax();
			opt = new options();
			// FormMain_MouseDown looks for the companion bar; until then there is none.
			prcNM = new Process[0];
			
			// Timers start only after images, ff and opt exist, because their handlers use them.
			clock.Start();
			ani.Start();
			timer2.Start();
			
			// A missing network must not hold the bar up.
			Thread tStartup = new Thread(new ThreadStart(traceStartup));
			tStartup.IsBackground = true;
			tStartup.Start();
		}
		
		/// <summary>
		/// Records drag state and looks up the companion bar position at the start of each press.
		/// </summary>
		private void FormMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			mouseDown = true;
			bPerformClick = true;
			// MouseMove places the form at MousePosition plus this offset.
			mouse_offset = new Point(this.Location.X-Control.MousePosition.X, this.Location.Y-Control.MousePosition.Y);
			// Used by MouseMove to test this bar's right edge against the companion bar's left
			// edge.
			SizeX = this.Size.Width;
			// The companion bar keeps its position under its own key; dock to it while it runs.
			prcNM = new Process[0];
			if(rgTsfsNM != null){
				try{
					nmLoc = new Point(Convert.ToInt32(rgTsfsNM.GetValue("locX").ToString()), Convert.ToInt32(rgTsfsNM.GetValue("locY").ToString()));
					// The companion width is taken to equal this bar's width.
					nmSizeX = SizeX;
					// Non-empty only while a process named on05 runs; MouseMove docks only then.
					prcNM = Process.GetProcessesByName("on05");
				} catch {}
			}
		}
		
		/// <summary>
		/// Restores the saved position; a missing or non-numeric value leaves the designer location
		/// in place.
		/// </summary>
		private void formMain_Load(object sender, System.EventArgs e) {
			try {
				Point p = new Point(0, 0);
				p.X = Convert.ToInt32(rgTsfs.GetValue("locX").ToString());
				p.Y = Convert.ToInt32(rgTsfs.GetValue("locY").ToString());
				this.Location = p;
			} catch {}
		}
		
		public void getRegestry(){
			// Throws if the keys are missing, which is why the constructor creates ot05 first.
			rgTsfs = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("ot05", true);
			try {
				rgTsfsNM = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("io").OpenSubKey("on05", true);
				Console.WriteLine("on found");
			} catch {}
			seri = new serial();
			
			// Disposing a MenuItem removes it from its menu, so the higher index goes first and
			// index 1 still names the intended item.
			contextMenu1.MenuItems[2].Dispose();
			contextMenu1.MenuItems[1].Dispose();
			// With a valid serial, three more entries are removed, the form is marked activated,
			// and the trial check is skipped.
			if(seri.chkSerial(rgTsfs.GetValue("sn").ToString())){
				contextMenu1.MenuItems[4].Dispose();
				contextMenu1.MenuItems[3].Dispose();
				contextMenu1.MenuItems[2].Dispose();
				activated = true;
				return;
			}
			
			// ot_ts_fs stores "build:ticks". It is rewritten with the current build and time when
			// it is missing or unreadable, or when its build is lower than build; for example,
			// "0612:…" is replaced while build is "0613".
			bool make = true;
			
			string ot_ts_fs;
			try{
				ot_ts_fs = rgTsfs.GetValue("ot_ts_fs").ToString();
				if(Convert.ToInt16(ot_ts_fs.Substring(0,4)) < Convert.ToInt16(build)){
					make = false;
				}
			} catch {
				make = false;
			}
			
			if(make == false){
				rgTsfs.SetValue("ot_ts_fs", build+":"+DateTime.Now.Ticks);
				Console.WriteLine("write: "+rgTsfs.GetValue("ot_ts_fs"));
				rgTsfs.Flush();
			}
			
			string sWhatdate = rgTsfs.GetValue("ot_ts_fs").ToString();
			Convert.ToInt32(sWhatdate.Substring(0,4));
			// Install ticks start at character 5, after the four build digits and the colon.
			long lInstalldate = Convert.ToInt64(sWhatdate.Substring(5, sWhatdate.Length-5));
			long lCurrdate = DateTime.Now.Ticks;
			long lCurruse = lCurrdate - lInstalldate;
			// Elapsed ticks become a DateTime counted from year 1, so its Day equals the whole
			// elapsed days plus 1.
			DateTime dtCurrUse = new DateTime(lCurruse);
			
			DateTime dtCurrUse2 = new DateTime(lCurruse);
			// Seven days expressed in ticks from zero; this is the trial length.
			DateTime dtVTax = new DateTime(0);
			dtVTax = dtVTax.AddDays(7);
			Console.WriteLine(dtCurrUse2.Ticks+" - "+dtVTax.Ticks);
			Console.WriteLine(dtCurrUse2+" - "+dtVTax);
			
			double d_CurrDate = dtCurrUse2.Ticks;
			double d_VTax = dtVTax.Ticks;
			
			// More than seven days elapsed hides the bar, sets the target opacity to 0 and opens
			// the serial form.
			if(d_CurrDate > d_VTax){
				Console.WriteLine("EXPIRED");
				expired = true;
				o = 0;
				Hide();
				seri.Show();
			} else {
				Console.WriteLine("NOT !!!!! EXPIRED");
				// For 2 days 3 hours elapsed, Day is 3 and the text reads "5 days remaining".
				expires = Convert.ToString(8-dtCurrUse2.Day)+" days remaining";
			}
		}

		/// <summary>
		/// Runs on a background thread. It sends build, processor count and identifier, and OS
		/// version as query values, then logs the reply parsed as an integer; every failure is
		/// swallowed.
		/// </summary>
		private void traceStartup() {
			try{
				HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create("http://www.vendor.example/ff05_startup.php?build="+build+"&cpu="+Environment.GetEnvironmentVariable("NUMBER_OF_PROCESSORS")+Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER")+"&win="+Environment.OSVersion);
				HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
				StreamReader responseReader = new StreamReader(webResponse.GetResponseStream(), Encoding.ASCII);
				String strResult = responseReader.ReadToEnd();
				responseReader.Close();
				webResponse.Close();
				
				Console.WriteLine("compare: "+Convert.ToInt32(strResult)+" "+Convert.ToInt32(build));
				
				Console.WriteLine(strResult);
			} catch {}
		}
		
		/// <summary>
		/// Exactly one entry is added per menu item, so t[i] lines up with MenuItems[i]; an item
		/// with only one child is stored as plain text.
		/// </summary>
		public ArrayList createContexMenuStrings(ContextMenu ctxMnu){
			ArrayList t = new ArrayList();
			
			for(int i=0; i<ctxMnu.MenuItems.Count; i++){
				if(ctxMnu.MenuItems[i].MenuItems.Count > 1){
					t.Add(new ArrayList());
					((ArrayList)t[i]).Add(ctxMnu.MenuItems[i].Text);
					
					for(int j=0; j<ctxMnu.MenuItems[i].MenuItems.Count; j++){
						((ArrayList)t[i]).Add(ctxMnu.MenuItems[i].MenuItems[j].Text);
					}
				} else {
					t.Add(ctxMnu.MenuItems[i].Text);
				}
			}
			
			return t;
		}
		
		/// <summary>
		/// Writes the captured texts back, then gives the menu to advMenu, which routes clicks to
		/// advMenuClick.
		/// </summary>
		public void createMenu(){
			for(int i=0; i<contextMenu1.MenuItems.Count; i++){
				if(contextMenu1.MenuItems[i].MenuItems.Count > 1){
					contextMenu1.MenuItems[i].Text = ((ArrayList)ContexMenuStrings[i])[0].ToString();
					
					for(int j=0; j<contextMenu1.MenuItems[i].MenuItems.Count; j++){
						contextMenu1.MenuItems[i].MenuItems[j].Text = ((ArrayList)ContexMenuStrings[i])[j+1].ToString();
					}
				} else {
					contextMenu1.MenuItems[i].Text = ContexMenuStrings[i].ToString();
				}
			}
			
			advMenu.MenuImages = this.imageListToolbar;
			advMenu.UpdateMenu(contextMenu1, new Utility.AdvMenu.AdvMenuClickEvent(advMenuClick));
			advMenu.BarColor = Color.FromArgb(110,110,130);
			advMenu.BackColor = Color.FromArgb(81,81,99);
			advMenu.FrameColor = Color.FromArgb(255,255,255);
			advMenu.SelectionColor = Color.FromArgb(110,110,130);
		}
		
		/// <summary>
		/// Each toolbar image is cleared to the bar colour, the light background is drawn over it,
		/// and then the slice of the toolbar_light strip starting at x = i*25 is drawn; for
		/// example, image 2 takes its slice from x 50.
		/// </summary>
		public void createImagelist(){
			Image imgTextBkg = Image.FromFile(imgPath+"toolbar_light.png");
			Image imgLightBkg = Image.FromFile(imgPath+"toolbar_light_bkg.png");
			imageListToolbar.ColorDepth = ColorDepth.Depth32Bit;
			for(int i=0; i<imageListToolbar.Images.Count; i++) {
				Image imgDirty = imageListToolbar.Images[i];
				Graphics gp_modImg = Graphics.FromImage(imgDirty);
				gp_modImg.CompositingMode = CompositingMode.SourceOver;
				gp_modImg.CompositingQuality = CompositingQuality.HighQuality;
				gp_modImg.Clear(Color.FromArgb(110,110,130));
				gp_modImg.DrawImageUnscaled(imgLightBkg, 0, 0);
				gp_modImg.DrawImage(imgTextBkg, 0, 0, new Rectangle(i*25, 0, 25+i*25, 20), GraphicsUnit.Pixel);
				gp_modImg.Flush();
				
				imageListToolbar.Images[i] = imgDirty;
				gp_modImg.Dispose();
				imgDirty.Dispose();
			}
			imgTextBkg.Dispose();
			imgLightBkg.Dispose();
		}
		
		/// <summary>
		/// Dispatches on the displayed item text, so a changed resource string stops its case from
		/// matching.
		/// </summary>
		public void advMenuClick(Object obj, EventArgs e){
			Utility.AdvMenu.AdvMenu m = ((Utility.AdvMenu.AdvMenu)obj);
			Console.WriteLine(m.Text);
			switch(m.Text){
				case "open taskmanager":
							ff.Show();
							break;
				case "close":
							this.Close();
							break;
				case "options":
							opt.Show();
							break;
				case "minimize":break;
				case "maximize":break;
				case "buy":
							Process p1 = new Process();
							p1.StartInfo.FileName = "http://www.vendor.example/index.php?link=shop";
							p1.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
							p1.StartInfo.UseShellExecute = true;
							p1.Start();
							break;
				case "enter serial":
							seri.Show();
							break;
				case "website":
							Process p2 = new Process();
							p2.StartInfo.FileName = "http://www.vendor.example/index.php?link=nm05";
							p2.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
							p2.StartInfo.UseShellExecute = true;
							p2.Start();
							break;
				case "forum (report bugs, post ideas, ...)":
							Process p4 = new Process();
							p4.StartInfo.FileName = "http://www.vendor.example/index.php?link=forum";
							p4.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
							p4.StartInfo.UseShellExecute = true;
							p4.Start();
							break;
			}
		}

		protected override void Dispose( bool disposing ) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		
		/// <summary>
		/// Generated designer code: builds the timers, the eleven-item context menu in index order,
		/// the image list and tray icon, then sets the form's resource values and event handlers.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formMain));
			this.clock = new System.Windows.Forms.Timer(this.components);
			this.ani = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.miOptions = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.miBuy = new System.Windows.Forms.MenuItem();
			this.miAuth = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.miForum = new System.Windows.Forms.MenuItem();
			this.miWeb = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.clock.Interval = 60000;
			this.clock.Tick += new System.EventHandler(this.clock_Tick);
			this.ani.Interval = 25;
			this.ani.Tick += new System.EventHandler(this.ani_Tick);
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem3,
																						 this.menuItem2,
																						 this.miOptions,
																						 this.menuItem5,
																						 this.miBuy,
																						 this.miAuth,
																						 this.menuItem8,
																						 this.miForum,
																						 this.miWeb,
																						 this.menuItem9,
																						 this.menuItem1});
			this.contextMenu1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu1.RightToLeft")));
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			this.menuItem3.Enabled = ((bool)(resources.GetObject("menuItem3.Enabled")));
			this.menuItem3.Index = 0;
			this.menuItem3.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem3.Shortcut")));
			this.menuItem3.ShowShortcut = ((bool)(resources.GetObject("menuItem3.ShowShortcut")));
			this.menuItem3.Text = resources.GetString("menuItem3.Text");
			this.menuItem3.Visible = ((bool)(resources.GetObject("menuItem3.Visible")));
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			this.menuItem2.Enabled = ((bool)(resources.GetObject("menuItem2.Enabled")));
			this.menuItem2.Index = 1;
			this.menuItem2.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem2.Shortcut")));
			this.menuItem2.ShowShortcut = ((bool)(resources.GetObject("menuItem2.ShowShortcut")));
			this.menuItem2.Text = resources.GetString("menuItem2.Text");
			this.menuItem2.Visible = ((bool)(resources.GetObject("menuItem2.Visible")));
			this.miOptions.Enabled = ((bool)(resources.GetObject("miOptions.Enabled")));
			this.miOptions.Index = 2;
			this.miOptions.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("miOptions.Shortcut")));
			this.miOptions.ShowShortcut = ((bool)(resources.GetObject("miOptions.ShowShortcut")));
			this.miOptions.Text = resources.GetString("miOptions.Text");
			this.miOptions.Visible = ((bool)(resources.GetObject("miOptions.Visible")));
			this.menuItem5.Enabled = ((bool)(resources.GetObject("menuItem5.Enabled")));
			this.menuItem5.Index = 3;
			this.menuItem5.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem5.Shortcut")));
			this.menuItem5.ShowShortcut = ((bool)(resources.GetObject("menuItem5.ShowShortcut")));
			this.menuItem5.Text = resources.GetString("menuItem5.Text");
			this.menuItem5.Visible = ((bool)(resources.GetObject("menuItem5.Visible")));
			this.miBuy.Enabled = ((bool)(resources.GetObject("miBuy.Enabled")));
			this.miBuy.Index = 4;
			this.miBuy.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("miBuy.Shortcut")));
			this.miBuy.ShowShortcut = ((bool)(resources.GetObject("miBuy.ShowShortcut")));
			this.miBuy.Text = resources.GetString("miBuy.Text");
			this.miBuy.Visible = ((bool)(resources.GetObject("miBuy.Visible")));
			this.miAuth.Enabled = ((bool)(resources.GetObject("miAuth.Enabled")));
			this.miAuth.Index = 5;
			this.miAuth.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("miAuth.Shortcut")));
			this.miAuth.ShowShortcut = ((bool)(resources.GetObject("miAuth.ShowShortcut")));
			this.miAuth.Text = resources.GetString("miAuth.Text");
			this.miAuth.Visible = ((bool)(resources.GetObject("miAuth.Visible")));
			this.menuItem8.Enabled = ((bool)(resources.GetObject("menuItem8.Enabled")));
			this.menuItem8.Index = 6;
			this.menuItem8.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem8.Shortcut")));
			this.menuItem8.ShowShortcut = ((bool)(resources.GetObject("menuItem8.ShowShortcut")));
			this.menuItem8.Text = resources.GetString("menuItem8.Text");
			this.menuItem8.Visible = ((bool)(resources.GetObject("menuItem8.Visible")));
			this.miForum.Enabled = ((bool)(resources.GetObject("miForum.Enabled")));
			this.miForum.Index = 7;
			this.miForum.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("miForum.Shortcut")));
			this.miForum.ShowShortcut = ((bool)(resources.GetObject("miForum.ShowShortcut")));
			this.miForum.Text = resources.GetString("miForum.Text");
			this.miForum.Visible = ((bool)(resources.GetObject("miForum.Visible")));
			this.miWeb.Enabled = ((bool)(resources.GetObject("miWeb.Enabled")));
			this.miWeb.Index = 8;
			this.miWeb.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("miWeb.Shortcut")));
			this.miWeb.ShowShortcut = ((bool)(resources.GetObject("miWeb.ShowShortcut")));
			this.miWeb.Text = resources.GetString("miWeb.Text");
			this.miWeb.Visible = ((bool)(resources.GetObject("miWeb.Visible")));
			this.miWeb.Click += new System.EventHandler(this.miWeb_Click);
			this.menuItem9.Enabled = ((bool)(resources.GetObject("menuItem9.Enabled")));
			this.menuItem9.Index = 9;
			this.menuItem9.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem9.Shortcut")));
			this.menuItem9.ShowShortcut = ((bool)(resources.GetObject("menuItem9.ShowShortcut")));
			this.menuItem9.Text = resources.GetString("menuItem9.Text");
			this.menuItem9.Visible = ((bool)(resources.GetObject("menuItem9.Visible")));
			this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
			this.menuItem1.Index = 10;
			this.menuItem1.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem1.Shortcut")));
			this.menuItem1.ShowShortcut = ((bool)(resources.GetObject("menuItem1.ShowShortcut")));
			this.menuItem1.Text = resources.GetString("menuItem1.Text");
			this.menuItem1.Visible = ((bool)(resources.GetObject("menuItem1.Visible")));
			this.imageListToolbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListToolbar.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageListToolbar.ImageSize")));
			this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
			this.imageListToolbar.TransparentColor = System.Drawing.Color.Empty;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = resources.GetString("notifyIcon1.Text");
			this.notifyIcon1.Visible = ((bool)(resources.GetObject("notifyIcon1.Visible")));
			this.timer2.Interval = 150;
			this.timer2.Tick += new System.EventHandler(this.timer2_Elapsed);
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(1)), ((System.Byte)(1)), ((System.Byte)(1)));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ContextMenu = this.contextMenu1;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "formMain";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.TopMost = true;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
			this.Click += new System.EventHandler(this.formMain_Click);
			this.Load += new System.EventHandler(this.formMain_Load);
			this.DoubleClick += new System.EventHandler(this.formMain_DoubleClick);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.formMain_MouseUp);
			this.Activated += new System.EventHandler(this.formMain_Activated);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.formMain_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseMove);
			this.Leave += new System.EventHandler(this.formMain_Leave);
			this.Enter += new System.EventHandler(this.formMain_Enter);
			this.Deactivate += new System.EventHandler(this.formMain_Deactivate);
		}
		#endregion
		
		/// <summary>
		/// Allows a single instance. A second process cannot take the named mutex at once, so it
		/// shows a message and exits.
		/// </summary>
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			s_Mutex = new System.Threading.Mutex(true, "solmevel");
			if(s_Mutex.WaitOne(0, false)){
				Application.Run(new formMain());
			}else{
				MessageBox.Show("Another instance running. \nclick on trayicon if application is not visible.");
			}
		}
		
		private void formMain_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {}
		
		private void clock_Tick(object sender, System.EventArgs e) {
			draw();
		}

		/// <summary>
		/// Draws the outline as four copies offset by 0.2 px in each direction, then draws the fill
		/// on top.
		/// </summary>
		public void drawStringOut(Graphics g, string s, Font f, Brush b, Brush bOut, float x, float y){
			g.DrawString(s, f, bOut, x-0.2F, y);
			g.DrawString(s, f, bOut, x, y-0.2F);
			g.DrawString(s, f, bOut, x, y+0.2F);
			g.DrawString(s, f, bOut, x+0.2F, y);
			
			g.DrawString(s, f, b, x, y);
		}

		/// <summary>
		/// Stored statically so the mutex lives as long as the process.
		/// </summary>
		static System.Threading.Mutex s_Mutex;

		/// <summary>
		/// Each call moves current by (to - current)/interlation and stops once the integer parts
		/// match. For example, 150 toward 18 with interlation 10 gives 136.8.
		/// </summary>
		private float smoothMove(float current, float to, float interlation, bool eraseIn){
			if(eraseIn){
				if((int)current > (int)to){
					current -= ((current-to)/interlation);
				} else if((int)current < (int)to){
					current += ((to-current)/interlation);
				}
			} else if(!eraseIn){
				if((int)current > (int)to){
						current -= ((current-to)/interlation);
				} else if((int)current < (int)to){
						current += ((to-current)/interlation);
				}
			}
			return current;
		}

		/// <summary>
		/// Rebuilds the whole face from a fresh clone of bar.png each frame. Later steps draw over
		/// earlier ones, so the buttons sit on top of the text.
		/// </summary>
		public void draw(){
			try{
				gph.Dispose();
			} catch{}
			try{
				img.Dispose();
			} catch{}
			img = (Image)imgOrig.Clone();
			
			gph = Graphics.FromImage(img);
			gph.CompositingMode = CompositingMode.SourceOver;
			gph.CompositingQuality = CompositingQuality.HighQuality;
			gph.InterpolationMode = InterpolationMode.HighQualityBilinear;
			gph.PixelOffsetMode = PixelOffsetMode.HighQuality;
			gph.SmoothingMode = SmoothingMode.HighQuality;
			
			drawClock(gph);
			drawBar(gph);
			drawPrio(gph);
			drawButtons(gph);
			
			gph.Flush();
			
			try{
				// The previous background is disposed before replacement; the first call disposes
				// the designer image.
				BackgroundImage.Dispose();
			} catch{}
			
			this.BackgroundImage = img;

			if(expired){o = 0;}
			// Opacity steps 0.05 toward o and is rounded to one decimal place, so each call ends
			// on a tenth.
			if(o != Opacity){
				if(o < Opacity){
					Opacity-=0.05f;
				} else if(o > Opacity){
					Opacity+=0.05f;
				}
				Opacity = Math.Round(Opacity, 1);
				o = Math.Round(o, 1);
			}
		}
		
		private void drawBar(Graphics g){
			posXto-=0.25f;
			// Once the text has drifted past -150, the scroll restarts from cPosX and moves to the
			// next entry, wrapping to 0.
			if(posXto < -150){
				posXto = formMain.cPosTo;
				posX = formMain.cPosX;
				
				dspItem++;
				if(dspItem >= data.Count){
					dspItem = 0;
				}
			}
			
			posX = smoothMove(posX, posXto, interlation, true);
			
			try{imgBar.Dispose();} catch{}
			imgBar = (System.Drawing.Image)imgBarOrig.Clone();
			gBar = Graphics.FromImage(imgBar);
			gBar.CompositingMode = CompositingMode.SourceOver;
			gBar.CompositingQuality = CompositingQuality.HighQuality;
			gBar.InterpolationMode = InterpolationMode.HighQualityBilinear;
			gBar.PixelOffsetMode = PixelOffsetMode.HighQuality;
			gBar.SmoothingMode = SmoothingMode.HighQuality;
			
			gBar.TextRenderingHint = TextRenderingHint.AntiAlias;
			// Text is clipped to a 170 by 25 strip, matching the 34 to 204 text click zone once
			// drawn at x 31.
			gBar.SetClip(new Rectangle(2, 0, 170, 25));
			
			sCnt = getContent();
			
			// hover comes from the previous frame's drawButtons call. Pressed shows the darker
			// brush, hovering shows the outlined text, and anything else shows plain text.
			if(hover == true){
				if(mouseDown){
					gBar.DrawString(sCnt, font, brushDown, posX, 2);
				} else {
					drawStringOut(gBar, sCnt, font, brush, brushOut, posX, 2);
				}
			} else {
				gBar.DrawString(sCnt, font, brush, posX, 2);
			}

			gBar.Flush();
			g.DrawImageUnscaled(imgBar, 31, 2);
			gBar.Dispose();
		}
		
		private void timer2_Elapsed(object sender, EventArgs e){
			try{
				// The tray background follows the current entry's priority; other values, empty
				// data or any error use tray1.
				if(((cEntry)data[dspItem]).prioity == 1){
					bmpTray = new Bitmap(imgTrayBkg1);
				} else if(((cEntry)data[dspItem]).prioity == 2){
					bmpTray = new Bitmap(imgTrayBkg2);
				} else if(((cEntry)data[dspItem]).prioity == 3){
					bmpTray = new Bitmap(imgTrayBkg3);
				} else {
					bmpTray = new Bitmap(imgTrayBkg1);
				}
			} catch {
				bmpTray = new Bitmap(imgTrayBkg1);
			}
			
			tG = Graphics.FromImage(bmpTray);
			// Uses the same sCnt and posX as the bar, so the tray shows the matching part of the
			// scrolling text.
			tG.DrawString(sCnt, fontTray, brushTray, posX, 1);
			
			// GetHicon creates a native icon handle, which DestroyIcon frees once the icon has
			// been assigned.
			IntPtr intIcon = bmpTray.GetHicon();
			Icon ic = Icon.FromHandle(intIcon);
			notifyIcon1.Icon = ic;
			DestroyIcon(intIcon);
			tG.Dispose();
			bmpTray.Dispose();
		}
		
		/// <summary>
		/// Draws the priority marker at x 27; a priority outside 1–3 or empty data draws nothing.
		/// </summary>
		private void drawPrio(Graphics g){
			try{
				if(((cEntry)data[dspItem]).prioity == 1){
					g.DrawImageUnscaled(imgPrio1, 27, 0);
				} else if(((cEntry)data[dspItem]).prioity == 2){
					g.DrawImageUnscaled(imgPrio2, 27, 0);
				} else if(((cEntry)data[dspItem]).prioity == 3){
					g.DrawImageUnscaled(imgPrio3, 27, 0);
				}
			} catch {}
		}

		/// <summary>
		/// Builds "» " + time prefix + subject + " - " + text. An entry on Wednesday 5 March at
		/// 14:30 that is not today gets the prefix "wed. 5.3 14°°: ".
		/// </summary>
		private string getContent(){
			DateTime dtM = DateTime.Now;
			DateTime dtTodayFrom = new DateTime(dtM.Year, dtM.Month, dtM.Day, 0, 0, 0, 0);
			// The "today" window ends at 23:00 and both bounds are inclusive, as in the organizer's
			// day page. Entries after 23:00 use the weekday form.
			DateTime dtTodayTo = new DateTime(dtM.Year, dtM.Month, dtM.Day, 23, 0, 0, 0);
			
			try{
				DateTime dt = new DateTime(((cEntry)data[dspItem]).ts);
				if(((cEntry)data[dspItem]).ts >= dtTodayFrom.Ticks && ((cEntry)data[dspItem]).ts <= dtTodayTo.Ticks){
					sTmpBefore = "today "+dt.Hour+"°°: ";
				} else {
					sTmpBefore = sDays[((int)dt.DayOfWeek)]+" "+dt.Day+"."+dt.Month+" "+dt.Hour+"°°: ";
				}
				sTmpGetContent = "» "+
								sTmpBefore+
				                ((cEntry)data[dspItem]).subject+
				                " - "+((cEntry)data[dspItem]).text;
			} catch {
				// The click handler compares against this exact text to detect an empty list.
				sTmpGetContent = "» no tasks";
			}

			// Strings over 48 characters become 46 characters plus "...", 49 in total.
			if(sTmpGetContent.Length > 48) {sTmpGetContent = sTmpGetContent.Substring(0,46)+"...";}
			return sTmpGetContent;
		}
		
		/// <summary>
		/// Replaces data with the given entries that are not in the past, then restarts the scroll
		/// at the first entry.
		/// </summary>
		public static void generateData(ArrayList dat){
			dspItem = 0;
			data.Clear();
			Console.WriteLine("GEN MAIN DATA: "+dat.Count);
			
			for(int i=0; i<dat.Count; i++){
				if(((cEntry)dat[i]).ts >= DateTime.Now.Ticks){
					data.Add(dat[i]);
				}
			}
			
			formMain.posXto = formMain.cPosTo;
			formMain.posX = formMain.cPosX;
		}

		/// <summary>
		/// Hit zones are measured from the form's left edge in screen pixels: 0–20 opens the menu,
		/// 20–34 goes back, 203–217 goes forward, and 34–204 opens the organizer at the shown
		/// entry's date.
		/// </summary>
		private void formMain_Click(object sender, System.EventArgs e) {
			if(bPerformClick){
				if(Control.MousePosition.X > this.Location.X){
					if(Control.MousePosition.X < (this.Location.X+(20))){
						contextMenu1.Show(this, new System.Drawing.Point(6, 25));
					}
				}
				if(Control.MousePosition.X > (20+this.Location.X)){
					if(Control.MousePosition.X < (20+this.Location.X+(14))){
						posXto = cPosTo;
						// Going back starts the text at -150, so it slides in from the left.
						posX = -150;
						dspItem--;
						if(dspItem < 0){
							dspItem = data.Count-1;
						}
					}
				}
				
				if(Control.MousePosition.X > (203+this.Location.X)){
					if(Control.MousePosition.X < (203+this.Location.X+(14))){
						posXto = cPosTo;
						posX = cPosX;
						dspItem++;
						if(dspItem >= data.Count){
							dspItem = 0;
						}
					}
				}
				
				if(Control.MousePosition.X > (34+this.Location.X)){
					// drwButIntersect comes from the last drawButtons call and limits the text
					// click to the bar's 25-pixel row.
					if(Control.MousePosition.X < (34+this.Location.X+(170)) && drwButIntersect){
						if(sTmpGetContent != "» no tasks"){
							ff.selectDate(new DateTime(((cEntry)data[dspItem]).ts));
						} else {
							ff.selectDate(DateTime.Now);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Sets drwButIntersect from the cursor's vertical position, draws the logo and the normal,
		/// hover or pressed state of each button, and sets hover for the next drawBar call.
		/// </summary>
		private void drawButtons(Graphics g){
			drwButIntersect = false;
			if(Control.MousePosition.Y > this.Location.Y){
				if(Control.MousePosition.Y < (25+this.Location.Y)){
					drwButIntersect = true;
				}
			}
			if(Control.MousePosition.X > this.Location.X){
				if(Control.MousePosition.X < (this.Location.X+(14)) && drwButIntersect){
					g.DrawImageUnscaled(imgButLogo, 0, 0);
				}
			}
			
			if(Control.MousePosition.X > (20+this.Location.X)){
				if(Control.MousePosition.X < (20+this.Location.X+(14)) && drwButIntersect){
					if(mouseDown){
						g.DrawImageUnscaled(imgButPrevDown, 20, 0);
					} else {
						g.DrawImageUnscaled(imgButPrevOver, 20, 0);
					}
				} else {
					g.DrawImageUnscaled(imgButPrev, 20, 0);
				}
			} else {
				g.DrawImageUnscaled(imgButPrev, 20, 0);
			}
				
			if(Control.MousePosition.X > (203+this.Location.X)){
				if(Control.MousePosition.X < (203+this.Location.X+(14)) && drwButIntersect){
					if(mouseDown){
						g.DrawImageUnscaled(imgButNextDown, 203, 0);
					} else {
						g.DrawImageUnscaled(imgButNextOver, 203, 0);
					}
				} else {
					g.DrawImageUnscaled(imgButNext, 203, 0);
				}
			} else {
				g.DrawImageUnscaled(imgButNext, 203, 0);
			}
			
			if(Control.MousePosition.X > (34+this.Location.X)){
				if(Control.MousePosition.X < (34+this.Location.X+(170)) && drwButIntersect){
					hover = true;
				} else {
					hover = false;
				}
			} else {
				hover = false;
			}
		}
		
		/// <summary>
		/// Draws the dock marker at x 209 only when iDock is 2.
		/// </summary>
		private void drawDock(Graphics g){
			if(iDock == 2){
				g.DrawImageUnscaled(imgDock, 209, 0);
				g.Flush();
			}
		}
		
		private void drawClock(Graphics g){
			// Minute hand moves 6° per minute. Hour hand moves 30° per hour plus Minute*6/12 in
			// integer division. Example at 14:40: minute 240°, hour 420 + 20 = 440°.
			minAngle = DateTime.Now.Minute*6;
			horAngle = (DateTime.Now.Hour*30+(DateTime.Now.Minute*6)/12);
			
			Image imgClock = (Image)imgClockBkg.Clone();
			Image imgMin = (Image)imgClockMin.Clone();
			Image imgHor = (Image)imgClockHor.Clone();

			gClock = Graphics.FromImage(imgClock);
			gClock.CompositingMode = CompositingMode.SourceOver;
			gClock.CompositingQuality = CompositingQuality.HighQuality;
			gClock.InterpolationMode = InterpolationMode.HighQualityBilinear;
			gClock.PixelOffsetMode = PixelOffsetMode.HighQuality;
			gClock.SmoothingMode = SmoothingMode.HighQuality;

			Matrix m = new Matrix();
			// Rotates about (12.5, 12.5), the centre of the 25 by 25 clock face; the hour hand is
			// drawn first, so the minute hand covers it.
			m.RotateAt(horAngle, new PointF(12.5f, 12.5f), MatrixOrder.Append);
			gClock.Transform = m;
			gClock.DrawImage(imgHor, 0, 0, 25, 25);
			
			Matrix m2 = new Matrix();
			m2.RotateAt(minAngle, new PointF(12.5f, 12.5f), MatrixOrder.Append);
			gClock.Transform = m2;
			gClock.DrawImage(imgMin, 0, 0, 25, 25);
			
			gClock.Flush();
			
			g.DrawImage(imgClock, 0, 0, 25, 25);

			gClock.Dispose();
			imgClock.Dispose();
			imgMin.Dispose();
			imgHor.Dispose();
		}
		
		/// <summary>
		/// Builds the window region from two half-circle arcs that form the bar's rounded left and
		/// right ends, about 217 by 25 px.
		/// </summary>
		private void drawReg(bool m, int dock){
			try{
				GraphicsPath path = new GraphicsPath();
				if(m){
					path.AddArc(-1, -1, 26, 26, -90, -180);
					path.AddArc(190, -1, 27, 26, 90, -180);
				} else {
					path.AddArc(-1, -1, 26, 26, -90, -180);
					path.AddArc(190, -1, 27, 26, 90, -180);
				}
				// Mono's GDI+ leaves an open figure out of the region, so the outline is closed.
				path.CloseFigure();
				Region = new Region(path);
			} catch {}
		}
		
		private void formMain_DoubleClick(object sender, System.EventArgs e) {
		}
		
		private void formMain_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			mouseDown = false;
		}

		
		/// <summary>
		/// Drags with the left button. Within 8 px of the left or top edge the bar snaps to 0; near
		/// the bottom of the primary screen it snaps to height - 26. Next to the companion bar,
		/// within 6 px vertically and of the facing edge, it is placed 218 px to that side.
		/// </summary>
		private void FormMain_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			if(e.Button == System.Windows.Forms.MouseButtons.Left){
				bPerformClick = false;
				iDock = 0;
				Point nNewLoc = Control.MousePosition;
				nNewLoc.Offset(mouse_offset.X, mouse_offset.Y);
				if(nNewLoc.X < 8){nNewLoc = new Point(0, nNewLoc.Y);}
				if(nNewLoc.Y < 8){nNewLoc = new Point(nNewLoc.X, 0);}
				if(nNewLoc.Y > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height-(26)-8){nNewLoc = new Point(nNewLoc.X, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height-(26));}
				if(prcNM.Length>0){
					if(nNewLoc.Y > nmLoc.Y-6 && nNewLoc.Y < nmLoc.Y+6){
						if(nNewLoc.X+SizeX>nmLoc.X-6 && nNewLoc.X+SizeX<nmLoc.X+6){
							nNewLoc = new Point(nmLoc.X-218, nmLoc.Y);
							iDock = 2;
						}
						if(nNewLoc.X>nmLoc.X+nmSizeX-6 && nNewLoc.X<nmLoc.X+nmSizeX+6){
							nNewLoc = new Point(nmLoc.X+218, nmLoc.Y);
							iDock = 1;
						}
					}
				}
				this.Location = nNewLoc;
				// The position is saved on every move, so formMain_Load restores the last drag
				// position.
				rgTsfs.SetValue("locX", this.Location.X);
				rgTsfs.SetValue("locY", this.Location.Y);
			}
		}
		private void button1_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		private void ani_Tick(object sender, System.EventArgs e) {
			// Checked before drawing so the form closes without rendering another frame.
			if(bClose){
				this.Close();
			}
			draw();
		}
		
		private void formMain_Leave(object sender, System.EventArgs e) {
			// Losing focus dims the bar to 0.6; Enter and Activated restore full opacity.
			o = 0.6f;
		}
		
		private void formMain_Enter(object sender, System.EventArgs e) {
			o = 1;
		}
		
		private void formMain_Activated(object sender, System.EventArgs e) {
			o = 1;
		}
		
		private void formMain_Deactivate(object sender, EventArgs e) {
			// Lowers the target only from above 0.6, so a lower target such as 0 is not raised by
			// deactivation.
			if(this.Opacity > 0.6){
				o = 0.6f;
			}
		}
		
		private void miWeb_Click(object sender, EventArgs e) {
		}
		
		private void contextMenu1_Popup(object sender, EventArgs e) {
		}
		
		private void menuItem3_Click(object sender, EventArgs e) {
		}
	}
}
