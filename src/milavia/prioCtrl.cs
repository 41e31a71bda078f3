/*
 * Offers a choice of priority 1, 2 or 3 through three 20 by 21 picture boxes placed side by side
 * at x 0, 20 and 40, and keeps the choice in the public field prio, where 0 means none chosen.
 * Each box has a normal, an active and a hover image, all loaded from disk by the constructor.
 * Pressing a mouse button on a box makes it active, resets the other two and sets prio. Entering a
 * box shows its hover image and leaving restores the normal one, and both are skipped for the
 * selected box. chgPrio sets the choice from code in the same way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace milavia {
    public class prioCtrl : UserControl {
        private System.ComponentModel.IContainer components;
        private PictureBox pbPrio1;
        private PictureBox pbPrio2;
        private PictureBox pbPrio3;

        private Image imgPrio1 = null;
        private Image imgPrio2 = null;
        private Image imgPrio3 = null;

        private Image imgPrio1Active = null;
        private Image imgPrio2Active = null;
        private Image imgPrio3Active = null;

        private Image imgPrio1Hover = null;
        private Image imgPrio2Hover = null;
        private Image imgPrio3Hover = null;

        /// <summary>
        /// Callers read this after the user presses a box; it stays 0 until the first press or
        /// chgPrio call.
        /// </summary>
        public int prio = 0;

        /// <summary>
        /// The images are read from the ui/default folder under the startup path, and
        /// Image.FromFile throws if any file is missing. Until the first click or chgPrio call, the
        /// buttons show the images from the resource file instead.
        /// </summary>
        public prioCtrl() {
            // prepare images
            imgPrio1 = Image.FromFile(Application.StartupPath + @"/ui/default/editPrio1.bmp");
            imgPrio2 = Image.FromFile(Application.StartupPath + @"/ui/default/editPrio2.bmp");
            imgPrio3 = Image.FromFile(Application.StartupPath + @"/ui/default/editPrio3.bmp");
            imgPrio1Active = Image.FromFile(Application.StartupPath + @"/ui/default/editPrio1_active.bmp");
            imgPrio2Active = Image.FromFile(Application.StartupPath + @"/ui/default/editPrio2_active.bmp");
            imgPrio3Active = Image.FromFile(Application.StartupPath + @"/ui/default/editPrio3_active.bmp");
            imgPrio1Hover = Image.FromFile(Application.StartupPath + @"/ui/default/editPrio1_hover.bmp");
            imgPrio2Hover = Image.FromFile(Application.StartupPath + @"/ui/default/editPrio2_hover.bmp");
            imgPrio3Hover = Image.FromFile(Application.StartupPath + @"/ui/default/editPrio3_hover.bmp");
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing) {
                // Only the nine images loaded from disk are in this list; the resource images set
                // in InitializeComponent are not.
                foreach (Image img in new Image[] { imgPrio1, imgPrio2, imgPrio3, imgPrio1Active, imgPrio2Active, imgPrio3Active, imgPrio1Hover, imgPrio2Hover, imgPrio3Hover }) {
                    img.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the three boxes with their starting images from the resources embedded for
        /// prioCtrl, and wires the same four mouse events to each box.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(prioCtrl));
            this.pbPrio1 = new System.Windows.Forms.PictureBox();
            this.pbPrio2 = new System.Windows.Forms.PictureBox();
            this.pbPrio3 = new System.Windows.Forms.PictureBox();

            this.SuspendLayout();

            // pbPrio1
            this.pbPrio1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbPrio1.BackgroundImage")));
            this.pbPrio1.Location = new System.Drawing.Point(0, 0);
            this.pbPrio1.Name = "pbPrio1";
            this.pbPrio1.Size = new System.Drawing.Size(20, 21);
            this.pbPrio1.TabIndex = 0;
            this.pbPrio1.TabStop = false;
            this.pbPrio1.MouseEnter += new System.EventHandler(this.pbPrio1_MouseEnter);
            this.pbPrio1.MouseHover += new System.EventHandler(this.pbPrio1_MouseHover);
            this.pbPrio1.MouseLeave += new System.EventHandler(this.pbPrio1_MouseLeave);
            this.pbPrio1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbPrio1_MouseDown);

            // pbPrio2
            this.pbPrio2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbPrio2.BackgroundImage")));
            this.pbPrio2.Location = new System.Drawing.Point(20, 0);
            this.pbPrio2.Name = "pbPrio2";
            this.pbPrio2.Size = new System.Drawing.Size(20, 21);
            this.pbPrio2.TabIndex = 1;
            this.pbPrio2.TabStop = false;
            this.pbPrio2.MouseEnter += new System.EventHandler(this.pbPrio2_MouseEnter);
            this.pbPrio2.MouseHover += new System.EventHandler(this.pbPrio2_MouseHover);
            this.pbPrio2.MouseLeave += new System.EventHandler(this.pbPrio2_MouseLeave);
            this.pbPrio2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbPrio2_MouseDown);

            // pbPrio3
            this.pbPrio3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbPrio3.BackgroundImage")));
            this.pbPrio3.Location = new System.Drawing.Point(40, 0);
            this.pbPrio3.Name = "pbPrio3";
            this.pbPrio3.Size = new System.Drawing.Size(20, 21);
            this.pbPrio3.TabIndex = 2;
            this.pbPrio3.TabStop = false;
            this.pbPrio3.MouseEnter += new System.EventHandler(this.pbPrio3_MouseEnter);
            this.pbPrio3.MouseHover += new System.EventHandler(this.pbPrio3_MouseHover);
            this.pbPrio3.MouseLeave += new System.EventHandler(this.pbPrio3_MouseLeave);
            this.pbPrio3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbPrio3_MouseDown);

            // prioCtrl
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(240)))));
            this.Controls.Add(this.pbPrio3);
            this.Controls.Add(this.pbPrio2);
            this.Controls.Add(this.pbPrio1);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "prioCtrl";
            this.Size = new System.Drawing.Size(60, 24);
            this.Move += new System.EventHandler(this.prioCtrl_Move);
            this.Load += new System.EventHandler(this.prioCtrl_Load);
            this.ResumeLayout(false);
        }

        private void prioCtrl_Move(object sender, EventArgs e) {
        }

        private void prioCtrl_Load(object sender, EventArgs e) {
        }

        /// <summary>
        /// Resets all three boxes to normal and then marks the one matching _prio. chgPrio(2)
        /// leaves boxes 1 and 3 normal and makes box 2 active. A value of 0, or any value outside 1
        /// to 3, shows all three boxes normal but is still stored in prio.
        /// </summary>
        public void chgPrio(int _prio) {
            prio = _prio;
            pbPrio1.BackgroundImage = imgPrio1;
            pbPrio2.BackgroundImage = imgPrio2;
            pbPrio3.BackgroundImage = imgPrio3;

            if (_prio == 1) {
                pbPrio1.BackgroundImage = imgPrio1Active;
            }
            if (_prio == 2) {
                pbPrio2.BackgroundImage = imgPrio2Active;
            }
            if (_prio == 3) {
                pbPrio3.BackgroundImage = imgPrio3Active;
            }
        }

        private void pbPrio1_MouseHover(object sender, EventArgs e) {
        }

        private void pbPrio2_MouseHover(object sender, EventArgs e) {
        }

        private void pbPrio3_MouseHover(object sender, EventArgs e) {
        }

        /// <summary>
        /// Selects on mouse press. Pressing box 1 while prio is 3 makes box 1 active, returns box 3
        /// to normal and sets prio to 1. The later MouseLeave keeps box 1 active because prio now
        /// matches.
        /// </summary>
        private void pbPrio1_MouseDown(object sender, MouseEventArgs e) {
            pbPrio1.BackgroundImage = imgPrio1Active;
            pbPrio2.BackgroundImage = imgPrio2;
            pbPrio3.BackgroundImage = imgPrio3;
            prio = 1;
        }

        private void pbPrio2_MouseDown(object sender, MouseEventArgs e) {
            pbPrio2.BackgroundImage = imgPrio2Active;
            pbPrio1.BackgroundImage = imgPrio1;
            pbPrio3.BackgroundImage = imgPrio3;
            prio = 2;
        }

        private void pbPrio3_MouseDown(object sender, MouseEventArgs e) {
            pbPrio3.BackgroundImage = imgPrio3Active;
            pbPrio2.BackgroundImage = imgPrio2;
            pbPrio1.BackgroundImage = imgPrio1;
            prio = 3;
        }

        /// <summary>
        /// Without this check, moving off the selected box would show it as unselected.
        /// </summary>
        private void pbPrio1_MouseLeave(object sender, EventArgs e) {
            if (prio != 1) {
                pbPrio1.BackgroundImage = imgPrio1;
            }
        }

        private void pbPrio2_MouseLeave(object sender, EventArgs e) {
            if (prio != 2) {
                pbPrio2.BackgroundImage = imgPrio2;
            }
        }

        private void pbPrio3_MouseLeave(object sender, EventArgs e) {
            if (prio != 3) {
                pbPrio3.BackgroundImage = imgPrio3;
            }
        }

        /// <summary>
        /// The selected box keeps its active image instead of showing the hover image.
        /// </summary>
        private void pbPrio1_MouseEnter(object sender, EventArgs e) {
            if (prio != 1) {
                pbPrio1.BackgroundImage = imgPrio1Hover;
            }
        }

        private void pbPrio2_MouseEnter(object sender, EventArgs e) {
            if (prio != 2) {
                pbPrio2.BackgroundImage = imgPrio2Hover;
            }
        }

        /// <summary>
        /// Box 3 follows the same hover rule as boxes 1 and 2.
        /// </summary>
        private void pbPrio3_MouseEnter(object sender, EventArgs e) {
            if (prio != 3) {
                pbPrio3.BackgroundImage = imgPrio3Hover;
            }
        }
    }
}
