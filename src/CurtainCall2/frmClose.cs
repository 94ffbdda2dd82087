using System;
using System.Windows.Forms;

namespace CurtainCall2
{
    public partial class frmClose : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Panel panBottom;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRestart;
        private System.Windows.Forms.Panel panTop;
        private System.Windows.Forms.Label lblCurtainCall;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnTop;
        /// <summary>
        /// Holds which button closed the dialog: "cancel", "close", "restart" or "top". It stays
        /// empty if the form closes another way.
        /// </summary>
        public string Result="";
        private Form1 parentForm;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ParentForm must not be null, because its DoNotDisturb flag is read right away to colour
        /// btnTop.
        /// </summary>
        public frmClose(string strVersion,Form1 ParentForm)
        {
            
            components = null;
            Result = "";
            InitializeComponent();
            this.Text = "CurtainCall Status";
            lblVersion.Text = "Version: " + strVersion;
            parentForm = ParentForm;
            // Khaki marks do-not-disturb as on and Gainsboro as off. btnTop_Click uses the same
            // colours.
            if (parentForm.DoNotDisturb == true)
                btnTop.BackColor = System.Drawing.Color.Khaki;
            else
               btnTop.BackColor = System.Drawing.Color.Gainsboro;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Result = "cancel";
            // Every button returns DialogResult.OK, including Cancel, so callers must read Result
            // to tell the buttons apart.
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Result = "close";
            base.DialogResult = DialogResult.OK;
            base.Close();
        }
        private void btnRestart_Click(object sender, EventArgs e)
        {
            Result = "restart";
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        /// <summary>
        /// This handler does not change parentForm.DoNotDisturb. It recolours the button, warns
        /// only when switching on, and closes with Result "top".
        /// </summary>
        private void btnTop_Click(object sender, EventArgs e)
        {
            if (parentForm.DoNotDisturb == false)
            {
                btnTop.BackColor = System.Drawing.Color.Khaki;
                MessageBox.Show("Do Not Disturb Activated.  You will nolonger receive any phone, text, missed call or email alerts while this switch is activated.");
            }
            else
            {
                btnTop.BackColor = System.Drawing.Color.Gainsboro;
            }
            Result = "top";
            base.DialogResult = DialogResult.OK;
            base.Close();

        }
    }
}
