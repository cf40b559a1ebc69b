/*
 * Lists ROBO TX device ports reported by a native library in a small window. Loading the form
 * selects the first filter entry. Clicking the button passes the selected filter index to
 * GetAvailableComPorts, which returns a count. It then reads each name by index 0 to count-1
 * through EnumComPorts into one shared buffer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;

// Simple Test Routine for the ROBO TX MSC library 

namespace RoboTXdevs
{
    public class frmMain : Form
    {
        private System.ComponentModel.IContainer components;
        private Button cmdAction;
        private ListBox lstAusgabe;
        private ComboBox cboAuswahl;

        // P/Invokes for native functions
        [DllImport("ftMscLib.dll", EntryPoint = "GetAvailableComPorts")]
        private static extern uint GetAvailableComPorts(int selectMode); 

        [DllImport("ftMscLib.dll", EntryPoint = "EnumComPorts")]
        private static extern uint EnumComPorts(uint idx, StringBuilder comStr, uint maxlen);

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cmdAction = new Button();
            this.lstAusgabe = new ListBox();
            this.cboAuswahl = new ComboBox();
            this.SuspendLayout();
            // 
            // cmdAction
            // 
            this.cmdAction.Location = new System.Drawing.Point(255, 202);
            this.cmdAction.Name = "cmdAction";
            this.cmdAction.Size = new System.Drawing.Size(99, 30);
            this.cmdAction.TabIndex = 0;
            this.cmdAction.Text = "ACTION";
            this.cmdAction.UseVisualStyleBackColor = true;
            this.cmdAction.Click += new EventHandler(this.cmdAction_Click);
            // 
            // lstAusgabe
            // 
            this.lstAusgabe.FormattingEnabled = true;
            this.lstAusgabe.Location = new System.Drawing.Point(21, 27);
            this.lstAusgabe.Name = "lstAusgabe";
            this.lstAusgabe.Size = new System.Drawing.Size(333, 160);
            this.lstAusgabe.TabIndex = 1;
            // 
            // cboAuswahl
            // 
            this.cboAuswahl.FormattingEnabled = true;
            this.cboAuswahl.Items.AddRange(new object[] {
                "Alle",
                "USB",
                "Bluetooth"});
            this.cboAuswahl.Location = new System.Drawing.Point(21, 208);
            this.cboAuswahl.Name = "cboAuswahl";
            this.cboAuswahl.Size = new System.Drawing.Size(87, 21);
            this.cboAuswahl.TabIndex = 3;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 249);
            this.Controls.Add(this.cboAuswahl);
            this.Controls.Add(this.lstAusgabe);
            this.Controls.Add(this.cmdAction);
            this.Name = "frmMain";
            this.Text = "Liste der ROBO TX Devices";
            this.Load += new EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
        }

        public frmMain()
        {
            InitializeComponent();
        }

        private void cmdAction_Click(object sender, EventArgs e)
        {
            // Capacity 112 matches the maxlen passed to EnumComPorts, and the buffer is reused for
            // every port.
            StringBuilder PortName = new StringBuilder(112);
            uint n; // number of devices found
            // The combo box index (0, 1 or 2 for its three entries) is passed directly as the
            // select mode.
            n = GetAvailableComPorts(cboAuswahl.SelectedIndex);
            lstAusgabe.Items.Clear();
            if (n > 0)
            {
                for (uint i = 0; i < n; i++)
                {
                    EnumComPorts(i, PortName, 112);
                    // ToString copies the current buffer contents before the next call overwrites
                    // them.
                    lstAusgabe.Items.Add(PortName.ToString());
                }
            }
            else
            {
                lstAusgabe.Items.Add("Keine Elemente vorhanden");
            }
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            cboAuswahl.SelectedIndex = 0; // by default, show all elements in list
        }


    }
}
