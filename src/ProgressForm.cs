/*
 * Worker threads report progress through SetValues, SetMonitor and SetEnded, which only store
 * fields. A 100 ms UI timer copies those fields into the bar, labels and animation frame. The
 * dialog has no control box, so it closes only on the first tick after SetEnded, which MainThread
 * calls when an action ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BumbleBee
{
  /// <summary>
  /// Modal progress dialog of a programmer action. The values come from other threads, even
  /// before the dialog is shown, so they are kept and shown by the timer.
  /// </summary>
  public class ProgressForm : Form, ProgressDataAcceptor
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ProgressBar progressBar;
    private System.Windows.Forms.Label taskLabel;
    private System.Windows.Forms.Label regionLabel;
    private System.Windows.Forms.Label addressLabel;
    private System.Windows.Forms.PictureBox pictureBox;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Timer timer;

    private ImageList[] animations;
    private int animation, frame;
    private volatile ProgressMonitor monitor;
    private volatile bool ended;
    private volatile string task = "";
    private int region, address, perc, addrWidth = 1;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.taskLabel = new System.Windows.Forms.Label();
      this.regionLabel = new System.Windows.Forms.Label();
      this.addressLabel = new System.Windows.Forms.Label();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.cancelButton = new System.Windows.Forms.Button();
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // pictureBox
      // 
      this.pictureBox.Location = new System.Drawing.Point(12, 12);
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.Size = new System.Drawing.Size(48, 48);
      this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      // 
      // taskLabel
      // 
      this.taskLabel.Location = new System.Drawing.Point(72, 12);
      this.taskLabel.Name = "taskLabel";
      this.taskLabel.Size = new System.Drawing.Size(200, 16);
      // 
      // regionLabel
      // 
      this.regionLabel.Location = new System.Drawing.Point(72, 30);
      this.regionLabel.Name = "regionLabel";
      this.regionLabel.Size = new System.Drawing.Size(100, 16);
      // 
      // addressLabel
      // 
      this.addressLabel.Location = new System.Drawing.Point(172, 30);
      this.addressLabel.Name = "addressLabel";
      this.addressLabel.Size = new System.Drawing.Size(100, 16);
      // 
      // progressBar
      // 
      this.progressBar.Location = new System.Drawing.Point(72, 50);
      this.progressBar.Maximum = 1000;
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(200, 16);
      // 
      // cancelButton
      // 
      this.cancelButton.Location = new System.Drawing.Point(110, 76);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 0;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // timer
      // 
      this.timer.Enabled = true;
      this.timer.Interval = 100;
      this.timer.Tick += new System.EventHandler(this.timer_Tick);
      // 
      // ProgressForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(290, 116);
      this.ControlBox = false;
      this.Controls.Add(this.pictureBox);
      this.Controls.Add(this.taskLabel);
      this.Controls.Add(this.regionLabel);
      this.Controls.Add(this.addressLabel);
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "ProgressForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.ResumeLayout(false);
    }

    public ProgressForm(string title, ImageList animation)
      : this(title, new ImageList[] { animation })
    {
    }

    public ProgressForm(string title, ImageList[] animations)
    {
      InitializeComponent();
      this.Text = title;
      this.animations = animations;
    }

    public void SetValues(int region, int address, int perc, string task, int addrWidth)
    {
      this.region = region;
      this.address = address;
      this.perc = perc;
      this.addrWidth = addrWidth;
      this.task = task;
    }

    public void SelectAnimation(int anim)
    {
      // An index past the end selects the last animation; for example, 5 with two lists gives 1.
      animation = Math.Min(anim, animations.Length - 1);
      frame = 0;
    }

    public void SetMonitor(ProgressMonitor pm)
    {
      monitor = pm;
    }

    public void SetEnded()
    {
      ended = true;
    }

    private void timer_Tick(object sender, EventArgs e)
    {
      if (ended)
      {
        timer.Stop();
        Close();
        return;
      }
      // The bar's maximum is 1000, so perc counts tenths of a percent; for example, 456 fills
      // 45.6%. Values outside 0 to 1000 are clamped.
      progressBar.Value = Math.Max(0, Math.Min(1000, perc));
      taskLabel.Text = task;
      regionLabel.Text = Target.regionNames[region];
      addressLabel.Text = "0x" + Common.DecToHex(address, addrWidth);
      ImageList images = animations[animation];
      if (images.Images.Count > 0)
      {
        // frame keeps counting and the modulo cycles it through the images: with 4 images it shows
        // 0,1,2,3,0. SelectAnimation resets it to 0.
        pictureBox.Image = images.Images[frame++ % images.Images.Count];
      }
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      if (monitor != null)
      {
        monitor.StopProces();
      }
      // Cancel works only once. The dialog then waits for the worker to end the action and call
      // SetEnded.
      cancelButton.Enabled = false;
    }
  }
}
