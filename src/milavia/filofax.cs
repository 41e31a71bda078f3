/*
 * Shows a borderless, topmost day planner whose entries live in entries.txt beside the executable,
 * one line per entry with six fields parted by "}", keyed by DateTime ticks. loadData, writeData
 * and delData keep that file and the in-memory data list in step, and sortData drops duplicate
 * timestamps, sorts by time and hands the list to formMain.generateData. updateData splits data
 * around selDate into the dayView's hourly slots and the past and next lists that drawNotes shows
 * as up to 14 side markers each. A 25 ms timer drives page-flip frames and redraws, and draw
 * composes page, date caption and hover-aware buttons into the form's background image. Mouse
 * handlers drag the window, turn presses on the drawn buttons into day changes, the date picker or
 * hiding, and open the editor for a clicked hour slot.
 */
namespace milavia
{
	public partial class filofax : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MonthCalendar cal;
		private System.Windows.Forms.Panel pEdit;
		private System.Windows.Forms.CheckBox cbOk;
		private System.Windows.Forms.TextBox tbText;
		private System.Windows.Forms.TextBox tbSubject;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Timer tAni;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The form paints this page through drawEntrys images rather than hosting it as a child
		/// control; updateData fills its alEntrys slots by hour.
		/// </summary>
		private dayView view;
		public string imgPath;
		/// <summary>
		/// Page-flip frames page_ani0 to page_ani20; aniCount indexes this list, so it must stay
		/// within 0 to 20 while bAni is set.
		/// </summary>
		System.Collections.ArrayList alAni;
		/// <summary>
		/// While true, draw paints a copy of the current animation frame instead of the day page.
		/// </summary>
		public static bool bAni = false;
		/// <summary>
		/// Only year, month and day pick the slots, but the time of day is kept and matters when
		/// compared with calendar picks, which sit at midnight.
		/// </summary>
		public static System.DateTime selDate = System.DateTime.Now;
		private System.Windows.Forms.Button butOkSel;
		private System.Windows.Forms.Button butCancelSel;
		private System.Drawing.Image bkgImg;
		private System.Drawing.Image aniImg;
		private System.Drawing.Image imgOrig;
		private System.Drawing.Image img;
		private System.Drawing.Graphics gph;
		private System.Windows.Forms.Panel pCalBack;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button butDel;
		private string file;
		public System.Windows.Forms.ToolTip toolTip1;
		private prioCtrl prioCtrl1;
		/// <summary>
		/// sortData replaces this object with a sorted copy, so a reference taken before a sort no
		/// longer sees later changes.
		/// </summary>
		public System.Collections.ArrayList data;
		/// <summary>
		/// Raw file lines that delData keeps before rewriting the file.
		/// </summary>
		public System.Collections.ArrayList tmpData;
		/// <summary>
		/// Scratch list in which sortData collects one entry per timestamp.
		/// </summary>
		System.Collections.ArrayList sdALtmp;
		bool duplicate;

		/// <summary>
		/// The bitmaps load from ui/default under the startup folder when the type is first
		/// initialized. A missing file makes that initialization fail.
		/// </summary>
		public static System.Drawing.Bitmap imgNote3 = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_past_3.bmp");
		public static System.Drawing.Bitmap imgOver3 = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_past_3_over.bmp");
		public static System.Drawing.Bitmap imgNote2 = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_past_2.bmp");
		public static System.Drawing.Bitmap imgOver2 = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_past_2_over.bmp");
		public static System.Drawing.Bitmap imgNote1 = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_past_1.bmp");
		public static System.Drawing.Bitmap imgOver1 = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_past_1_over.bmp");

		public static System.Drawing.Bitmap imgNote3N = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_next_3.bmp");
		public static System.Drawing.Bitmap imgOver3N = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_next_3_over.bmp");
		public static System.Drawing.Bitmap imgNote2N = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_next_2.bmp");
		public static System.Drawing.Bitmap imgOver2N = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_next_2_over.bmp");
		public static System.Drawing.Bitmap imgNote1N = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_next_1.bmp");
		public static System.Drawing.Bitmap imgOver1N = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/note_next_1_over.bmp");

		/// <summary>
		/// All 28 marker controls; the Past and Next lists hold the left and right 14 in
		/// top-to-bottom order.
		/// </summary>
		System.Collections.ArrayList alNotesCtrl;
		System.Collections.ArrayList alNotesCtrlPast;
		System.Collections.ArrayList alNotesCtrlNext;

		/// <summary>
		/// Entries before and after the selected day, filled by updateData and sorted nearest
		/// first.
		/// </summary>
		System.Collections.ArrayList alPast;
		System.Collections.ArrayList alNext;

		/// <summary>
		/// Window location minus cursor position at mouse down, added back to the cursor while
		/// dragging.
		/// </summary>
		System.Drawing.Point mouse_offset;
		bool mouseDown = false;
		bool bPerformClick = false;
		/// <summary>
		/// Clicked slot from view.selectedItem, or -1; butOk and butDel use it as the hour of the
		/// entry's timestamp.
		/// </summary>
		int selItem = -1;
		bool bEdit = false;
		public static bool aniPrev = false;
		public static int aniCount = 0;

		public static bool invokeUpdatePast = false;
		public static bool invokeUpdateNext = false;
		public static System.DateTime invokeUpdateDate = System.DateTime.Now;

		bool bFirst = true;

