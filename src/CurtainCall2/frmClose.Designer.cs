namespace CurtainCall2
{
    public partial class frmClose
    {
        private void InitializeComponent()
        {
            this.panTop = new System.Windows.Forms.Panel();
            this.lblCurtainCall = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.panBottom = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnRestart = new System.Windows.Forms.Button();
            this.btnTop = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panTop.SuspendLayout();
            this.panBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTop
            // 
            this.panTop.BackColor = System.Drawing.Color.Black;
            this.panTop.Controls.Add(this.lblCurtainCall);
            this.panTop.Controls.Add(this.label1);
            this.panTop.Controls.Add(this.lblVersion);
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(240, 90);
            // 
            // lblCurtainCall
            // 
            this.lblCurtainCall.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblCurtainCall.ForeColor = System.Drawing.Color.Khaki;
            this.lblCurtainCall.Location = new System.Drawing.Point(8, 8);
            this.lblCurtainCall.Name = "lblCurtainCall";
            this.lblCurtainCall.Size = new System.Drawing.Size(224, 26);
            this.lblCurtainCall.Text = "Curtain Call";
            this.lblCurtainCall.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(8, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(224, 20);
            this.label1.Text = "Lock screen";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblVersion.ForeColor = System.Drawing.Color.White;
            this.lblVersion.Location = new System.Drawing.Point(8, 62);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(224, 20);
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panBottom
            // 
            this.panBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(58)))), ((int)(((byte)(58)))));
            this.panBottom.Controls.Add(this.btnClose);
            this.panBottom.Controls.Add(this.btnRestart);
            this.panBottom.Controls.Add(this.btnTop);
            this.panBottom.Controls.Add(this.btnCancel);
            this.panBottom.ForeColor = System.Drawing.Color.Black;
            this.panBottom.Location = new System.Drawing.Point(0, 90);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(240, 230);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(20, 12);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(200, 40);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Exit Curtain Call";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnRestart
            // 
            this.btnRestart.Location = new System.Drawing.Point(20, 65);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(200, 40);
            this.btnRestart.TabIndex = 1;
            this.btnRestart.Text = "Setup";
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // btnTop
            // 
            this.btnTop.Location = new System.Drawing.Point(20, 118);
            this.btnTop.Name = "btnTop";
            this.btnTop.Size = new System.Drawing.Size(200, 40);
            this.btnTop.TabIndex = 2;
            this.btnTop.Text = "Do Not Disturb";
            this.btnTop.Click += new System.EventHandler(this.btnTop_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(20, 171);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(200, 40);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmClose
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.panTop);
            this.Controls.Add(this.panBottom);
            this.ForeColor = System.Drawing.Color.White;
            this.MinimizeBox = false;
            this.Name = "frmClose";
            this.TopMost = true;
            this.panTop.ResumeLayout(false);
            this.panBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
