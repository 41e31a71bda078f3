/*
 * Tests the floating ticker bar: its drawn image, the text getContent builds from the shared list
 * of coming entries, stepping round that list, dragging with edge snapping and docking, the menu,
 * the single-instance guard and the report sent at start. The private handlers are reached by
 * name, and pointAt sets where the pointer is taken to stand.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace milavia.Tests {
	public class tickerTests {
		static DateTime tomorrow(int hour) {
			return DateTime.Today.AddDays(1).AddHours(hour);
		}

		/// <summary>Grabs the bar at (from) and drags it with the pointer standing still.</summary>
		static void drag(formMain f, Point from) {
			// Press and move both happen at (50, 10), so the move adds no offset and the snapping
			// sees the location set here.
			f.Location = from;
			app.call(f, "FormMain_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 50, 10, 0));
			app.call(f, "FormMain_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 0, 50, 10, 0));
		}

		[Fact]
		public void Start_draws_clock_ticker_priority_and_tray_icon() {
			formMain f = app.start(app.line(tomorrow(9), "call", "bob", 3));
			Assert.Single(formMain.data);

			app.handler(f, "ani_Tick");
			// One animation tick and one timer run draw the bar, give the window a region and fill
			// the scroll text.
			app.handler(f, "timer2_Elapsed");

			Bitmap bar = (Bitmap)f.BackgroundImage;
			Assert.Equal(new Size(217, 25), bar.Size);
			Assert.NotEmpty(f.Region.GetRegionScans(new System.Drawing.Drawing2D.Matrix()));
			// (28, 5) lies inside the priority mark, which is drawn in the colour for the entry's
			// priority 3.
			Assert.Equal(Color.FromArgb(220, 60, 50).ToArgb(), bar.GetPixel(28, 5).ToArgb());
			Assert.StartsWith("» ", app.get<string>(f, "sCnt"));
			Assert.NotNull(app.get<NotifyIcon>(f, "notifyIcon1").Icon);
		}

		[Fact]
		public void A_second_start_says_another_instance_is_running() {
			app.clean();
			string said = null;
			// Holding the named mutex makes Main, run on a second thread, find an instance already
			// running.
			using (Mutex running = new Mutex(true, "solmevel")) {
				Thread second = new Thread(delegate() {
					typeof(formMain).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
				});
				second.Start();
				for (int i = 0; i < 100 && said == null; i++) {
					Thread.Sleep(100);
					// OpenForms is copied first because closing a box changes the collection, and
					// the box is closed through Invoke on its own thread.
					foreach (Form box in new ArrayList(Application.OpenForms)) {
						if (box.GetType().Name == "MessageBoxForm") {
							said = app.get<string>(box, "msgbox_text");
							box.Invoke(new MethodInvoker(box.Close));
						}
					}
				}
				Assert.True(second.Join(10000));
			}
			Assert.StartsWith("Another instance running", said);
		}

		[Fact]
		public void Ticker_text_has_today_and_weekday_forms_a_cut_and_no_tasks() {
			formMain f = app.start();
			DateTime today = DateTime.Today.AddHours(14);
			formMain.data.Add(new cEntry(today.Ticks, "dentist", "bring card", false, "no", 1));
			// An entry due today reads "today", the hour with °°, then the subject and the text
			// after a dash.
			Assert.Equal("» today 14°°: dentist - bring card", app.call(f, "getContent"));
			formMain.data[0] = new cEntry(DateTime.Today.AddHours(23).Ticks, "late", "x", false, "no", 1);
			Assert.Equal("» today 23°°: late - x", app.call(f, "getContent"));

			// Other days read as the lower-case short weekday with a dot, then day.month without
			// leading zeros; 3 May 2030 is a Friday.
			formMain.data[0] = new cEntry(new DateTime(2030, 5, 3, 9, 0, 0).Ticks, "a", "b", false, "no", 1);
			Assert.Equal("» fri. 3.5 9°°: a - b", app.call(f, "getContent"));

			formMain.data[0] = new cEntry(today.Ticks, new string('s', 40), "text", false, "no", 1);
			string cut = (string)app.call(f, "getContent");
			// A 40-character subject pushes the text past its limit, so it is cut to 49 characters
			// ending in three dots.
			Assert.Equal(49, cut.Length);
			Assert.EndsWith("ss...", cut);

			formMain.data.Clear();
			Assert.Equal("» no tasks", app.call(f, "getContent"));
		}

		[Fact]
		public void GenerateData_keeps_only_coming_entries() {
			app.start();
			formMain.dspItem = 1;
			ArrayList all = new ArrayList();
			all.Add(new cEntry(DateTime.Now.AddHours(-1).Ticks, "gone", "", false, "no", 1));
			all.Add(new cEntry(tomorrow(8).Ticks, "coming", "", false, "no", 1));
			// generateData drops the entry that ended an hour ago and resets dspItem to 0.
			formMain.generateData(all);

			Assert.Single(formMain.data);
			Assert.Equal("coming", ((cEntry)formMain.data[0]).subject);
			Assert.Equal(0, formMain.dspItem);
		}

		[Fact]
		public void Previous_and_next_buttons_step_round_the_entries() {
			formMain f = app.start(app.line(tomorrow(8), "one", "", 1), app.line(tomorrow(9), "two", "", 2));

			app.pointAt(f, 25, 10);
			// (25, 10) is the previous button and wraps from 0 to the last entry, 1. (208, 10) is
			// next and wraps from 1 to 0, then moves on to 1.
			app.call(f, "FormMain_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 25, 10, 0));
			app.handler(f, "formMain_Click");
			Assert.Equal(1, formMain.dspItem);

			app.pointAt(f, 208, 10);
			app.handler(f, "formMain_Click");
			Assert.Equal(0, formMain.dspItem);
			app.handler(f, "formMain_Click");
			Assert.Equal(1, formMain.dspItem);
		}

		[Fact]
		public void A_drag_saves_the_position_and_the_next_start_restores_it() {
			formMain f = app.start();
			drag(f, new Point(300, 200));
			Assert.Equal(new Point(300, 200), f.Location);

			// The new form's load reads the position that the drag saved.
			formMain next = new formMain();
			app.call(next, "formMain_Load", null, EventArgs.Empty);
			Assert.Equal(new Point(300, 200), next.Location);
		}

		[Fact]
		public void A_drag_snaps_to_the_left_and_top_edges_and_docks_beside_the_companion() {
			formMain f = app.start();
			drag(f, new Point(5, 4));
			Assert.Equal(new Point(0, 0), f.Location);

			Microsoft.Win32.RegistryKey nm = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\io\\on05");
			nm.SetValue("locX", 600);
			nm.SetValue("locY", 300);
			string companion = Path.Combine(Path.GetTempPath(), "on05");
			// The sleep program, copied under the name on05, runs for 30 seconds as the companion,
			// whose position sits under the registry key written above.
			File.Copy("/bin/sleep", companion, true);
			System.Diagnostics.Process p = System.Diagnostics.Process.Start(companion, "30");
			try {
				Thread.Sleep(300);
				f = new formMain();
				// The bar is 217 pixels wide. Dropped 3 pixels into the companion at x 600 and 2
				// below its top, it snaps to x 382 and y 300: level with the companion and ending
				// just left of it.
				drag(f, new Point(600 - 217 + 3, 302));
				Assert.Equal(new Point(600 - 218, 300), f.Location);
			} finally {
				p.Kill();
			}
		}

		[Fact]
		public void Menu_items_reach_advMenuClick() {
			formMain f = app.start();
			f.Show();
			ContextMenu menu = f.ContextMenu;
			Assert.Equal("open taskmanager", menu.MenuItems[0].Text);
			Assert.True(menu.MenuItems[0].OwnerDraw);

			menu.MenuItems[0].PerformClick();
			Assert.True(formMain.ff.Visible);
			Assert.Equal(DateTime.Today, filofax.selDate.Date);

			menu.MenuItems[menu.MenuItems.Count - 1].PerformClick();
			Assert.True(f.IsDisposed);
		}

		[Fact]
		public void A_click_on_the_ticker_text_opens_the_entry_day_or_today() {
			DateTime due = DateTime.Today.AddDays(3).AddHours(10);
			formMain f = app.start(app.line(due, "trip", "", 1));
			// (100, 10) lies on the text, between the buttons at 25 and 208.
			app.pointAt(f, 100, 10);
			app.handler(f, "ani_Tick");
			app.call(f, "FormMain_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 100, 10, 0));
			app.handler(f, "formMain_Click");
			Assert.True(formMain.ff.Visible);
			Assert.Equal(due, filofax.selDate);

			formMain.data.Clear();
			app.handler(f, "ani_Tick");
			app.handler(f, "formMain_Click");
			Assert.Equal(DateTime.Today, filofax.selDate.Date);
		}

		[Fact]
		public void The_startup_report_sends_the_build_and_reads_a_build_back() {
			// Binding to port 0 finds a free port, which is released again so that the
			// HttpListener can take it.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			HttpListener vendor = new HttpListener();
			vendor.Prefixes.Add("http://*:" + port + "/");
			vendor.Start();
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			IWebProxy proxy = WebRequest.DefaultWebProxy;
			try {
				// The vendor's page is reached through a proxy on this machine.
				WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
				// The writer is synchronized because the test reads it while the program may still
				// be writing.
				Console.SetOut(TextWriter.Synchronized(output));
				IAsyncResult asked = vendor.BeginGetContext(null, null);
				app.start();
				Assert.True(asked.AsyncWaitHandle.WaitOne(10000));
				HttpListenerContext c = vendor.EndGetContext(asked);
				Assert.Contains("build=0613", c.Request.RawUrl);
				byte[] answer = System.Text.Encoding.ASCII.GetBytes("0614");
				c.Response.OutputStream.Write(answer, 0, answer.Length);
				c.Response.Close();
				for (int i = 0; i < 50 && !output.ToString().Contains("compare:"); i++) {
					Thread.Sleep(100);
				}
				// The answer 0614 and the running build 0613 are printed as numbers, without their
				// leading zeros.
				Assert.Contains("compare: 614 613", output.ToString());
			} finally {
				Console.SetOut(console);
				WebRequest.DefaultWebProxy = proxy;
				vendor.Stop();
			}
		}
	}
}
