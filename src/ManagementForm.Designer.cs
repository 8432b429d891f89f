namespace OBDATIX
{
    partial class ManagementForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManagementForm));
            listBoxServers = new ListBox();
            buttonSearch = new Button();
            buttonEdit = new Button();
            panel1 = new Panel();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // listBoxServers
            // 
            listBoxServers.DisplayMember = "CustomName";
            listBoxServers.FormattingEnabled = true;
            listBoxServers.Location = new Point(12, 12);
            listBoxServers.Name = "listBoxServers";
            listBoxServers.Size = new Size(360, 214);
            listBoxServers.TabIndex = 0;
            // 
            // buttonSearch
            // 
            buttonSearch.Location = new Point(12, 11);
            buttonSearch.Name = "buttonSearch";
            buttonSearch.Size = new Size(75, 27);
            buttonSearch.TabIndex = 1;
            buttonSearch.Text = "Vyhľadať";
            buttonSearch.UseVisualStyleBackColor = true;
            buttonSearch.Click += buttonSearch_Click;
            // 
            // buttonEdit
            // 
            buttonEdit.Location = new Point(297, 11);
            buttonEdit.Name = "buttonEdit";
            buttonEdit.Size = new Size(75, 27);
            buttonEdit.TabIndex = 2;
            buttonEdit.Text = "Upraviť";
            buttonEdit.UseVisualStyleBackColor = true;
            buttonEdit.Click += buttonEdit_Click;
            // 
            // panel1
            // 
            panel1.BackColor = SystemColors.ControlLight;
            panel1.Controls.Add(buttonEdit);
            panel1.Controls.Add(buttonSearch);
            panel1.Location = new Point(0, 245);
            panel1.Margin = new Padding(0);
            panel1.Name = "panel1";
            panel1.Size = new Size(400, 50);
            panel1.TabIndex = 3;
            // 
            // ManagementForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(384, 291);
            Controls.Add(panel1);
            Controls.Add(listBoxServers);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "ManagementForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "OBDATIX";
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private ListBox listBoxServers;
        private Button buttonSearch;
        private Button buttonEdit;
        private Panel panel1;
    }
}
