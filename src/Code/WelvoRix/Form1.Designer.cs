namespace WelvoRix
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comPortDropDown = new System.Windows.Forms.ComboBox();
            this.baudDropDown = new System.Windows.Forms.ComboBox();
            this.busNumTB = new System.Windows.Forms.TextBox();
            this.addressTB = new System.Windows.Forms.TextBox();
            this.lcdManagerBtn = new System.Windows.Forms.Button();
            this.commandDropDown = new System.Windows.Forms.ComboBox();
            this.sendBtn = new System.Windows.Forms.Button();
            this.argsTB = new System.Windows.Forms.TextBox();
            this.logPathTB = new System.Windows.Forms.TextBox();
            this.saveBtn = new System.Windows.Forms.Button();
            this.outputRTB = new System.Windows.Forms.RichTextBox();
            this.portLbl = new System.Windows.Forms.Label();
            this.baudLbl = new System.Windows.Forms.Label();
            this.busNumLbl = new System.Windows.Forms.Label();
            this.addressLbl = new System.Windows.Forms.Label();
            this.commandLbl = new System.Windows.Forms.Label();
            this.argsLbl = new System.Windows.Forms.Label();
            this.logPathLbl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comPortDropDown
            // 
            this.comPortDropDown.FormattingEnabled = true;
            this.comPortDropDown.Location = new System.Drawing.Point(70, 12);
            this.comPortDropDown.Name = "comPortDropDown";
            this.comPortDropDown.Size = new System.Drawing.Size(110, 21);
            this.comPortDropDown.TabIndex = 1;
            this.comPortDropDown.Click += new System.EventHandler(this.comPortDropDown_Click);
            // 
            // baudDropDown
            // 
            this.baudDropDown.FormattingEnabled = true;
            this.baudDropDown.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.baudDropDown.Location = new System.Drawing.Point(224, 12);
            this.baudDropDown.Name = "baudDropDown";
            this.baudDropDown.Size = new System.Drawing.Size(70, 21);
            this.baudDropDown.TabIndex = 3;
            this.baudDropDown.Text = "9600";
            // 
            // busNumTB
            // 
            this.busNumTB.Location = new System.Drawing.Point(330, 12);
            this.busNumTB.Name = "busNumTB";
            this.busNumTB.Size = new System.Drawing.Size(45, 20);
            this.busNumTB.TabIndex = 5;
            this.busNumTB.Text = "0";
            // 
            // addressTB
            // 
            this.addressTB.Location = new System.Drawing.Point(430, 12);
            this.addressTB.Name = "addressTB";
            this.addressTB.Size = new System.Drawing.Size(45, 20);
            this.addressTB.TabIndex = 7;
            this.addressTB.Text = "0";
            // 
            // lcdManagerBtn
            // 
            this.lcdManagerBtn.Location = new System.Drawing.Point(491, 10);
            this.lcdManagerBtn.Name = "lcdManagerBtn";
            this.lcdManagerBtn.Size = new System.Drawing.Size(110, 23);
            this.lcdManagerBtn.TabIndex = 8;
            this.lcdManagerBtn.Text = "LCD Manager";
            this.lcdManagerBtn.UseVisualStyleBackColor = true;
            this.lcdManagerBtn.Click += new System.EventHandler(this.lcdManagerBtn_Click);
            // 
            // commandDropDown
            // 
            this.commandDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.commandDropDown.FormattingEnabled = true;
            this.commandDropDown.Location = new System.Drawing.Point(70, 39);
            this.commandDropDown.Name = "commandDropDown";
            this.commandDropDown.Size = new System.Drawing.Size(415, 21);
            this.commandDropDown.TabIndex = 10;
            // 
            // sendBtn
            // 
            this.sendBtn.Location = new System.Drawing.Point(491, 37);
            this.sendBtn.Name = "sendBtn";
            this.sendBtn.Size = new System.Drawing.Size(110, 23);
            this.sendBtn.TabIndex = 13;
            this.sendBtn.Text = "Send";
            this.sendBtn.UseVisualStyleBackColor = true;
            this.sendBtn.Click += new System.EventHandler(this.sendBtn_Click);
            // 
            // argsTB
            // 
            this.argsTB.Location = new System.Drawing.Point(70, 66);
            this.argsTB.Name = "argsTB";
            this.argsTB.Size = new System.Drawing.Size(415, 20);
            this.argsTB.TabIndex = 12;
            // 
            // logPathTB
            // 
            this.logPathTB.Location = new System.Drawing.Point(70, 93);
            this.logPathTB.Name = "logPathTB";
            this.logPathTB.Size = new System.Drawing.Size(415, 20);
            this.logPathTB.TabIndex = 15;
            // 
            // saveBtn
            // 
            this.saveBtn.Location = new System.Drawing.Point(491, 91);
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.Size = new System.Drawing.Size(110, 23);
            this.saveBtn.TabIndex = 16;
            this.saveBtn.Text = "Save";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // outputRTB
            // 
            this.outputRTB.Location = new System.Drawing.Point(12, 120);
            this.outputRTB.Name = "outputRTB";
            this.outputRTB.Size = new System.Drawing.Size(589, 228);
            this.outputRTB.TabIndex = 17;
            this.outputRTB.Text = "";
            // 
            // portLbl
            // 
            this.portLbl.AutoSize = true;
            this.portLbl.Location = new System.Drawing.Point(12, 15);
            this.portLbl.Name = "portLbl";
            this.portLbl.Size = new System.Drawing.Size(26, 13);
            this.portLbl.TabIndex = 0;
            this.portLbl.Text = "Port";
            // 
            // baudLbl
            // 
            this.baudLbl.AutoSize = true;
            this.baudLbl.Location = new System.Drawing.Point(186, 15);
            this.baudLbl.Name = "baudLbl";
            this.baudLbl.Size = new System.Drawing.Size(32, 13);
            this.baudLbl.TabIndex = 2;
            this.baudLbl.Text = "Baud";
            // 
            // busNumLbl
            // 
            this.busNumLbl.AutoSize = true;
            this.busNumLbl.Location = new System.Drawing.Point(300, 15);
            this.busNumLbl.Name = "busNumLbl";
            this.busNumLbl.Size = new System.Drawing.Size(25, 13);
            this.busNumLbl.TabIndex = 4;
            this.busNumLbl.Text = "Bus";
            // 
            // addressLbl
            // 
            this.addressLbl.AutoSize = true;
            this.addressLbl.Location = new System.Drawing.Point(381, 15);
            this.addressLbl.Name = "addressLbl";
            this.addressLbl.Size = new System.Drawing.Size(45, 13);
            this.addressLbl.TabIndex = 6;
            this.addressLbl.Text = "Address";
            // 
            // commandLbl
            // 
            this.commandLbl.AutoSize = true;
            this.commandLbl.Location = new System.Drawing.Point(12, 42);
            this.commandLbl.Name = "commandLbl";
            this.commandLbl.Size = new System.Drawing.Size(54, 13);
            this.commandLbl.TabIndex = 9;
            this.commandLbl.Text = "Command";
            // 
            // argsLbl
            // 
            this.argsLbl.AutoSize = true;
            this.argsLbl.Location = new System.Drawing.Point(12, 69);
            this.argsLbl.Name = "argsLbl";
            this.argsLbl.Size = new System.Drawing.Size(57, 13);
            this.argsLbl.TabIndex = 11;
            this.argsLbl.Text = "Arguments";
            // 
            // logPathLbl
            // 
            this.logPathLbl.AutoSize = true;
            this.logPathLbl.Location = new System.Drawing.Point(12, 96);
            this.logPathLbl.Name = "logPathLbl";
            this.logPathLbl.Size = new System.Drawing.Size(55, 13);
            this.logPathLbl.TabIndex = 14;
            this.logPathLbl.Text = "Log folder";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(613, 360);
            this.Controls.Add(this.logPathLbl);
            this.Controls.Add(this.argsLbl);
            this.Controls.Add(this.commandLbl);
            this.Controls.Add(this.addressLbl);
            this.Controls.Add(this.busNumLbl);
            this.Controls.Add(this.baudLbl);
            this.Controls.Add(this.portLbl);
            this.Controls.Add(this.outputRTB);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.logPathTB);
            this.Controls.Add(this.argsTB);
            this.Controls.Add(this.sendBtn);
            this.Controls.Add(this.commandDropDown);
            this.Controls.Add(this.lcdManagerBtn);
            this.Controls.Add(this.addressTB);
            this.Controls.Add(this.busNumTB);
            this.Controls.Add(this.baudDropDown);
            this.Controls.Add(this.comPortDropDown);
            this.Name = "Form1";
            this.Text = "WelvoRix";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comPortDropDown;
        private System.Windows.Forms.ComboBox baudDropDown;
        private System.Windows.Forms.TextBox busNumTB;
        private System.Windows.Forms.TextBox addressTB;
        private System.Windows.Forms.Button lcdManagerBtn;
        private System.Windows.Forms.ComboBox commandDropDown;
        private System.Windows.Forms.Button sendBtn;
        private System.Windows.Forms.TextBox argsTB;
        private System.Windows.Forms.TextBox logPathTB;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.RichTextBox outputRTB;
        private System.Windows.Forms.Label portLbl;
        private System.Windows.Forms.Label baudLbl;
        private System.Windows.Forms.Label busNumLbl;
        private System.Windows.Forms.Label addressLbl;
        private System.Windows.Forms.Label commandLbl;
        private System.Windows.Forms.Label argsLbl;
        private System.Windows.Forms.Label logPathLbl;
    }
}
