// The serial dialog. Its check, chkSerial, is a stand-in that always refuses: the scheme of
// valid serials is the vendor's and is not in these sources.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace milavia {
    public class serial : Form {
        private TextBox tbSerial;
        private Button butOk;
        private Label lbInfo;

        public serial() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            this.tbSerial = new System.Windows.Forms.TextBox();
            this.butOk = new System.Windows.Forms.Button();
            this.lbInfo = new System.Windows.Forms.Label();

            // lbInfo
            this.lbInfo.Location = new System.Drawing.Point(8, 8);
            this.lbInfo.Size = new System.Drawing.Size(264, 16);
            this.lbInfo.Text = "enter serial";

            // tbSerial
            this.tbSerial.Location = new System.Drawing.Point(8, 28);
            this.tbSerial.Size = new System.Drawing.Size(200, 20);

            // butOk
            this.butOk.Location = new System.Drawing.Point(216, 27);
            this.butOk.Size = new System.Drawing.Size(56, 22);
            this.butOk.Text = "ok";
            this.butOk.Click += new System.EventHandler(this.butOk_Click);

            // serial
            this.ClientSize = new System.Drawing.Size(280, 58);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.tbSerial);
            this.Controls.Add(this.butOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "serial";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "enter serial";
            this.TopMost = true;
        }

        /// <summary>
        /// Always false: no serial is valid until the vendor's scheme is there.
        /// </summary>
        public bool chkSerial(string sn) {
            return false;
        }

        private void butOk_Click(object sender, EventArgs e) {
            if (!chkSerial(tbSerial.Text)) {
                lbInfo.Text = "serial refused";
            }
        }
    }
}
