namespace OBDATIX
{
    partial class AddServerForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddServerForm));
            labelName = new Label();
            labelHostname = new Label();
            labelIpAddress = new Label();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            textBoxUsername = new TextBox();
            textBoxPassword = new TextBox();
            buttonCancel = new Button();
            buttonSave = new Button();
            panel1 = new Panel();
            label6 = new Label();
            textBoxName = new TextBox();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // labelName
            // 
            labelName.Font = new Font("Segoe UI", 10F);
            labelName.Location = new Point(172, 18);
            labelName.Name = "labelName";
            labelName.Size = new Size(200, 21);
            labelName.TabIndex = 0;
            labelName.Text = "label1";
            labelName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelHostname
            // 
            labelHostname.Font = new Font("Segoe UI", 10F);
            labelHostname.Location = new Point(172, 48);
            labelHostname.Name = "labelHostname";
            labelHostname.Size = new Size(200, 21);
            labelHostname.TabIndex = 1;
            labelHostname.Text = "label1";
            labelHostname.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelIpAddress
            // 
            labelIpAddress.Font = new Font("Segoe UI", 10F);
            labelIpAddress.Location = new Point(172, 78);
            labelIpAddress.Name = "labelIpAddress";
            labelIpAddress.RightToLeft = RightToLeft.No;
            labelIpAddress.Size = new Size(200, 21);
            labelIpAddress.TabIndex = 2;
            labelIpAddress.Text = "label1";
            labelIpAddress.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI Light", 10F);
            label1.Location = new Point(12, 20);
            label1.Name = "label1";
            label1.Size = new Size(113, 19);
            label1.TabIndex = 3;
            label1.Text = "Názov zariadenia:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Segoe UI Light", 10F);
            label2.Location = new Point(12, 50);
            label2.Name = "label2";
            label2.Size = new Size(88, 19);
            label2.TabIndex = 4;
            label2.Text = "ID zariadenia:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Segoe UI Light", 10F);
            label3.Location = new Point(12, 80);
            label3.Name = "label3";
            label3.Size = new Size(66, 19);
            label3.TabIndex = 5;
            label3.Text = "IP adresa:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Segoe UI Light", 10F);
            label4.Location = new Point(12, 155);
            label4.Name = "label4";
            label4.Size = new Size(127, 19);
            label4.TabIndex = 6;
            label4.Text = "Používateľské meno:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new Font("Segoe UI Light", 10F);
            label5.Location = new Point(12, 185);
            label5.Name = "label5";
            label5.Size = new Size(44, 19);
            label5.TabIndex = 7;
            label5.Text = "Heslo:";
            // 
            // textBoxUsername
            // 
            textBoxUsername.Font = new Font("Segoe UI", 10F);
            textBoxUsername.Location = new Point(172, 152);
            textBoxUsername.Name = "textBoxUsername";
            textBoxUsername.Size = new Size(200, 25);
            textBoxUsername.TabIndex = 8;
            // 
            // textBoxPassword
            // 
            textBoxPassword.Font = new Font("Segoe UI", 10F);
            textBoxPassword.Location = new Point(172, 182);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.Size = new Size(200, 25);
            textBoxPassword.TabIndex = 9;
            textBoxPassword.UseSystemPasswordChar = true;
            // 
            // buttonCancel
            // 
            buttonCancel.BackgroundImageLayout = ImageLayout.Center;
            buttonCancel.Location = new Point(297, 11);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 10;
            buttonCancel.Text = "Zrušiť";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // buttonSave
            // 
            buttonSave.Location = new Point(12, 11);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new Size(75, 23);
            buttonSave.TabIndex = 11;
            buttonSave.Text = "Uložiť";
            buttonSave.UseVisualStyleBackColor = true;
            buttonSave.Click += buttonSave_Click;
            // 
            // panel1
            // 
            panel1.BackColor = SystemColors.ControlLight;
            panel1.Controls.Add(buttonCancel);
            panel1.Controls.Add(buttonSave);
            panel1.Location = new Point(0, 245);
            panel1.Margin = new Padding(0);
            panel1.Name = "panel1";
            panel1.Size = new Size(400, 50);
            panel1.TabIndex = 12;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new Font("Segoe UI Light", 10F);
            label6.Location = new Point(12, 125);
            label6.Name = "label6";
            label6.Size = new Size(49, 19);
            label6.TabIndex = 13;
            label6.Text = "Názov:";
            // 
            // textBoxName
            // 
            textBoxName.Font = new Font("Segoe UI", 10F);
            textBoxName.Location = new Point(172, 122);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(200, 25);
            textBoxName.TabIndex = 14;
            // 
            // AddServerForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(384, 291);
            Controls.Add(textBoxName);
            Controls.Add(label6);
            Controls.Add(panel1);
            Controls.Add(textBoxPassword);
            Controls.Add(textBoxUsername);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(labelIpAddress);
            Controls.Add(labelHostname);
            Controls.Add(labelName);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddServerForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "AddServerForm";
            panel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label labelName;
        private Label labelHostname;
        private Label labelIpAddress;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox textBoxUsername;
        private TextBox textBoxPassword;
        private Button buttonCancel;
        private Button buttonSave;
        private Panel panel1;
        private Label label6;
        private TextBox textBoxName;
    }
}
