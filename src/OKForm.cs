/*
 * OKForm shows a title and a message above an OK button. Because that button is the accept button
 * and has DialogResult OK, a click or Enter closes the dialog. The subclasses only build the
 * message text for the about, programmer and target boxes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace BumbleBee
{
  /// <summary>
  /// Dialog that shows a message with OK.
  /// </summary>
  public class OKForm : Form
  {
    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Button OKbutton;

    private void InitializeComponent()
    {
      this.messageLabel = new System.Windows.Forms.Label();
      this.OKbutton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // messageLabel
      // 
      this.messageLabel.Location = new System.Drawing.Point(12, 9);
      this.messageLabel.Name = "messageLabel";
      this.messageLabel.Size = new System.Drawing.Size(241, 91);
      // 
      // OKbutton
      // 
      this.OKbutton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.OKbutton.Location = new System.Drawing.Point(96, 109);
      this.OKbutton.Name = "OKbutton";
      this.OKbutton.Size = new System.Drawing.Size(75, 23);
      this.OKbutton.TabIndex = 0;
      this.OKbutton.Text = "OK";
      this.OKbutton.UseVisualStyleBackColor = true;
      // 
      // OKForm
      // 
      this.AcceptButton = this.OKbutton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(264, 138);
      this.Controls.Add(this.OKbutton);
      this.Controls.Add(this.messageLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OKForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.ResumeLayout(false);
    }

    public OKForm(string title, string message)
    {
      InitializeComponent();
      this.Text = title;
      this.messageLabel.Text = message;
    }
  }

  public class AboutForm : OKForm
  {
    public AboutForm()
      : base("About", "BumbleBee\nVersion " + Assembly.GetExecutingAssembly().GetName().Version + "\n\nPIC programmer for the Wisp628 and Wisp648.")
    {
    }
  }

  public class ProgrammerInfoForm : OKForm
  {
    public ProgrammerInfoForm(string type, string version)
      : base("Programmer", "Programmer type: " + type.Trim() + "\nFirmware version: " + version)
    {
    }
  }

  public class TargetInfoForm : OKForm
  {
    /// <summary>
    /// code, id and revision are shown after a 0x prefix, so they are passed as hex digits without
    /// one.
    /// </summary>
    public TargetInfoForm(string name, string code, string id, string revision)
      : base("Target", "Target: " + name + "\nDevice code: 0x" + code + "\nDevice ID: 0x" + id + "\nRevision: 0x" + revision)
    {
    }
  }
}
