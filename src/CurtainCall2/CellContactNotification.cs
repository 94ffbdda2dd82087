/*
 * Shows up to four one-line alert labels, stacked 15 pixels apart in a 176 by 60 control, each
 * filled from a SystemState count. RefreshControls rewrites every label's text and visibility
 * together, and both setting DoNotDisturb and calling Init end in it, so the shown counts change
 * only when it runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;

namespace CurtainCall2
{
    /// <summary>
    /// The lock screen's alerts: missed calls, unread texts, unread e-mail and voicemail. None is
    /// shown while DoNotDisturb is set.
    /// </summary>
    public class CellContactNotification : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label lblMissedCalls;
        private System.Windows.Forms.Label lblTexts;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lblVoicemail;
        /// <summary>
        /// Starts false, so alerts can show before the property is ever set.
        /// </summary>
        private bool bDoNotDisturb = false;

        public CellContactNotification()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblMissedCalls = new System.Windows.Forms.Label();
            this.lblTexts = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblVoicemail = new System.Windows.Forms.Label();
            this.SuspendLayout();
            Label[] alerts = new Label[] { this.lblMissedCalls, this.lblTexts, this.lblEmail, this.lblVoicemail };
            for (int i = 0; i < alerts.Length; i++)
            {
                alerts[i].BackColor = System.Drawing.Color.Black;
                alerts[i].Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
                alerts[i].ForeColor = System.Drawing.Color.Khaki;
                alerts[i].Location = new System.Drawing.Point(0, i * 15);
                alerts[i].Size = new System.Drawing.Size(176, 15);
                alerts[i].TextAlign = System.Drawing.ContentAlignment.TopCenter;
                alerts[i].Visible = false;
                this.Controls.Add(alerts[i]);
            }
            this.lblMissedCalls.Name = "lblMissedCalls";
            this.lblTexts.Name = "lblTexts";
            this.lblEmail.Name = "lblEmail";
            this.lblVoicemail.Name = "lblVoicemail";
            // 
            // CellContactNotification
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "CellContactNotification";
            this.Size = new System.Drawing.Size(176, 60);
            this.ResumeLayout(false);
        }

        /// <summary>Setting it shows or hides the alerts at once.</summary>
        public bool DoNotDisturb
        {
            get { return bDoNotDisturb; }
            set
            {
                bDoNotDisturb = value;
                RefreshControls();
            }
        }

        public void Init()
        {
            RefreshControls();
        }

        /// <summary>Reads the counts again; an alert shows only for a count above zero.</summary>
        public void RefreshControls()
        {
            showAlert(lblMissedCalls, SystemState.PhoneMissedCalls, "missed call");
            showAlert(lblTexts, SystemState.MessagingSmsUnread, "new text");
            showAlert(lblEmail, SystemState.MessagingTotalEmailUnread, "new e-mail");
            showAlert(lblVoicemail, SystemState.MessagingVoiceMailTotalUnread, "voicemail");
        }

        private void showAlert(Label alert, int count, string what)
        {
            // Text is set even on a hidden label; the plural s is dropped only for exactly one, so
            // 0 gives "0 missed calls" and 1 gives "1 missed call".
            alert.Text = count.ToString() + " " + what + (count == 1 ? "" : "s");
            alert.Visible = !bDoNotDisturb && count > 0;
        }
    }
}