		System.Drawing.Font fontE = new System.Drawing.Font("arial", 9f, System.Drawing.FontStyle.Bold);
		System.Drawing.SolidBrush brushE = new System.Drawing.SolidBrush(System.Drawing.Color.White);

		public System.Drawing.Font font = new System.Drawing.Font("arial", 11f, System.Drawing.FontStyle.Bold);
		public System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.WhiteSmoke);
		private System.Drawing.Graphics gEmpty;

		/// <summary>
		/// Re-entrancy guard: draw calls drawButtons, which calls draw again when the button state
		/// changes; while this is true the nested call does nothing.
		/// </summary>
		public bool onDraw = false;

		bool drwButIntersect = false;
		System.Drawing.Image imgButPrev = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_prev.bmp");
		System.Drawing.Image imgButPrevOver = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_prev_over.bmp");
		System.Drawing.Image imgButPrevDown = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_prev_down.bmp");
		System.Drawing.Image imgButNext = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_next.bmp");
		System.Drawing.Image imgButNextOver = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_next_over.bmp");
		System.Drawing.Image imgButNextDown = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_next_down.bmp");
		System.Drawing.Image imgButClose = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_close.bmp");
		System.Drawing.Image imgButCloseOver = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_close_over.bmp");
		System.Drawing.Image imgButCloseDown = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_close_down.bmp");
		System.Drawing.Image imgButPickdate = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_pickdate.bmp");
		System.Drawing.Image imgButPickdateOver = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_pickdate_over.bmp");
		System.Drawing.Image imgButPickdateDown = new System.Drawing.Bitmap(System.Windows.Forms.Application.StartupPath + "/ui/default/but_pickdate_down.bmp");

		/// <summary>
		/// Set by drawButtons: tens digit names the button (1 prev, 2 next, 3 date picker, 4
		/// close), ones digit is 0 when pressed and 1 when hovered, -1 for none.
		/// </summary>
		int selButId = -1;
		/// <summary>
		/// Previous selButId, so drawButtons redraws only when the hovered or pressed button
		/// changes.
		/// </summary>
		int selButIdOld = -1;

		/// <summary>
		/// Highlight and shadow brushes that drawString3D puts behind text.
		/// </summary>
		public System.Drawing.SolidBrush brushHl = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 220, 50));
		public System.Drawing.SolidBrush brushDk = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(150, 90, 35));

		string[] sMonths = new string[] {"Jan", "Feb", "Mar", "Apr", "May", "Jun", 
											"Jul", "Aug", "Sep", "Oct", "Nov", "Dec"};

		string[] sMonthsFull = new string[] {"Januar", "Februar", "M„rz", "April", "Mai", "Juni", 
											"Juli", "August", "September", "Oktober", "November", "Dezember"};

		string[] sDays = new string[] {"Sunday", "Monday", "Tuesday", "Wednesday", 
										  "Thursday", "Friday", "Saturday" };


		string[] sDaysShort = new string[] {"Su", "Mo", "Tu", "We", "Th", "Fr", 
										  "Sa" };
		/// <summary>
		/// Builds the lists, loads images from imgPath and ui/default, reads entries.txt, creates
		/// the 28 hidden markers and clips the window; a missing image or entry file makes
		/// construction throw.
		/// </summary>
		public filofax()
		{
			InitializeComponent();

			data = new System.Collections.ArrayList();
			tmpData = new System.Collections.ArrayList();
			sdALtmp = new System.Collections.ArrayList();
			alAni = new System.Collections.ArrayList();
			alPast = new System.Collections.ArrayList();
			alNext = new System.Collections.ArrayList();
			alNotesCtrl = new System.Collections.ArrayList();
			alNotesCtrlPast = new System.Collections.ArrayList();
			alNotesCtrlNext = new System.Collections.ArrayList();

			imgPath = formMain.imgPath;
			view = new dayView();
			view.Location = new System.Drawing.Point(40, 30);
			view.img = new System.Drawing.Bitmap(imgPath + "page.png");
			view.imgSelItem = new System.Drawing.Bitmap(imgPath + "page_sel.png");

			// One frame for each step of aniCount, 0 to 20.
			for(int i = 0; i <= 20; i++)
			{
				alAni.Add(new System.Drawing.Bitmap(imgPath + "page_ani" + i.ToString() + ".png"));
			}
			aniImg = (System.Drawing.Image)alAni[0];

			// The one store that loadData, delData and writeData share.
			file = System.Windows.Forms.Application.StartupPath + "/entries.txt";
			loadData(file);

			// drawNotes fills exactly 14 markers a side, past ones left and next ones right.
			for(int i = 0; i < 14; i++)
			{
				noteCtrl past = new noteCtrl(1, System.DateTime.Now.Ticks, true);
				// Markers sit 24 px apart from y 30, so the 14th is at y 342, inside the 400 px
				// rounded region.
				past.Location = new System.Drawing.Point(0, 30 + i * 24);
				past.Visible = false;
				alNotesCtrlPast.Add(past);
				alNotesCtrl.Add(past);
				Controls.Add(past);

				noteCtrl next = new noteCtrl(1, System.DateTime.Now.Ticks, false);
				next.Location = new System.Drawing.Point(570, 30 + i * 24);
				next.Visible = false;
				alNotesCtrlNext.Add(next);
				alNotesCtrl.Add(next);
				Controls.Add(next);
			}

			// Clips the form to a 600 by 400 rounded rectangle; the 56 px below it stay hidden
			// until showEdit widens the region.
			drawReg(600, 400, 0, 0, 14, null);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(filofax));
			this.cal = new System.Windows.Forms.MonthCalendar();
			this.pEdit = new System.Windows.Forms.Panel();
			this.butDel = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.cbOk = new System.Windows.Forms.CheckBox();
			this.tbText = new System.Windows.Forms.TextBox();
			this.tbSubject = new System.Windows.Forms.TextBox();
			this.butOk = new System.Windows.Forms.Button();
			this.tAni = new System.Windows.Forms.Timer(this.components);
			this.butOkSel = new System.Windows.Forms.Button();
			this.butCancelSel = new System.Windows.Forms.Button();
			this.pCalBack = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.prioCtrl1 = new milavia.prioCtrl();
			this.pEdit.SuspendLayout();
			this.pCalBack.SuspendLayout();
			this.SuspendLayout();
			// 
			// cal
			// 
			this.cal.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(249)), ((System.Byte)(250)), ((System.Byte)(235)));
			this.cal.Font = new System.Drawing.Font("Verdana", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cal.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.cal.Location = new System.Drawing.Point(2, 2);
			this.cal.Name = "cal";
			this.cal.TabIndex = 19;
			this.cal.Visible = false;
			this.cal.TitleBackColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.cal.TitleForeColor = System.Drawing.Color.WhiteSmoke;
			this.cal.TrailingForeColor = System.Drawing.Color.FromArgb(((System.Byte)(168)), ((System.Byte)(178)), ((System.Byte)(189)));
			// 
			// pEdit
			// 
			this.pEdit.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(255)), ((System.Byte)(240)));
			this.pEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pEdit.BackgroundImage")));
			this.pEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pEdit.Controls.Add(this.prioCtrl1);
			this.pEdit.Controls.Add(this.butDel);
			this.pEdit.Controls.Add(this.button1);
			this.pEdit.Controls.Add(this.cbOk);
			this.pEdit.Controls.Add(this.tbText);
			this.pEdit.Controls.Add(this.tbSubject);
			this.pEdit.Controls.Add(this.butOk);
			this.pEdit.Location = new System.Drawing.Point(320, 240);
			this.pEdit.Name = "pEdit";
			this.pEdit.Size = new System.Drawing.Size(256, 112);
			this.pEdit.TabIndex = 24;
			this.pEdit.Visible = false;
			// 
			// butDel
			// 
			this.butDel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.butDel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butDel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.butDel.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.butDel.Image = ((System.Drawing.Image)(resources.GetObject("butDel.Image")));
			this.butDel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.butDel.Location = new System.Drawing.Point(87, 90);
			this.butDel.Name = "butDel";
			this.butDel.Size = new System.Drawing.Size(59, 18);
			this.butDel.TabIndex = 10;
			this.butDel.Text = "delete";
			this.butDel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.butDel, "delete entry");
			this.butDel.Click += new System.EventHandler(this.butDel_Click);
			this.butDel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butDel.BackgroundImage")));
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.button1.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
			this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.button1.Location = new System.Drawing.Point(148, 90);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(60, 18);
			this.button1.TabIndex = 9;
			this.button1.Text = "cancel";
			this.button1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.button1, "cancel edit");
			this.button1.Click += new System.EventHandler(this.button1_Click);
			this.button1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button1.BackgroundImage")));
			// 
			// cbOk
			// 
			this.cbOk.BackColor = System.Drawing.Color.Transparent;
			this.cbOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbOk.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.cbOk.Location = new System.Drawing.Point(4, 88);
			this.cbOk.Name = "cbOk";
			this.cbOk.Size = new System.Drawing.Size(12, 24);
			this.cbOk.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cbOk, "check if task is done");
			this.cbOk.CheckedChanged += new System.EventHandler(this.cbOk_CheckedChanged);
			// 
			// tbText
			// 
			this.tbText.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(253)), ((System.Byte)(254)), ((System.Byte)(241)));
			this.tbText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbText.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.tbText.Location = new System.Drawing.Point(4, 28);
			this.tbText.Multiline = true;
			this.tbText.Name = "tbText";
			this.tbText.Size = new System.Drawing.Size(246, 59);
			this.tbText.TabIndex = 2;
			this.tbText.Text = "textBox1";
			this.toolTip1.SetToolTip(this.tbText, "enter bodytext");
			// 
			// tbSubject
			// 
			this.tbSubject.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(253)), ((System.Byte)(254)), ((System.Byte)(241)));
			this.tbSubject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbSubject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbSubject.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.tbSubject.Location = new System.Drawing.Point(4, 5);
			this.tbSubject.Multiline = true;
			this.tbSubject.Name = "tbSubject";
			this.tbSubject.Size = new System.Drawing.Size(246, 19);
			this.tbSubject.TabIndex = 0;
			this.tbSubject.Text = "textBox1";
			this.toolTip1.SetToolTip(this.tbSubject, "enter subject");
			// 
			// butOk
			// 
			this.butOk.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.butOk.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.butOk.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.butOk.Image = ((System.Drawing.Image)(resources.GetObject("butOk.Image")));
			this.butOk.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.butOk.Location = new System.Drawing.Point(210, 90);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(39, 18);
			this.butOk.TabIndex = 1;
			this.butOk.Text = "ok";
			this.butOk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.butOk, "save changes");
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			this.butOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butOk.BackgroundImage")));
			// 
			// tAni
			// 
			this.tAni.Enabled = true;
			this.tAni.Interval = 25;
			this.tAni.Tick += new System.EventHandler(this.tAni_Tick);
			// 
			// butOkSel
			// 
			this.butOkSel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.butOkSel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butOkSel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.butOkSel.ForeColor = System.Drawing.Color.White;
			this.butOkSel.Image = ((System.Drawing.Image)(resources.GetObject("butOkSel.Image")));
			this.butOkSel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.butOkSel.Location = new System.Drawing.Point(90, 147);
			this.butOkSel.Name = "butOkSel";
			this.butOkSel.Size = new System.Drawing.Size(90, 18);
			this.butOkSel.TabIndex = 31;
			this.butOkSel.Text = "ok";
			this.toolTip1.SetToolTip(this.butOkSel, "jump to selected date");
			this.butOkSel.Visible = false;
			this.butOkSel.Click += new System.EventHandler(this.butOkSel_Click);
			this.butOkSel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butOkSel.BackgroundImage")));
			// 
			// butCancelSel
			// 
			this.butCancelSel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(108)), ((System.Byte)(118)), ((System.Byte)(129)));
			this.butCancelSel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.butCancelSel.ForeColor = System.Drawing.Color.White;
			this.butCancelSel.Image = ((System.Drawing.Image)(resources.GetObject("butCancelSel.Image")));
			this.butCancelSel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butCancelSel.Location = new System.Drawing.Point(2, 147);
			this.butCancelSel.Name = "butCancelSel";
			this.butCancelSel.Size = new System.Drawing.Size(89, 18);
			this.butCancelSel.TabIndex = 32;
			this.butCancelSel.Text = "cancel";
			this.butCancelSel.Visible = false;
			this.butCancelSel.Click += new System.EventHandler(this.butCancelSel_Click);
			this.butCancelSel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butCancelSel.BackgroundImage")));
			// 
			// pCalBack
			// 
			this.pCalBack.BackColor = System.Drawing.Color.CornflowerBlue;
			this.pCalBack.Controls.Add(this.cal);
			this.pCalBack.Controls.Add(this.butOkSel);
			this.pCalBack.Controls.Add(this.butCancelSel);
			this.pCalBack.Location = new System.Drawing.Point(352, 21);
			this.pCalBack.Name = "pCalBack";
			this.pCalBack.Size = new System.Drawing.Size(182, 167);
			this.pCalBack.TabIndex = 33;
			this.pCalBack.Visible = false;
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 3000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 100;
			// 
			// prioCtrl1
			// 
			this.prioCtrl1.AllowDrop = true;
			this.prioCtrl1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(254)), ((System.Byte)(255)), ((System.Byte)(240)));
			this.prioCtrl1.ForeColor = System.Drawing.Color.White;
			this.prioCtrl1.Location = new System.Drawing.Point(20, 88);
			this.prioCtrl1.Name = "prioCtrl1";
			this.prioCtrl1.Size = new System.Drawing.Size(60, 24);
			this.prioCtrl1.TabIndex = 11;
			// 
			// filofax
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(600, 456);
			this.ControlBox = false;
			this.Controls.Add(this.pEdit);
			this.Controls.Add(this.pCalBack);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "filofax";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "orangeTask";
			this.TopMost = true;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.filofax_MouseDown);
			this.Click += new System.EventHandler(this.filofax_Click);
			this.Load += new System.EventHandler(this.filofax_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.filofax_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.filofax_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.filofax_MouseMove);
			this.pEdit.ResumeLayout(false);
			this.pCalBack.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Replaces data with the file's entries; a line with fewer than six fields or an
		/// unparsable timestamp, flag or priority throws inside the try and is skipped. sortData
		/// then removes duplicates and publishes the result.
		/// </summary>
		public void loadData(string f)
		{
			data.Clear();

			string line;
			System.IO.StreamReader file = System.IO.File.OpenText(f);
			while((line = file.ReadLine()) != null)
			{
				try
				{
				string[] splitted = line.Split(new char[]{'}'});
				// Fields are ticks, subject, text, done flag, comment and priority, the order
				// writeData writes them in.
				data.Add(new cEntry(System.Convert.ToInt64(splitted[0]), splitted[1], splitted[2], System.Convert.ToBoolean(splitted[3]), splitted[4], System.Convert.ToInt32(splitted[5])));
				}
				catch{}
			}
			file.Close();

			sortData();
		}

		/// <summary>
		/// Rewrites the file without lines whose timestamp equals delTs, then drops matching
		/// entries from data. A line that fails to parse is dropped from the file too, since the
		/// exception skips its Add.
		/// </summary>
		public void delData(long delTs)
		{
			tmpData.Clear();
			string line;
			System.IO.StreamReader file = System.IO.File.OpenText(this.file);
			while((line = file.ReadLine()) != null)
			{
				try
				{
					string[] splitted = line.Split(new char[]{'}'});
					if(System.Convert.ToInt64(splitted[0]) != delTs)
					{
						tmpData.Add(line);
					}
				}
				catch{}
			}
			file.Close();

			// CreateText truncates the file, so it is opened only after the reader above is
			// closed.
			System.IO.StreamWriter sw = System.IO.File.CreateText(this.file);

			for(int i = 0; i < tmpData.Count; i++)
			{
				sw.WriteLine(tmpData[i]);
			}
			sw.Close();

			for(int i = 0; i < data.Count; i++)
			{
				if(((cEntry)data[i]).ts == delTs)
				{
					data.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Saves one entry: delData first removes any line and list entry with the same ts, then
		/// the new line is appended and data is re-sorted, so the file keeps one line per
		/// timestamp.
		/// </summary>
		public void writeData(cEntry dat)
		{
			delData(dat.ts);
			// The file keeps one line per entry with its fields parted by "}", so line breaks and
			// "}" in the subject or text become spaces.
			dat.subject = System.Text.RegularExpressions.Regex.Replace(dat.subject, "\r\n?|\n|}", " ");
			dat.text = System.Text.RegularExpressions.Regex.Replace(dat.text, "\r\n?|\n|}", " ");
			System.IO.StreamWriter w = System.IO.File.AppendText(this.file);
			string div = "}";
			// The field order here must match the parsing in loadData.
			Log(dat.ts.ToString() + div + dat.subject + div + dat.text + div + dat.ok.ToString() + div + dat.comment + div + dat.prioity.ToString(), w);

			// Added last, so if an older entry with the same ts is still in data, sortData keeps
			// this one.
			data.Add(dat);

			w.Close();
			sortData();
		}

		public static void Log(string logMessage, System.IO.TextWriter w)
		{
			w.WriteLine(logMessage);
			w.Flush();
		}

		/// <summary>
		/// Walks data from last to first and keeps the first cEntry met for each ts, so the most
		/// recently added wins. Example: an old then a new entry, both ts 5, keeps the new one,
		/// since index 1 is visited before index 0. The result is sorted ascending and passed to
		/// formMain.generateData.
		/// </summary>
		public void sortData()
		{
			System.Console.WriteLine("SORTing DATA: " + data.Count.ToString());
			sdALtmp.Clear();
			for(int i = 0; i < data.Count; i++)
			{
				duplicate = false;
				for(int j = 0; j < sdALtmp.Count; j++)
				{
					if(((cEntry)data[data.Count - i - 1]).ts == ((cEntry)sdALtmp[j]).ts)
					{
						duplicate = true;
						break;
					}
				}
				System.Console.WriteLine("add Data: " + duplicate.ToString());
				if(!duplicate)
				{
					sdALtmp.Add(data[data.Count - i - 1]);
				}
			}
			data = (System.Collections.ArrayList)(sdALtmp.Clone());
			data.Sort(new CMySort());
			System.Console.WriteLine("SORT DATA: " + data.Count.ToString());
			formMain.generateData(data);
		}
		/// <summary>
		/// Fills the 14 markers on each side from the first 14 entries of alPast and alNext and
		/// hides the rest; with 20 past entries the 6 furthest back get no marker.
		/// </summary>
		void drawNotes()
		{
			for(int i = 0; i < 14; i++)
			{
				if(i < alPast.Count)
				{
					((noteCtrl)alNotesCtrlPast[i]).update(((cEntry)alPast[i]).prioity, ((cEntry)alPast[i]).ts, true);
					((noteCtrl)alNotesCtrlPast[i]).Visible = true;
				}
				else
				{
					((noteCtrl)alNotesCtrlPast[i]).Visible = false;
				}
			}

			for(int i = 0; i < 14; i++)
			{
				if(i < alNext.Count)
				{
					((noteCtrl)alNotesCtrlNext[i]).update(((cEntry)alNext[i]).prioity, ((cEntry)alNext[i]).ts, false);
					((noteCtrl)alNotesCtrlNext[i]).Visible = true;
				}
				else
				{
					((noteCtrl)alNotesCtrlNext[i]).Visible = false;
				}
			}
		}
		void hideNotes()
		{
		}

		/// <summary>
		/// Rebuilds the day from data: entries inside selDate's window go to view.alEntrys by hour,
		/// earlier ones to alPast, later ones to alNext. It draws nothing itself. An entry at 23:30
		/// lies past fmEnd and so lands in alNext.
		/// </summary>
		public void updateData()
		{
			alPast.Clear();
			alNext.Clear();

			// The day window is closed at both ends: 00:00 and 23:00 of the selected day bound it,
			// so entries in slot 0 and slot 23 count as inside.
			System.DateTime fmStart = new System.DateTime(selDate.Year, selDate.Month, selDate.Day, 0, 0, 0, 0);
			System.DateTime fmEnd = new System.DateTime(selDate.Year, selDate.Month, selDate.Day, 23, 0, 0, 0);

			view.generateEntrys();
			for(int i = 0; i < data.Count; i++)
			{
				System.DateTime dateNow = new System.DateTime(((cEntry)data[i]).ts);
				if(dateNow.Ticks >= fmStart.Ticks && dateNow.Ticks <= fmEnd.Ticks)
				{
					// Two entries in one hour overwrite each other; with data ascending, 10:30
					// replaces 10:00 in slot 10.
					view.alEntrys[dateNow.Hour] = data[i];
				}
				else if(dateNow.Ticks < fmStart.Ticks)
				{
					alPast.Add(data[i]);
				}
				else if(dateNow.Ticks > fmEnd.Ticks)
				{
					alNext.Add(data[i]);
				}
			}

			// CMySortDesc sorts newest first, so past notes begin with the nearest day. Next notes
			// use CMySort and begin with the soonest.
			alPast.Sort(new CMySortDesc());
			alNext.Sort(new CMySort());
		}
		private void filofax_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// When the page reports a change under the cursor, its image is rebuilt and redrawn.
			if(view.mouseMove(e))
			{
				try{bkgImg.Dispose();}catch{}
				bkgImg = view.drawEntrys();
				draw();
			}
			// Hit test without painting; drawButtons redraws by itself when the button state
			// changes.
			if(!onDraw)
			{
				drawButtons(null, false);
			}

			if(e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Dragging keeps the grab point under the cursor; within 8 px of the left or top
				// edge the window snaps to 0.
				System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
				p.Offset(mouse_offset.X, mouse_offset.Y);
				if(p.X < 8)
				{
					p = new System.Drawing.Point(0, p.Y);
				}
				if(p.Y < 8)
				{
					p = new System.Drawing.Point(p.X, 0);
				}
				// Past screen height minus 34 the window is pinned so 26 px stay visible: on a 768
				// px screen any y above 734 becomes 742.
				if(p.Y > System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 26 - 8)
				{
					p = new System.Drawing.Point(p.X, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 26);
				}
				Location = p;
			}
		}

		private void filofax_Click(object sender, System.EventArgs e)
		{
			selItem = view.selectedItem;
			// -1 from view.selectedItem means no slot was hit, and the editor stays closed.
			if(selItem != -1)
			{
				showEdit(true);
			}
		}

		/// <summary>
		/// Opens or closes the editor over slot selItem and fills it from view.getValue; closing
		/// resets the region.
		/// </summary>
		public void showEdit(bool sh)
		{
			if(sh)
			{
				pEdit.Location = view.getItemLoc(selItem);

				System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
				// The panel is 112 px high; if it runs past y 400 the region gains the overhang,
				// e.g. a panel at y 320 adds a strip from 400 to 432.
				if(pEdit.Location.Y + pEdit.Size.Height > 400)
				{
					System.Console.WriteLine("BIGGER" +(pEdit.Location.Y + pEdit.Size.Height - 400).ToString());
					gp.AddRectangle(new System.Drawing.Rectangle(pEdit.Location.X, 400,
						pEdit.Size.Width, pEdit.Location.Y + pEdit.Size.Height - 400));
					drawReg(600, 400, 0, 0, 14, gp);
				}
				else
				{
					drawReg(600, 400, 0, 0, 14, null);
				}

				tbSubject.Text = view.getValue(selItem).subject;
				tbText.Text = view.getValue(selItem).text;
				cbOk.Checked = view.getValue(selItem).ok;
				prioCtrl1.chgPrio(view.getValue(selItem).prioity);
			}
			else
			{
				drawReg(600, 400, 0, 0, 14, null);
			}
			bEdit = sh;
			pEdit.Visible = sh;
		}

		/// <summary>
		/// Hides the editor, then saves only when subject or text has content; clearing both leaves
		/// the stored entry as it was.
		/// </summary>
		private void butOk_Click(object sender, System.EventArgs e)
		{
			showEdit(false);
			if(tbSubject.Text.Length > 0 || tbText.Text.Length > 0)
			{
				// Priority 0 is stored as 1.
				if(prioCtrl1.prio == 0)
				{
					prioCtrl1.prio = 1;
				}
				view.changeEntry(selItem, tbSubject.Text, tbText.Text, cbOk.Checked, prioCtrl1.prio);
			
				// The slot index becomes the hour, with zero minutes, so saving the same slot of
				// the same day replaces the earlier line through writeData.
				System.DateTime newTime = new System.DateTime(selDate.Year, selDate.Month, 
					selDate.Day, selItem, 0, 0);
				writeData(new cEntry(newTime.Ticks, tbSubject.Text, tbText.Text, cbOk.Checked, "no", prioCtrl1.prio));
				updateData();
				// Sets the page image directly; draw replaces it on its next call.
				this.BackgroundImage = view.drawEntrys();
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			showEdit(false);
		}

		private void butDel_Click(object sender, System.EventArgs e)
		{
			// Only an entry stamped at exactly that hour with zero minutes and seconds matches;
			// one at 10:30 is left in place.
			System.DateTime delTime = new System.DateTime(selDate.Year, selDate.Month, 
				selDate.Day, selItem, 0, 0);
			delData(delTime.Ticks);
			// sortData republishes the shortened list and updateData rebuilds the day before the
			// editor closes.
			sortData();
			updateData();
			this.BackgroundImage = view.drawEntrys();
			showEdit(false);
		}
		/// <summary>
		/// Composes the whole background: a copy of the current animation frame while bAni is set,
		/// otherwise a fresh day page, then the date caption, the buttons and, when
		/// formMain.activated is false, formMain.expires at the bottom right.
		/// </summary>
		public void draw()
		{
			try
			{
				if(!onDraw)
				{
					onDraw = true;
					// The previous graphics and image are released first; on the first call they
					// are null and the empty catch absorbs that.
					try{gph.Dispose();}catch{}
					try{img.Dispose();}catch{}
					if(bAni)
					{
						// Cloned so drawing on it leaves the stored frame in alAni untouched and
						// it can be disposed later.
						img = (System.Drawing.Image)(aniImg.Clone());
					}
					else
					{
						img = view.drawEntrys();
					}
					gph = System.Drawing.Graphics.FromImage(img);
					gph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
					drawString3D(gph, getDate(selDate), font, brush, 295, 02);
					drawButtons(gph, true);
					if(!formMain.activated)
					{
						drawString3D(gph, formMain.expires.ToString(), fontE, brushE, 480, 385);
					}
					gph.Flush();
					try{this.BackgroundImage.Dispose();}catch{}
					this.BackgroundImage = img;
					onDraw = false;
				}
			}
			catch{}
		}
		/// <summary>
		/// Hit-tests the screen cursor against the drawn buttons relative to Location and, with
		/// bDraw, paints each in normal, hover or pressed form. Top strip y 0 to 25 holds prev at x
		/// 0 to 72, date picker 435 to 535 and next 536 to 608; bottom strip y 373 to 400 holds
		/// close at x 0 to 60. Bounds are exclusive.
		/// </summary>
		void drawButtons(System.Drawing.Graphics g, bool bDraw)
		{
			drwButIntersect = false;
			selButId = -1;
			if(System.Windows.Forms.Control.MousePosition.Y > Location.Y)
			{
				if(System.Windows.Forms.Control.MousePosition.Y < 25 + Location.Y)
				{
					drwButIntersect = true;
				}
			}
			if(System.Windows.Forms.Control.MousePosition.X > Location.X && System.Windows.Forms.Control.MousePosition.X < Location.X + 72 && drwButIntersect == true)
			{
				if(mouseDown)
				{
					if(bDraw)
					{
						g.DrawImageUnscaled(imgButPrevDown, 0, 0);
					}
					selButId = 10;
				}
				else
				{
					if(bDraw)
					{
						g.DrawImageUnscaled(imgButPrevOver, 0, 0);
					}
					selButId = 11;
				}
			}
			else
			{
				if(bDraw)
				{
					g.DrawImageUnscaled(imgButPrev, 0, 0);
				}
			}
			if(System.Windows.Forms.Control.MousePosition.X > (Location.X + 536) && System.Windows.Forms.Control.MousePosition.X < (Location.X + 536 + 72) && drwButIntersect)
			{
				if(mouseDown)
				{
					if(bDraw)
					{
						g.DrawImageUnscaled(imgButNextDown, 536, 0);
					}
					selButId = 20;
				}
				else
				{
					if(bDraw)
					{
						g.DrawImageUnscaled(imgButNextOver, 536, 0);
					}
					selButId = 21;
				}
			}
			else
			{
				if(bDraw)
				{
					g.DrawImageUnscaled(imgButNext, 536, 0);
				}
			}
			if(System.Windows.Forms.Control.MousePosition.X > (Location.X + 435) && System.Windows.Forms.Control.MousePosition.X < (Location.X + 435 + 100) && drwButIntersect)
			{
				if(mouseDown)
				{
					if(bDraw)
					{
						g.DrawImageUnscaled(imgButPickdateDown, 435, 0);
					}
					selButId = 30;
				}
				else
				{
					if(bDraw)
					{
						g.DrawImageUnscaled(imgButPickdateOver, 435, 0);
					}
					selButId = 31;
				}
			}
			else
			{
				if(bDraw)
				{
					g.DrawImageUnscaled(imgButPickdate, 435, 0);
				}
			}
			drwButIntersect = false;
			if(System.Windows.Forms.Control.MousePosition.Y > 373 + Location.Y)
			{
				if(System.Windows.Forms.Control.MousePosition.Y < 400 + Location.Y)
				{
					drwButIntersect = true;
				}
			}
			if(System.Windows.Forms.Control.MousePosition.X > Location.X && System.Windows.Forms.Control.MousePosition.X < Location.X + 60 && drwButIntersect == true)
			{
				if(mouseDown)
				{
					if(bDraw)
					{
						g.DrawImageUnscaled(imgButCloseDown, 0, 373);
					}
					selButId = 40;
				}
				else
				{
					if(bDraw)
					{
						g.DrawImageUnscaled(imgButCloseOver, 0, 373);
					}
					selButId = 41;
				}
			}
			else
			{
				if(bDraw)
				{
					g.DrawImageUnscaled(imgButClose, 0, 373);
				}
			}
			// A change of button state triggers a full redraw; when this runs inside draw, onDraw
			// stops the nested call.
			if(selButId != selButIdOld)
			{
				selButIdOld = selButId;
				System.Console.WriteLine("draw but");
				draw();
			}
		}
		private void filofax_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
		
		/// <summary>
		/// Embossed text: dark copies one pixel left and up, light copies one pixel down and right,
		/// then the text in brush b on top.
		/// </summary>
		public void drawString3D(System.Drawing.Graphics g, string s, System.Drawing.Font f, System.Drawing.Brush b, int x, int y)
		{
			g.DrawString(s, f, brushDk, x - 1, y);
			g.DrawString(s, f, brushDk, x, y - 1);
			g.DrawString(s, f, brushHl, x, y + 1);
			g.DrawString(s, f, brushHl, x + 1, y);
			g.DrawString(s, f, b, x, y);
		}

		public string getDate(System.DateTime e)
		{
			selDate.AddMonths(1);
			string s = "";
			// sDays is indexed by DayOfWeek, which counts Sunday as 0; a Monday the 5th in March
			// yields "Monday 5. Mar " followed by the year.
			s = sDays[(int)e.DayOfWeek];
			s += " ";
			s += e.Day;
			s += ". ";
			s += sMonths[e.Month-1];
			s += " ";
			s += e.Year;
			return s;
		}

		/// <summary>
		/// Sets the window region to a w by h rounded rectangle at x, y with 24 px corner arcs
		/// whatever r is passed, joined with path when given.
		/// </summary>
		private void drawReg(int w, int h, int x, int y, int r, System.Drawing.Drawing2D.GraphicsPath path)
		{
			try
			{
				System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
				r = 24;
				gp.AddArc(x, y, r, r, 180, 90);
				gp.AddArc(x + w - r, y, r, r, 270, 90);
				gp.AddArc(x + w - r, y + h - r, r, r, 0, 90);
				gp.AddArc(x, y + h - r, r, r, 90, 90);
				// Mono's GDI+ leaves an open figure out of the region, so the outline is closed.
				gp.CloseFigure();
				if(path != null)
				{
					gp.AddPath(path, true);
				}
				Region = new System.Drawing.Region(gp);
			}
			catch{}
		}

		/// <summary>
		/// SelectionStart is at midnight while selDate may carry a time of day, so re-picking the
		/// current day counts as earlier and plays the backward flip.
		/// </summary>
		private void butOkSel_Click(object sender, System.EventArgs e)
		{
			cal.Visible = false;
			pCalBack.Visible = false;
			butCancelSel.Visible = false;
			butOkSel.Visible = false;

			// An earlier date plays frames 20 down to 0, a later one 0 up to 20; an equal date
			// plays none.
			if(cal.SelectionStart.Ticks < (selDate.Ticks))
			{
				aniCount = 20;
				aniPrev = false;
				bAni = true;
			}
			else if(cal.SelectionStart.Ticks > (selDate.Ticks))
			{
				aniCount = 0;
				aniPrev = true;
				bAni = true;
			}

			selDate = cal.SelectionStart;

			updateData();
		}

		/// <summary>
		/// Same direction rule as the calendar ok button, and it also shows the form if hidden;
		/// prev and next pass selDate shifted by one day, keeping its time.
		/// </summary>
		public void selectDate(System.DateTime e)
		{
			if(e.Ticks < (selDate.Ticks))
			{
				aniCount = 20;
				aniPrev = false;
				bAni = true;
			}
			else if(e.Ticks > (selDate.Ticks))
			{
				aniCount = 0;
				aniPrev = true;
				bAni = true;
			}

			selDate = e;
			
			if(!this.Visible)
			{
				this.Visible = true;
			}
			
			updateData();
		}

		private void butCancelSel_Click(object sender, System.EventArgs e)
		{
			pCalBack.Visible = false;
			cal.Visible = false;
			butCancelSel.Visible = false;
			butOkSel.Visible = false;
		}

		/// <summary>
		/// Starts with the same animation state used for moving to an earlier date, and shows the
		/// current selDate.
		/// </summary>
		private void filofax_Load(object sender, System.EventArgs e)
		{
			aniCount = 20;
			aniPrev = false;
			bAni = true;
			updateData();
		}

		private void tAni_Tick(object sender, System.EventArgs e)
		{
			// A marker click sets one of these flags; the day change runs here on the UI thread.
			if(invokeUpdatePast || invokeUpdateNext)
			{
				invokeUpdatePast = false;
				invokeUpdateNext = false;
				selectDate(invokeUpdateDate);
			}

			// Each tick, every 25 ms, shows frame aniCount and steps it; after 21 ticks, about 525
			// ms, it leaves 0 to 20, the animation stops, view.o is reset to 0, markers are
			// refreshed and the page drawn.
			if(bAni)
			{
				aniImg = (System.Drawing.Image)alAni[aniCount];
				draw();
				if(aniPrev)
				{
					aniCount++;
				}
				else
				{
					aniCount--;
				}
				if(aniCount < 0 || aniCount > 20)
				{
					bAni = false;
					view.o = 0;
					drawNotes();
					draw();
				}
			}
			else if(view.o < 255)
			{
				// The day's entries fade in.
				draw();
			}
		}

		private void filofax_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseDown = true;
			// Example: window at 100,50 and cursor at 130,60 give offset -30,-10, so a cursor at
			// 200,100 moves the window to 170,90.
			mouse_offset = new System.Drawing.Point(Location.X - System.Windows.Forms.Control.MousePosition.X, Location.Y - System.Windows.Forms.Control.MousePosition.Y);
			// mouseDown is set first so a hit yields a pressed id of 10, 20, 30 or 40; dividing by
			// 10 picks the action on press, and -1 gives 0, which matches no case.
			drawButtons(null, false);
			switch(selButId / 10)
			{
				case 1:
					selectDate(selDate.AddDays(-1));
					break;
				case 2:
					selectDate(selDate.AddDays(1));
					break;
				case 3:
					cal.SetDate(selDate);
					pCalBack.Visible = true;
					cal.Visible = true;
					butOkSel.Visible = true;
					butCancelSel.Visible = true;
					break;
				case 4:
					Hide();
					break;
			}
		}

		private void filofax_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseDown = false;
		}

		private void cbOk_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Orders cEntry objects by ts ascending.
		/// </summary>
		private class CMySort : System.Collections.IComparer
		{
			public int Compare(object x, object y)
			{
				return ((cEntry)x).ts.CompareTo(((cEntry)y).ts);
			}
		}

		private class CMySortDesc : System.Collections.IComparer
		{
			/// <summary>
			/// The parameter names are swapped, so the same comparison yields descending ts.
			/// </summary>
			public int Compare(object y, object x)
			{
				return ((cEntry)x).ts.CompareTo(((cEntry)y).ts);
			}
		}
	}
}
