/*
 * Fixed-size dialog that shows an exception's message above an OK button that closes it. Only the
 * constructor that takes an exception fills the label; the default constructor leaves it empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BumbleBee
{
  /// <summary>
  /// Error form shown to the user in case of an exception.
  /// </summary>
  public class ErrorForm : Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label errorlabel;
    private System.Windows.Forms.Button OKbutton;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorForm));
      this.errorlabel = new System.Windows.Forms.Label();
      this.OKbutton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // errorlabel
      // 
      this.errorlabel.Location = new System.Drawing.Point(12, 9);
      this.errorlabel.Name = "errorlabel";
      this.errorlabel.Size = new System.Drawing.Size(241, 91);
      this.errorlabel.TabIndex = 1;
      // 
      // OKbutton
      // 
      this.OKbutton.Location = new System.Drawing.Point(96, 109);
      this.OKbutton.Name = "OKbutton";
      this.OKbutton.Size = new System.Drawing.Size(75, 23);
      this.OKbutton.TabIndex = 2;
      this.OKbutton.Text = "OK";
      this.OKbutton.UseVisualStyleBackColor = true;
      this.OKbutton.Click += new System.EventHandler(this.OKbutton_Click);
      // 
      // ErrorForm
      // 
      this.AcceptButton = this.OKbutton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(264, 138);
      this.Controls.Add(this.OKbutton);
      this.Controls.Add(this.errorlabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ErrorForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Error";
      this.ResumeLayout(false);

    }


    /// <summary>
    /// Default constructor
    /// </summary>
    public ErrorForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Constructs error dialog.
    /// </summary>
    /// <param name="ex">Exception to show</param>
    public ErrorForm(Exception ex)
        : this()
    {
      // Building the form from an exception also logs it and plays the error sound, so both happen
      // once per construction even if the dialog is never shown.
      this.errorlabel.Text = ex.Message;
      Log.error(ex);
      Sound.Error();
    }

    private void OKbutton_Click(object sender, EventArgs e)
    {
      this.Close();
    }
  }
}
