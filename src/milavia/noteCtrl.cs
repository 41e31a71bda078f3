/*
 * Shows one dated entry as a 30 by 17 marker that switches between a normal and a hover image, and
 * reports clicks. The constructor calls update, which stores the date and past flag and builds
 * both images for the priority with the date drawn on them, so the mouse handlers always have
 * images to show. MouseEnter and MouseLeave swap the two images. Click writes the stored date and
 * a past or next flag into static fields of filofax.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace milavia {
    public partial class noteCtrl : UserControl {
        #region UI

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// These are this control's own copies of the filofax images, made with new Bitmap, so
        /// drawing the date on them leaves the shared filofax images unmarked.
        /// </summary>
        private Bitmap imgNote = null;
        private Bitmap imgOver = null;

        private Font font = new Font("Arial", 7, FontStyle.Bold);
        private SolidBrush brush = new SolidBrush(Color.Black);

        private DateTime date = DateTime.Now;

        private bool past = true;

        #endregion

        public noteCtrl(int prio1, long ts1, bool past1) {
            InitializeComponent();
            update(prio1, ts1, past1);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing) {
                font.Dispose();
                brush.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            // UC
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "noteCtrl";
            this.Size = new System.Drawing.Size(30, 17);
            this.Click += new System.EventHandler(this.noteCtrl_Click);
            this.MouseEnter += new EventHandler(noteCtrl_MouseEnter);
            this.MouseLeave += new EventHandler(noteCtrl_MouseLeave);
        }

        /// <summary>
        /// Keeps the date and past flag for noteCtrl_Click and shows the marker of the priority,
        /// with the entry's date written on it.
        /// </summary>
        public void update(int prio, long ts, bool past1) {
            // ts is a count of DateTime ticks, not Unix seconds, and a value outside the DateTime
            // range throws here.
            date = new DateTime(ts);
            past = past1;

            if (past) {
                // Any priority other than 2 or 3, such as 0 or 5, gets the priority 1 images.
                imgNote = new Bitmap(prio == 3 ? filofax.imgNote3 : prio == 2 ? filofax.imgNote2 : filofax.imgNote1);
                imgOver = new Bitmap(prio == 3 ? filofax.imgOver3 : prio == 2 ? filofax.imgOver2 : filofax.imgOver1);
            } else {
                imgNote = new Bitmap(prio == 3 ? filofax.imgNote3N : prio == 2 ? filofax.imgNote2N : filofax.imgNote1N);
                imgOver = new Bitmap(prio == 3 ? filofax.imgOver3N : prio == 2 ? filofax.imgOver2N : filofax.imgOver1N);
            }

            // Both images get the date so that it stays visible while hovering; 5 March becomes
            // "5.3", with no zero padding and no year.
            foreach (Bitmap b in new Bitmap[] { imgNote, imgOver }) {
                Graphics g = Graphics.FromImage(b);
                g.DrawString(date.Day + "." + date.Month, font, brush, 1, 3);
                g.Dispose();
            }

            this.BackgroundImage = imgNote;
        }

        #region UI CTRL
        public void noteCtrl_Click(object sender, EventArgs e) {
            this.BackgroundImage = imgNote;
            filofax.invokeUpdateDate = date;

            if (past) {
                filofax.invokeUpdatePast = true;
            } else {
                filofax.invokeUpdateNext = true;
            }
        }

        private void noteCtrl_MouseEnter(object sender, EventArgs e) {
            this.BackgroundImage = imgOver;
        }

        private void noteCtrl_MouseLeave(object sender, EventArgs e) {
            this.BackgroundImage = imgNote;
        }
        #endregion
    }
}
