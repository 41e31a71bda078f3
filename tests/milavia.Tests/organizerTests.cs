/*
 * Exercises the organizer window through its private handlers, which the app helpers reach by
 * name. open starts the program with entry lines, selects a day and settles the page; edit hovers
 * a slot and clicks it to show the edit panel, and type fills that panel. Results are checked in
 * three places: the entries file with one line per entry, the ticker's shared list and the day
 * view's 24 slots.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace milavia.Tests {
	public class organizerTests {
		static filofax open(DateTime day, params string[] lines) {
			app.start(lines);
			formMain.ff.selectDate(day);
			app.settle(formMain.ff);
			return formMain.ff;
		}

		/// <summary>Hovers the slot as the mouse would and clicks it.</summary>
		static void edit(filofax ff, int slot) {
			dayView view = app.get<dayView>(ff, "view");
			// Slots 0 to 11 use the left column and 12 to 23 the right one; the helper steps 27.5
			// pixels per row from y 30 and adds 14. Slot 9 gives (60, 291) and slot 15 gives (353,
			// 126).
			int x = slot < 12 ? 60 : 353;
			view.mouseMove(new MouseEventArgs(MouseButtons.None, 0, x, (int)(30 + (slot % 12) * 27.5f) + 14, 0));
			app.handler(ff, "filofax_Click");
		}

		static void type(filofax ff, string subject, string text, int prio) {
			app.get<TextBox>(ff, "tbSubject").Text = subject;
			app.get<TextBox>(ff, "tbText").Text = text;
			app.get<prioCtrl>(ff, "prioCtrl1").chgPrio(prio);
		}

		static cEntry entry(DateTime t, string subject) {
			return new cEntry(t.Ticks, subject, "", false, "no", 1);
		}

		[Fact]
		public void The_day_page_draws_slots_fades_in_and_highlights_the_hovered_slot() {
			DateTime day = DateTime.Today.AddDays(5);
			filofax ff = open(day, app.line(day.AddHours(14), "meeting", "room 2", 2));
			dayView view = app.get<dayView>(ff, "view");
			Assert.Equal(255, view.o);
			Assert.Equal(24, view.alEntrys.Count);
			Assert.Equal("meeting", view.getValue(14).subject);

			// x 353 lies in the right column and y 98 in its third row, so the hovered slot is 12
			// + 2 = 14, the 14:00 meeting.
			Assert.True(view.mouseMove(new MouseEventArgs(MouseButtons.None, 0, 353, 30 + 2 * 29 + 10, 0)));
			Assert.Equal(14, view.selectedItem);
			// Hit rows stand where the rows are drawn, and no slot lies below the twelfth row.
			view.mouseMove(new MouseEventArgs(MouseButtons.None, 0, 60, 30 + 10 * 28, 0));
			Assert.Equal(10, view.selectedItem);
			view.mouseMove(new MouseEventArgs(MouseButtons.None, 0, 60, 370, 0));
			Assert.Equal(-1, view.selectedItem);
			view.mouseMove(new MouseEventArgs(MouseButtons.None, 0, 353, 385, 0));
			Assert.Equal(-1, view.selectedItem);
			// Slot 14 is hovered again so that the drawn page carries its highlight.
			view.mouseMove(new MouseEventArgs(MouseButtons.None, 0, 353, 30 + 2 * 29 + 10, 0));
			// With o reset to 0, a single draw raises the fade value by 30.
			view.o = 0;
			Bitmap page = (Bitmap)view.drawEntrys();
			Assert.Equal(30, view.o);
			Assert.Equal(new Size(600, 400), page.Size);
			// (340, 95) lies in the hovered row and takes the highlight colour, while the row four
			// rows lower keeps the plain slot colour.
			Assert.Equal(Color.FromArgb(225, 218, 200).ToArgb(), page.GetPixel(340, 95).ToArgb());
			Assert.Equal(Color.FromArgb(200, 190, 170).ToArgb(), page.GetPixel(340, 95 + 4 * 28).ToArgb());
		}

		[Fact]
		public void Ok_saves_the_slot_to_the_entries_file_and_the_ticker() {
			DateTime day = DateTime.Today.AddDays(2);
			filofax ff = open(day);
			edit(ff, 9);
			Assert.True(app.get<Panel>(ff, "pEdit").Visible);
			type(ff, "dentist", "bring card", 2);
			app.handler(ff, "butOk_Click");

			// A saved line holds ticks, subject, text, the False and no fields and the priority,
			// joined by '}'. Slot 9 stores the day plus nine hours.
			Assert.Equal(new[] { day.AddHours(9).Ticks + "}dentist}bring card}False}no}2" }, File.ReadAllLines(app.entries));
			Assert.Equal("dentist", ((cEntry)formMain.data[0]).subject);
			Assert.Equal("dentist", app.get<dayView>(ff, "view").getValue(9).subject);
			Assert.False(app.get<Panel>(ff, "pEdit").Visible);

			// Line breaks and the field separator stay inside the entry's one line.
			edit(ff, 10);
			type(ff, "x\r\ny", "a}b", 1);
			app.handler(ff, "butOk_Click");
			// "x\r\ny" becomes "x y", with the line break pair giving a single space, and "a}b"
			// becomes "a b", so the line keeps its six fields.
			Assert.EndsWith("}x y}a b}False}no}1", File.ReadAllLines(app.entries)[1]);
		}

		[Fact]
		public void Empty_edits_save_nothing_priority_defaults_to_one_and_delete_removes_the_slot() {
			DateTime day = DateTime.Today.AddDays(2);
			filofax ff = open(day);
			edit(ff, 15);
			type(ff, "", "", 2);
			app.handler(ff, "butOk_Click");
			// When subject and text are both empty, Ok writes no line and adds nothing to the
			// filofax list.
			Assert.Empty(File.ReadAllLines(app.entries));
			Assert.Empty(ff.data);

			edit(ff, 15);
			type(ff, "call", "", 0);
			app.handler(ff, "butOk_Click");
			// Priority 0 is stored as 1, and the empty text keeps its place as an empty field.
			Assert.EndsWith("}call}}False}no}1", File.ReadAllLines(app.entries).Single());

			edit(ff, 15);
			// edit reopened slot 15, so Del acts on the saved entry.
			app.handler(ff, "butDel_Click");
			Assert.Empty(File.ReadAllLines(app.entries));
			Assert.Empty(ff.data);
			Assert.Empty(formMain.data);
			Assert.Equal("", app.get<dayView>(ff, "view").getValue(15).subject);
		}

		[Fact]
		public void Buttons_step_days_pick_a_date_close_and_the_window_drags() {
			DateTime day = DateTime.Today.AddDays(1);
			filofax ff = open(day);
			MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

			// (30, 10) steps back one day and leaves aniPrev false; (570, 10) steps forward and
			// sets it true.
			app.pointAt(ff, 30, 10);
			app.call(ff, "filofax_MouseDown", null, press);
			Assert.Equal(day.AddDays(-1), filofax.selDate);
			Assert.True(filofax.bAni);
			Assert.False(filofax.aniPrev);
			app.settle(ff);
			Assert.False(filofax.bAni);

			app.pointAt(ff, 570, 10);
			app.call(ff, "filofax_MouseDown", null, press);
			Assert.Equal(day, filofax.selDate);
			Assert.True(filofax.aniPrev);
			app.settle(ff);

			// (480, 10) opens the calendar at the selected day, and its Ok jumps straight to the
			// picked date.
			app.pointAt(ff, 480, 10);
			app.call(ff, "filofax_MouseDown", null, press);
			MonthCalendar cal = app.get<MonthCalendar>(ff, "cal");
			Assert.True(app.get<Panel>(ff, "pCalBack").Visible);
			Assert.Equal(day, cal.SelectionStart);
			cal.SetDate(new DateTime(2031, 1, 2));
			app.handler(ff, "butOkSel_Click");
			Assert.Equal(new DateTime(2031, 1, 2), filofax.selDate);
			Assert.False(app.get<Panel>(ff, "pCalBack").Visible);
			app.settle(ff);

			ff.Location = new Point(5, 4);
			// Press and move happen at the same point, so the window stays where it was set, and
			// (5, 4) is close enough to the corner to snap to (0, 0).
			app.call(ff, "filofax_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 200, 200, 0));
			app.call(ff, "filofax_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 0, 200, 200, 0));
			Assert.Equal(new Point(0, 0), ff.Location);

			app.pointAt(ff, 30, 385);
			app.call(ff, "filofax_MouseDown", null, press);
			Assert.False(ff.Visible);
		}

		[Fact]
		public void Markers_show_fourteen_a_side_at_most_and_a_click_opens_their_day() {
			DateTime day = DateTime.Today.AddDays(100);
			string[] lines = new string[18];
			for (int i = 0; i < 16; i++) {
				// Each past entry lies one day further back from the day before, so past[0] is the
				// nearest one.
				lines[i] = app.line(day.AddDays(-1 - i).AddHours(10), "past", "", 1);
			}
			lines[16] = app.line(day.AddDays(1).AddHours(10), "next", "", 3);
			lines[17] = app.line(day.AddDays(2).AddHours(10), "next", "", 3);
			filofax ff = open(day, lines);

			ArrayList past = app.get<ArrayList>(ff, "alNotesCtrlPast");
			ArrayList next = app.get<ArrayList>(ff, "alNotesCtrlNext");
			Assert.Equal(14, past.Cast<noteCtrl>().Count(n => n.Visible));
			Assert.Equal(2, next.Cast<noteCtrl>().Count(n => n.Visible));

			((noteCtrl)past[0]).noteCtrl_Click(null, EventArgs.Empty);
			// One animation tick after the marker click selects its entry's time, hours included.
			app.handler(ff, "tAni_Tick");
			Assert.Equal(day.AddDays(-1).AddHours(10), filofax.selDate);
			Assert.False(filofax.invokeUpdatePast);
			app.settle(ff);

			((noteCtrl)next[1]).noteCtrl_Click(null, EventArgs.Empty);
			app.handler(ff, "tAni_Tick");
			Assert.Equal(day.AddDays(2).AddHours(10), filofax.selDate);
		}

		[Fact]
		public void UpdateData_splits_entries_into_past_day_slots_and_next() {
			DateTime day = DateTime.Today.AddDays(10);
			filofax ff = open(day);
			ff.data.Add(entry(day.AddDays(-1).AddHours(10), "before"));
			// "midnight" starts the day and "eleven" fills the last slot at 23:00. "late" at 23:30
			// falls outside the slots and goes to the next list, ahead of the next day's entry.
			ff.data.Add(entry(day, "midnight"));
			ff.data.Add(entry(day.AddHours(10), "inside"));
			ff.data.Add(entry(day.AddHours(23), "eleven"));
			ff.data.Add(entry(day.AddHours(23).AddMinutes(30), "late"));
			ff.data.Add(entry(day.AddDays(1).AddHours(8), "after"));
			ff.updateData();

			Assert.Equal("midnight", app.get<dayView>(ff, "view").getValue(0).subject);
			Assert.Equal("inside", app.get<dayView>(ff, "view").getValue(10).subject);
			Assert.Equal("eleven", app.get<dayView>(ff, "view").getValue(23).subject);
			Assert.Equal(new[] { "before" }, app.get<ArrayList>(ff, "alPast").Cast<cEntry>().Select(e => e.subject));
			Assert.Equal(new[] { "late", "after" }, app.get<ArrayList>(ff, "alNext").Cast<cEntry>().Select(e => e.subject));
		}

		[Fact]
		public void Entries_load_at_start_skipping_bad_lines_and_the_newest_copy_wins() {
			DateTime t1 = DateTime.Today.AddDays(3).AddHours(8);
			DateTime t2 = DateTime.Today.AddDays(4).AddHours(8);
			// The lines hold two copies for t2, one line with no '}' and one with only two fields.
			// The unreadable lines are dropped and the later t2 copy replaces the earlier one.
			app.start(app.line(t2, "first", "", 1), app.line(t1, "other", "", 1), "not an entry",
				app.line(t2, "second", "", 2), t1.Ticks + "}short");

			// "other" comes first because the surviving t2 entry takes the later line's place in
			// the order. The filofax and the ticker list agree.
			Assert.Equal(new[] { "other", "second" }, formMain.ff.data.Cast<cEntry>().Select(e => e.subject));
			Assert.Equal(new[] { "other", "second" }, formMain.data.Cast<cEntry>().Select(e => e.subject));
		}
	}
}
