/*
 * Asks once whether to reload the changed image file, and reports the answer to the
 * AutoReloadThread when the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace BumbleBee
{
  /// <summary>
  /// Asks whether the image file that changed on disk is to be reloaded.
  /// </summary>
  public class ReloadForm : Form
  {
    private System.Windows.Forms.Label questionLabel;
    private System.Windows.Forms.Button yesButton;
    private System.Windows.Forms.Button noButton;

    private AutoReloadThread art;

    private void InitializeComponent()
    {
      this.questionLabel = new System.Windows.Forms.Label();
      this.yesButton = new System.Windows.Forms.Button();
      this.noButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // questionLabel
      // 
      this.questionLabel.Location = new System.Drawing.Point(12, 9);
      this.questionLabel.Name = "questionLabel";
      this.questionLabel.Size = new System.Drawing.Size(240, 40);
      this.questionLabel.Text = "The image file has changed on disk. Do you want to reload it?";
      // 
      // yesButton
      // 
      this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
      this.yesButton.Location = new System.Drawing.Point(50, 56);
      this.yesButton.Name = "yesButton";
      this.yesButton.Size = new System.Drawing.Size(75, 23);
      this.yesButton.TabIndex = 0;
      this.yesButton.Text = "Yes";
      this.yesButton.UseVisualStyleBackColor = true;
      // 
      // noButton
      // 
      this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
      this.noButton.Location = new System.Drawing.Point(140, 56);
      this.noButton.Name = "noButton";
      this.noButton.Size = new System.Drawing.Size(75, 23);
      this.noButton.TabIndex = 1;
      this.noButton.Text = "No";
      this.noButton.UseVisualStyleBackColor = true;
      // 
      // ReloadForm
      // 
      this.AcceptButton = this.yesButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.noButton;
      this.ClientSize = new System.Drawing.Size(264, 88);
      this.Controls.Add(this.questionLabel);
      this.Controls.Add(this.yesButton);
      this.Controls.Add(this.noButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ReloadForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Reload";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ReloadForm_FormClosed);
      this.ResumeLayout(false);
    }

    public ReloadForm(AutoReloadThread art)
    {
      InitializeComponent();
      this.art = art;
    }

    private void ReloadForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Only Yes reports true. No, Escape and closing the window all report false.
      art.DialogAnswer(DialogResult == DialogResult.Yes);
    }
  }
}
