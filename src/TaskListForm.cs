/*
 * Dialog for choosing which tasks the task list runs, stored as the Settings.executelist bit mask.
 * The constructor turns each flag into a checkbox state. The select and deselect buttons only
 * change the checkboxes, and OK rebuilds the mask from them and closes. Closing the dialog any
 * other way leaves the setting unchanged, and the form only changes the in-memory field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BumbleBee
{
    public class TaskListForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxReload;
        private System.Windows.Forms.CheckBox checkBoxEraseTarget;
        private System.Windows.Forms.CheckBox checkBoxUploadTarget;
        private System.Windows.Forms.CheckBox checkBoxVerifyTarget;
        private System.Windows.Forms.CheckBox checkBoxTargetRun;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonSelectAll;
        private System.Windows.Forms.Button buttonDeselectAll;

        /// <summary>
        /// Default constructor
        /// </summary>
        public TaskListForm()
        {
            InitializeComponent();

            // Runs after InitializeComponent, which creates the checkboxes. With executelist at
            // 21, 21 & 4 is 4, so upload is checked, while 21 & 2 is 0, so erase is not.
            checkBoxReload.Checked = ((Settings.executelist & Settings.EXECUTE_LIST_RELOAD) == Settings.EXECUTE_LIST_RELOAD);
            checkBoxEraseTarget.Checked = ((Settings.executelist & Settings.EXECUTE_LIST_ERASE) == Settings.EXECUTE_LIST_ERASE);
            checkBoxUploadTarget.Checked = ((Settings.executelist & Settings.EXECUTE_LIST_UPLOAD) == Settings.EXECUTE_LIST_UPLOAD);
            checkBoxVerifyTarget.Checked = ((Settings.executelist & Settings.EXECUTE_LIST_VERIFY) == Settings.EXECUTE_LIST_VERIFY);
            checkBoxTargetRun.Checked = ((Settings.executelist & Settings.EXECUTE_LIST_RUN) == Settings.EXECUTE_LIST_RUN);
        }


        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Starting from zero and adding each distinct flag at most once works like a bitwise
            // OR, so all five checked gives 31. Any other bits loaded into executelist are dropped
            // here.
            Settings.executelist = 0;
            if (checkBoxReload.Checked)
                Settings.executelist += Settings.EXECUTE_LIST_RELOAD;
            if (checkBoxEraseTarget.Checked)
                Settings.executelist += Settings.EXECUTE_LIST_ERASE;
            if (checkBoxUploadTarget.Checked)
                Settings.executelist += Settings.EXECUTE_LIST_UPLOAD;
            if (checkBoxVerifyTarget.Checked)
                Settings.executelist += Settings.EXECUTE_LIST_VERIFY;
            if (checkBoxTargetRun.Checked)
                Settings.executelist += Settings.EXECUTE_LIST_RUN;

            Close();
        }

        /// <summary>
        /// Nothing is stored until OK is pressed.
        /// </summary>
        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            checkBoxReload.Checked = true;
            checkBoxEraseTarget.Checked = true;
            checkBoxUploadTarget.Checked = true;
            checkBoxVerifyTarget.Checked = true;
            checkBoxTargetRun.Checked = true;
        }

        /// <summary>
        /// As with select all, only the checkboxes change; the setting stays as it was until OK.
        /// </summary>
        private void buttonDeselectAll_Click(object sender, EventArgs e)
        {
            checkBoxReload.Checked = false;
            checkBoxEraseTarget.Checked = false;
            checkBoxUploadTarget.Checked = false;
            checkBoxVerifyTarget.Checked = false;
            checkBoxTargetRun.Checked = false;
        }

        /// <summary>
        /// Called by automatic design tools.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskListForm));
            this.checkBoxReload = new System.Windows.Forms.CheckBox();
            this.checkBoxEraseTarget = new System.Windows.Forms.CheckBox();
            this.checkBoxUploadTarget = new System.Windows.Forms.CheckBox();
            this.checkBoxVerifyTarget = new System.Windows.Forms.CheckBox();
            this.checkBoxTargetRun = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.buttonDeselectAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBoxReload
            // 
            this.checkBoxReload.AutoSize = true;
            this.checkBoxReload.Location = new System.Drawing.Point(20, 12);
            this.checkBoxReload.Name = "checkBoxReload";
            this.checkBoxReload.Size = new System.Drawing.Size(76, 17);
            this.checkBoxReload.TabIndex = 0;
            this.checkBoxReload.Text = "Reload file";
            this.checkBoxReload.UseVisualStyleBackColor = true;
            // 
            // checkBoxEraseTarget
            // 
            this.checkBoxEraseTarget.AutoSize = true;
            this.checkBoxEraseTarget.Location = new System.Drawing.Point(20, 35);
            this.checkBoxEraseTarget.Name = "checkBoxEraseTarget";
            this.checkBoxEraseTarget.Size = new System.Drawing.Size(118, 17);
            this.checkBoxEraseTarget.TabIndex = 1;
            this.checkBoxEraseTarget.Text = "Erase target device";
            this.checkBoxEraseTarget.UseVisualStyleBackColor = true;
            // 
            // checkBoxUploadTarget
            // 
            this.checkBoxUploadTarget.AutoSize = true;
            this.checkBoxUploadTarget.Location = new System.Drawing.Point(20, 58);
            this.checkBoxUploadTarget.Name = "checkBoxUploadTarget";
            this.checkBoxUploadTarget.Size = new System.Drawing.Size(137, 17);
            this.checkBoxUploadTarget.TabIndex = 2;
            this.checkBoxUploadTarget.Text = "Upload to target device";
            this.checkBoxUploadTarget.UseVisualStyleBackColor = true;
            // 
            // checkBoxVerifyTarget
            // 
            this.checkBoxVerifyTarget.AutoSize = true;
            this.checkBoxVerifyTarget.Location = new System.Drawing.Point(20, 81);
            this.checkBoxVerifyTarget.Name = "checkBoxVerifyTarget";
            this.checkBoxVerifyTarget.Size = new System.Drawing.Size(155, 17);
            this.checkBoxVerifyTarget.TabIndex = 3;
            this.checkBoxVerifyTarget.Text = "Verify code in target device";
            this.checkBoxVerifyTarget.UseVisualStyleBackColor = true;
            // 
            // checkBoxTargetRun
            // 
            this.checkBoxTargetRun.AutoSize = true;
            this.checkBoxTargetRun.Location = new System.Drawing.Point(20, 104);
            this.checkBoxTargetRun.Name = "checkBoxTargetRun";
            this.checkBoxTargetRun.Size = new System.Drawing.Size(165, 17);
            this.checkBoxTargetRun.TabIndex = 4;
            this.checkBoxTargetRun.Text = "Put target device in run-mode";
            this.checkBoxTargetRun.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(12, 136);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Location = new System.Drawing.Point(93, 136);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectAll.TabIndex = 6;
            this.buttonSelectAll.Text = "Select all";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonDeselectAll
            // 
            this.buttonDeselectAll.Location = new System.Drawing.Point(174, 136);
            this.buttonDeselectAll.Name = "buttonDeselectAll";
            this.buttonDeselectAll.Size = new System.Drawing.Size(75, 23);
            this.buttonDeselectAll.TabIndex = 7;
            this.buttonDeselectAll.Text = "Deselect all";
            this.buttonDeselectAll.UseVisualStyleBackColor = true;
            this.buttonDeselectAll.Click += new System.EventHandler(this.buttonDeselectAll_Click);
            // 
            // TaskListForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(261, 171);
            this.Controls.Add(this.buttonDeselectAll);
            this.Controls.Add(this.buttonSelectAll);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxTargetRun);
            this.Controls.Add(this.checkBoxVerifyTarget);
            this.Controls.Add(this.checkBoxUploadTarget);
            this.Controls.Add(this.checkBoxEraseTarget);
            this.Controls.Add(this.checkBoxReload);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskListForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Task List";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
