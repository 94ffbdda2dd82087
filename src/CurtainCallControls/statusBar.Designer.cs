namespace CurtainCallControls
{
    public partial class statusBar
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(statusBar));
            this.phone_signal = new System.Windows.Forms.PictureBox();
            this.lblphonename = new System.Windows.Forms.Label();
            this.lblphonetype = new System.Windows.Forms.Label();
            this.wifi_signal = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.retBattery = new System.Windows.Forms.ProgressBar();
            this.pictureError = new System.Windows.Forms.PictureBox();
            this.phone_signalstrength = new System.Windows.Forms.ImageList(this.components);
            this.wifi_signalstrength = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // phone_signal
            // 
            this.phone_signal.BackColor = System.Drawing.Color.Black;
            this.phone_signal.Location = new System.Drawing.Point(0, 2);
            this.phone_signal.Name = "phone_signal";
            this.phone_signal.Size = new System.Drawing.Size(20, 20);
            this.phone_signal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblphonename
            // 
            this.lblphonename.BackColor = System.Drawing.Color.Black;
            this.lblphonename.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular);
            this.lblphonename.ForeColor = System.Drawing.Color.Khaki;
            this.lblphonename.Location = new System.Drawing.Point(24, 0);
            this.lblphonename.Name = "lblphonename";
            this.lblphonename.Size = new System.Drawing.Size(62, 12);
            // 
            // lblphonetype
            // 
            this.lblphonetype.BackColor = System.Drawing.Color.Black;
            this.lblphonetype.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular);
            this.lblphonetype.ForeColor = System.Drawing.Color.Khaki;
            this.lblphonetype.Location = new System.Drawing.Point(24, 12);
            this.lblphonetype.Name = "lblphonetype";
            this.lblphonetype.Size = new System.Drawing.Size(62, 12);
            // 
            // wifi_signal
            // 
            this.wifi_signal.BackColor = System.Drawing.Color.Black;
            this.wifi_signal.Location = new System.Drawing.Point(90, 2);
            this.wifi_signal.Name = "wifi_signal";
            this.wifi_signal.Size = new System.Drawing.Size(20, 20);
            this.wifi_signal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Location = new System.Drawing.Point(116, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(8, 20);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // retBattery
            // 
            this.retBattery.Location = new System.Drawing.Point(126, 6);
            this.retBattery.Maximum = 100;
            this.retBattery.Name = "retBattery";
            this.retBattery.Size = new System.Drawing.Size(60, 12);
            // 
            // pictureError
            // 
            this.pictureError.BackColor = System.Drawing.Color.Black;
            this.pictureError.Location = new System.Drawing.Point(190, 2);
            this.pictureError.Name = "pictureError";
            this.pictureError.Size = new System.Drawing.Size(16, 20);
            this.pictureError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureError.Visible = false;
            // 
            // phone_signalstrength
            // 
            this.phone_signalstrength.ImageSize = new System.Drawing.Size(16, 16);
            this.phone_signalstrength.Images.Clear();
            this.phone_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("phone_signalstrength0"))));
            this.phone_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("phone_signalstrength1"))));
            this.phone_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("phone_signalstrength2"))));
            this.phone_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("phone_signalstrength3"))));
            this.phone_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("phone_signalstrength4"))));
            this.phone_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("phone_signalstrength5"))));
            // 
            // wifi_signalstrength
            // 
            this.wifi_signalstrength.ImageSize = new System.Drawing.Size(16, 16);
            this.wifi_signalstrength.Images.Clear();
            this.wifi_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("wifi_signalstrength0"))));
            this.wifi_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("wifi_signalstrength1"))));
            this.wifi_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("wifi_signalstrength2"))));
            this.wifi_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("wifi_signalstrength3"))));
            this.wifi_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("wifi_signalstrength4"))));
            this.wifi_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("wifi_signalstrength5"))));
            this.wifi_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("wifi_signalstrength6"))));
            this.wifi_signalstrength.Images.Add(((System.Drawing.Image)(resources.GetObject("wifi_signalstrength7"))));
            // 
            // statusBar
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.phone_signal);
            this.Controls.Add(this.lblphonename);
            this.Controls.Add(this.lblphonetype);
            this.Controls.Add(this.wifi_signal);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.retBattery);
            this.Controls.Add(this.pictureError);
            this.Name = "statusBar";
            this.Size = new System.Drawing.Size(209, 24);
            this.ResumeLayout(false);
        }
    }
}
