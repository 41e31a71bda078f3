/*
 * Checks that the organizer's day control and empty control keep their own size and back colour
 * when placed together on a plain form and shown.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace milavia.Tests {
	public class controlsTests {
		[Fact]
		public void DayCtrl_and_empty_place_in_another_program_form() {
			Form host = new Form();
			host.Controls.AddRange(new Control[] { new organizer.dayCtrl(), new organizer.empty() });
			host.Show();
			Assert.Equal(new Size(420, 372), host.Controls[0].Size);
			Assert.Equal(Color.FromArgb(255, 224, 200), host.Controls[0].BackColor);
			Assert.Equal(new Size(200, 372), host.Controls[1].Size);
			Assert.Equal(Color.FromArgb(56, 56, 56), host.Controls[1].BackColor);
			host.Dispose();
		}
	}
}
