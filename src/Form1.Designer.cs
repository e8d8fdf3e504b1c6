namespace ElleVan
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
            this.screenPanel = new System.Windows.Forms.Panel();
            this.graphicsCheckBox = new System.Windows.Forms.CheckBox();
            this.vectorsCheckBox = new System.Windows.Forms.CheckBox();
            this.textCheckBox = new System.Windows.Forms.CheckBox();
            this.keysCheckBox = new System.Windows.Forms.CheckBox();
            this.targetCheckBox = new System.Windows.Forms.CheckBox();
            this.frameLabel = new System.Windows.Forms.Label();
            this.angleLabel = new System.Windows.Forms.Label();
            this.logListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // screenPanel
            // 
            this.screenPanel.BackColor = System.Drawing.Color.Black;
            this.screenPanel.Location = new System.Drawing.Point(12, 12);
            this.screenPanel.Name = "screenPanel";
            this.screenPanel.Size = new System.Drawing.Size(640, 480);
            this.screenPanel.TabIndex = 0;
            // 
            // graphicsCheckBox
            // 
            this.graphicsCheckBox.AutoSize = true;
            this.graphicsCheckBox.Checked = true;
            this.graphicsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.graphicsCheckBox.Location = new System.Drawing.Point(668, 12);
            this.graphicsCheckBox.Name = "graphicsCheckBox";
            this.graphicsCheckBox.Size = new System.Drawing.Size(68, 17);
            this.graphicsCheckBox.TabIndex = 1;
            this.graphicsCheckBox.Text = "Graphics";
            this.graphicsCheckBox.UseVisualStyleBackColor = true;
            // 
            // vectorsCheckBox
            // 
            this.vectorsCheckBox.AutoSize = true;
            this.vectorsCheckBox.Location = new System.Drawing.Point(668, 35);
            this.vectorsCheckBox.Name = "vectorsCheckBox";
            this.vectorsCheckBox.Size = new System.Drawing.Size(63, 17);
            this.vectorsCheckBox.TabIndex = 2;
            this.vectorsCheckBox.Text = "Vectors";
            this.vectorsCheckBox.UseVisualStyleBackColor = true;
            // 
            // textCheckBox
            // 
            this.textCheckBox.AutoSize = true;
            this.textCheckBox.Checked = true;
            this.textCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.textCheckBox.Location = new System.Drawing.Point(668, 58);
            this.textCheckBox.Name = "textCheckBox";
            this.textCheckBox.Size = new System.Drawing.Size(47, 17);
            this.textCheckBox.TabIndex = 3;
            this.textCheckBox.Text = "Text";
            this.textCheckBox.UseVisualStyleBackColor = true;
            // 
            // keysCheckBox
            // 
            this.keysCheckBox.AutoSize = true;
            this.keysCheckBox.Checked = true;
            this.keysCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.keysCheckBox.Location = new System.Drawing.Point(668, 81);
            this.keysCheckBox.Name = "keysCheckBox";
            this.keysCheckBox.Size = new System.Drawing.Size(49, 17);
            this.keysCheckBox.TabIndex = 4;
            this.keysCheckBox.Text = "Keys";
            this.keysCheckBox.UseVisualStyleBackColor = true;
            // 
            // targetCheckBox
            // 
            this.targetCheckBox.AutoSize = true;
            this.targetCheckBox.Location = new System.Drawing.Point(668, 104);
            this.targetCheckBox.Name = "targetCheckBox";
            this.targetCheckBox.Size = new System.Drawing.Size(57, 17);
            this.targetCheckBox.TabIndex = 5;
            this.targetCheckBox.Text = "Target";
            this.targetCheckBox.UseVisualStyleBackColor = true;
            // 
            // frameLabel
            // 
            this.frameLabel.AutoSize = true;
            this.frameLabel.Location = new System.Drawing.Point(668, 134);
            this.frameLabel.Name = "frameLabel";
            this.frameLabel.Size = new System.Drawing.Size(44, 13);
            this.frameLabel.TabIndex = 6;
            this.frameLabel.Text = "Frame: -";
            // 
            // angleLabel
            // 
            this.angleLabel.AutoSize = true;
            this.angleLabel.Location = new System.Drawing.Point(668, 157);
            this.angleLabel.Name = "angleLabel";
            this.angleLabel.Size = new System.Drawing.Size(42, 13);
            this.angleLabel.TabIndex = 7;
            this.angleLabel.Text = "Angle: -";
            // 
            // logListBox
            // 
            this.logListBox.FormattingEnabled = true;
            this.logListBox.Location = new System.Drawing.Point(668, 180);
            this.logListBox.Name = "logListBox";
            this.logListBox.Size = new System.Drawing.Size(220, 316);
            this.logListBox.TabIndex = 8;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 504);
            this.Controls.Add(this.logListBox);
            this.Controls.Add(this.angleLabel);
            this.Controls.Add(this.frameLabel);
            this.Controls.Add(this.targetCheckBox);
            this.Controls.Add(this.keysCheckBox);
            this.Controls.Add(this.textCheckBox);
            this.Controls.Add(this.vectorsCheckBox);
            this.Controls.Add(this.graphicsCheckBox);
            this.Controls.Add(this.screenPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Form1";
            this.Text = "ElleVan";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel screenPanel;
        private System.Windows.Forms.CheckBox graphicsCheckBox;
        private System.Windows.Forms.CheckBox vectorsCheckBox;
        private System.Windows.Forms.CheckBox textCheckBox;
        private System.Windows.Forms.CheckBox keysCheckBox;
        private System.Windows.Forms.CheckBox targetCheckBox;
        private System.Windows.Forms.Label frameLabel;
        private System.Windows.Forms.Label angleLabel;
        private System.Windows.Forms.ListBox logListBox;
    }
}
