using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace milavia.Tests {
	/// <summary>
	/// Starts the program as Main does, minus the message loop, from a clean state, and reaches
	/// the handlers that the designer code wires.
	/// </summary>
	static class app {
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		public static string entries = Path.Combine(Application.StartupPath, "entries.txt");

		public static RegistryKey key() {
			return Registry.CurrentUser.CreateSubKey("Software\\io\\ot05");
		}

		/// <summary>
		/// A first start: no trial stamp or position, an empty serial, no companion bar and the
		/// given lines in the entries file.
		/// </summary>
		public static formMain start(params string[] lines) {
			clean(lines);
			return new formMain();
		}

		public static void clean(params string[] lines) {
			RegistryKey k = key();
			foreach (string v in new string[] { "ot_ts_fs", "locX", "locY" }) {
				k.DeleteValue(v, false);
			}
			k.SetValue("sn", "");
			Registry.CurrentUser.CreateSubKey("Software\\io").DeleteSubKeyTree("on05", false);
			File.WriteAllLines(entries, lines);
			foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) {
				f.Dispose();
			}
			filofax.selDate = DateTime.Now;
			filofax.bAni = false;
			filofax.invokeUpdatePast = false;
			filofax.invokeUpdateNext = false;
			formMain.expires = "0";
		}

		public static string line(DateTime t, string subject, string text, int prio) {
			return t.Ticks + "}" + subject + "}" + text + "}False}no}" + prio;
		}

		public static object call(object o, string name, params object[] args) {
			return o.GetType().GetMethod(name, all).Invoke(o, args);
		}

		public static void handler(object o, string name) {
			call(o, name, null, EventArgs.Empty);
		}

		public static T get<T>(object o, string name) {
			return (T)o.GetType().GetField(name, all).GetValue(o);
		}

		public static void set(object o, string name, object value) {
			o.GetType().GetField(name, all).SetValue(o, value);
		}

		/// <summary>Moves a window so that the pointer stands at (x, y) inside it.</summary>
		public static void pointAt(Form f, int x, int y) {
			f.Location = new System.Drawing.Point(Control.MousePosition.X - x, Control.MousePosition.Y - y);
		}

		/// <summary>Runs the organizer's animation timer until the day change and fade are done.</summary>
		public static void settle(filofax ff) {
			for (int i = 0; i < 40; i++) {
				handler(ff, "tAni_Tick");
			}
		}
	}
}
