/*
 * A blank UserControl with a fixed 420 × 372 size and a peach background. InitializeComponent only
 * sets its appearance, and Dispose releases the components container when one exists.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace organizer {
    /// <summary>
    /// event-property manager for days
    /// </summary>
    public class dayCtrl : UserControl {
        private System.ComponentModel.IContainer components;

        public dayCtrl() {
            InitializeComponent();        
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.BackColor = System.Drawing.Color.FromArgb(255, 224, 200);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "dayCtrl";
            this.Size = new System.Drawing.Size(420, 372);
        }
    }
}
