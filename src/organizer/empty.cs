/*
 * A blank dark-grey UserControl, 200 × 372, whose InitializeComponent sets only its appearance and
 * creates the components container.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace organizer {
    public class empty : UserControl {
        private System.ComponentModel.IContainer components;

        public empty() {
            InitializeComponent();        
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(empty));
            this.BackColor = System.Drawing.Color.FromArgb(56, 56, 56);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "empty";
            this.Size = new System.Drawing.Size(200, 372);
        }
    }
}
