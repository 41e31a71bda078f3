using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace milavia {
    public partial class noteCtrl : UserControl {
        #region UI

        private System.ComponentModel.IContainer components;

        private Bitmap imgNote = null;
        private Bitmap imgOver = null;

        private Font font = new Font("Arial", 7, FontStyle.Bold);
        private SolidBrush brush = new SolidBrush(Color.Black);

        private DateTime date = DateTime.Now;

        private bool past = true;

        #endregion

        /// <summary>
        /// The child setup must run before update, which receives the priority, timestamp and past
        /// flag.
        /// </summary>
        public noteCtrl(int prio1, long ts1, bool past1) {
            InitializeComponent();
            update(prio1, ts1, past1);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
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

        #region UI CTRL
        /// <summary>
        /// Restores the plain image, replacing the hover image shown while the pointer is over the
        /// marker.
        /// </summary>
        public void noteCtrl_Click(object sender, EventArgs e) {
            this.BackgroundImage = imgNote;
            // The date is assigned before the past or next flag is raised.
            filofax.invokeUpdateDate = date;

            // Only one of the two flags is set per click, and neither is cleared here.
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
