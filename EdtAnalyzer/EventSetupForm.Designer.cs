namespace EdtAnalyzer {
    partial class EventSetupForm {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.CheckBox checkBoxShowOnEventList;
        private System.Windows.Forms.CheckBox checkBoxSave;
        private System.Windows.Forms.CheckBox checkBoxShowOnEegPane;
        private System.Windows.Forms.CheckBox checkBoxShowOnEventPane;
        private System.Windows.Forms.CheckBox checkBoxShowBalloon;
        private System.Windows.Forms.CheckBox checkBoxOverrideFilters;

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.checkBoxSave = new System.Windows.Forms.CheckBox();
            this.checkBoxShowOnEventList = new System.Windows.Forms.CheckBox();
            this.checkBoxShowOnEegPane = new System.Windows.Forms.CheckBox();
            this.checkBoxShowOnEventPane = new System.Windows.Forms.CheckBox();
            this.checkBoxOverrideFilters = new System.Windows.Forms.CheckBox();
            this.checkBoxShowBalloon = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(109, 187);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(88, 24);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(13, 187);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(88, 24);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            // 
            // checkBoxSave
            // 
            this.checkBoxSave.Location = new System.Drawing.Point(17, 6);
            this.checkBoxSave.Name = "checkBoxSave";
            this.checkBoxSave.Size = new System.Drawing.Size(183, 24);
            this.checkBoxSave.TabIndex = 7;
            this.checkBoxSave.Text = "Save event in .rev file";
            this.checkBoxSave.CheckedChanged += new System.EventHandler(this.checkBoxSave_CheckedChanged);
            // 
            // checkBoxShowOnEventList
            // 
            this.checkBoxShowOnEventList.Checked = true;
            this.checkBoxShowOnEventList.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowOnEventList.Location = new System.Drawing.Point(17, 64);
            this.checkBoxShowOnEventList.Name = "checkBoxShowOnEventList";
            this.checkBoxShowOnEventList.Size = new System.Drawing.Size(183, 24);
            this.checkBoxShowOnEventList.TabIndex = 8;
            this.checkBoxShowOnEventList.Text = "Show event on event list";
            this.checkBoxShowOnEventList.CheckedChanged += new System.EventHandler(this.checkBoxShowOnEventList_CheckedChanged);
            // 
            // checkBoxShowOnEegPane
            // 
            this.checkBoxShowOnEegPane.Checked = true;
            this.checkBoxShowOnEegPane.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowOnEegPane.Location = new System.Drawing.Point(17, 35);
            this.checkBoxShowOnEegPane.Name = "checkBoxShowOnEegPane";
            this.checkBoxShowOnEegPane.Size = new System.Drawing.Size(183, 24);
            this.checkBoxShowOnEegPane.TabIndex = 9;
            this.checkBoxShowOnEegPane.Text = "Show event on EEG pane";
            this.checkBoxShowOnEegPane.CheckedChanged += new System.EventHandler(this.checkBoxShowOnEegPane_CheckedChanged);
            // 
            // checkBoxShowOnEventPane
            // 
            this.checkBoxShowOnEventPane.Checked = true;
            this.checkBoxShowOnEventPane.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowOnEventPane.Location = new System.Drawing.Point(17, 93);
            this.checkBoxShowOnEventPane.Name = "checkBoxShowOnEventPane";
            this.checkBoxShowOnEventPane.Size = new System.Drawing.Size(183, 24);
            this.checkBoxShowOnEventPane.TabIndex = 10;
            this.checkBoxShowOnEventPane.Text = "Show event on event pane";
            this.checkBoxShowOnEventPane.CheckedChanged += new System.EventHandler(this.checkBoxShowOnEventPane_CheckedChanged);
            // 
            // checkBoxOverrideFilters
            // 
            this.checkBoxOverrideFilters.Location = new System.Drawing.Point(17, 151);
            this.checkBoxOverrideFilters.Name = "checkBoxOverrideFilters";
            this.checkBoxOverrideFilters.Size = new System.Drawing.Size(183, 24);
            this.checkBoxOverrideFilters.TabIndex = 11;
            this.checkBoxOverrideFilters.Text = "Override filters";
            this.checkBoxOverrideFilters.CheckedChanged += new System.EventHandler(this.checkBoxOverrideFilters_CheckedChanged);
            // 
            // checkBoxShowBalloon
            // 
            this.checkBoxShowBalloon.Checked = true;
            this.checkBoxShowBalloon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowBalloon.Location = new System.Drawing.Point(17, 122);
            this.checkBoxShowBalloon.Name = "checkBoxShowBalloon";
            this.checkBoxShowBalloon.Size = new System.Drawing.Size(183, 24);
            this.checkBoxShowBalloon.TabIndex = 12;
            this.checkBoxShowBalloon.Text = "Show balloon for event";
            this.checkBoxShowBalloon.CheckedChanged += new System.EventHandler(this.checkBoxShowBalloon_CheckedChanged);
            // 
            // EventSetupForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(210, 224);
            this.Controls.Add(this.checkBoxShowBalloon);
            this.Controls.Add(this.checkBoxOverrideFilters);
            this.Controls.Add(this.checkBoxShowOnEventPane);
            this.Controls.Add(this.checkBoxShowOnEegPane);
            this.Controls.Add(this.checkBoxShowOnEventList);
            this.Controls.Add(this.checkBoxSave);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "EventSetupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Event Setup";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
