/*
 * Drives the trial and serial checks through the main form's start. Each start reads a stamp made
 * of a build prefix, a colon and ticks from the app's registry key. That stamp decides between a
 * fresh seven-day trial and an expired bar with the serial dialog open.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace milavia.Tests {
	public class licenceTests {
		/// <summary>A start that finds the given trial stamp.</summary>
		static formMain startStamped(string stamp) {
			// Clearing first leaves the stamp written next as the only trial state the new form's
			// constructor can find.
			app.clean();
			app.key().SetValue("ot_ts_fs", stamp);
			return new formMain();
		}

		[Fact]
		public void The_serial_check_refuses_every_serial_and_the_dialog_says_so() {
			serial s = new serial();
			Assert.False(s.chkSerial("1234-5678-9ABC-DEF0"));
			Assert.False(s.chkSerial(""));

			app.get<TextBox>(s, "tbSerial").Text = "";
			// The empty serial goes through the dialog's own Ok handler, which writes its answer
			// to the info label.
			app.handler(s, "butOk_Click");
			Assert.Equal("serial refused", app.get<Label>(s, "lbInfo").Text);
		}

		[Fact]
		public void A_first_start_stamps_seven_days_and_keeps_buy_and_enter_serial() {
			formMain f = app.start();
			Assert.StartsWith("0613:", (string)app.key().GetValue("ot_ts_fs"));
			Assert.Equal("7 days remaining", formMain.expires);
			Assert.False(f.expired);
			Assert.False(formMain.activated);
			Assert.Contains("buy", f.ContexMenuStrings.Cast<object>());
			Assert.Contains("enter serial", f.ContexMenuStrings.Cast<object>());
			Assert.DoesNotContain("options", f.ContexMenuStrings.Cast<object>());
		}

		[Fact]
		public void A_stamp_of_an_older_build_starts_the_trial_again() {
			// The prefix differs from the running build, so the thirty-day-old ticks are ignored
			// and the stamp is rewritten with the current prefix.
			formMain f = startStamped("0500:" + DateTime.Now.AddDays(-30).Ticks);
			Assert.False(f.expired);
			Assert.Equal("7 days remaining", formMain.expires);
			Assert.StartsWith("0613:", (string)app.key().GetValue("ot_ts_fs"));
		}

		[Fact]
		public void A_stamp_over_seven_days_old_fades_the_bar_out_and_opens_the_serial_dialog() {
			formMain f = startStamped("0613:" + DateTime.Now.AddDays(-8).Ticks);
			Assert.True(f.expired);
			Assert.True(f.seri.Visible);
			// One tick of the bar's animation is enough to lower its opacity once the trial has
			// run out.
			app.handler(f, "ani_Tick");
			Assert.True(f.Opacity < 1);
			// The expired start showed the dialog, so the test closes it itself.
			f.seri.Close();
		}
	}
}
