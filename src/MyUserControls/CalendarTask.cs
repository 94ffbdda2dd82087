/*
 * Shows a black 192 by 137 panel with three centred white lines, stacked 17 pixels apart: the next
 * appointment's subject, its start time and the number of tasks due. Init and RefreshControls both
 * read SystemState afresh, so the text changes only when one of them is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;

namespace MyUserControls
{
    /// <summary>The lock screen's summary of the next appointment and the tasks due.</summary>
    public class CalendarTask : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label lblAppointment;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.Label lblTasks;

        public CalendarTask()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblAppointment = new System.Windows.Forms.Label();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.lblTasks = new System.Windows.Forms.Label();
            this.SuspendLayout();
            Label[] lines = new Label[] { this.lblAppointment, this.lblStartTime, this.lblTasks };
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i].BackColor = System.Drawing.Color.Black;
                lines[i].Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
                lines[i].ForeColor = System.Drawing.Color.White;
                lines[i].Location = new System.Drawing.Point(0, i * 17);
                lines[i].Size = new System.Drawing.Size(192, 17);
                lines[i].TextAlign = System.Drawing.ContentAlignment.TopCenter;
                this.Controls.Add(lines[i]);
            }
            this.lblAppointment.Name = "lblAppointment";
            this.lblStartTime.Name = "lblStartTime";
            this.lblTasks.Name = "lblTasks";
            // 
            // CalendarTask
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "CalendarTask";
            this.Size = new System.Drawing.Size(192, 137);
            this.ResumeLayout(false);
        }

        public void Init()
        {
            RefreshControls();
        }

        /// <summary>Reads the next appointment and the tasks due again.</summary>
        public void RefreshControls()
        {
            string subject = SystemState.CalendarNextAppointmentSubject;
            // An empty subject stands for no appointment, so the start time is blanked as well.
            lblAppointment.Text = subject.Length > 0 ? subject : "No upcoming appointments";
            lblStartTime.Text = subject.Length > 0 ? SystemState.CalendarNextAppointmentStartTime : "";
            int tasks = SystemState.TasksDue;
            // One task reads "1 task due"; 0 or 2 take the plural, as in "0 tasks due".
            lblTasks.Text = tasks.ToString() + " task" + (tasks == 1 ? "" : "s") + " due";
        }
    }
}
