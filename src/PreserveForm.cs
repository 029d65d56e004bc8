/*
 * Lists preserved values with their description, address, value and mask. The user can copy them
 * all into the main form's image, or clear them both here and in the main form. Each row keeps its
 * raw numbers in Tag, so copying never has to parse the hex text shown.
 */
using System;
using System.Windows.Forms;

namespace BumbleBee
{
  /// <summary>
  /// Window of the values read from the preserved addresses of the target. Closing it hides it.
  /// </summary>
  public class PreserveForm : Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ListView listView;
    private System.Windows.Forms.Button addButton;
    private System.Windows.Forms.Button clearButton;

    private MainForm mainform;
    private Preserve preserve;

    /// <summary>
    /// Bytes per address of the target the values were read from.
    /// </summary>
    public int addressBytes = 2;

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
      this.listView = new System.Windows.Forms.ListView();
      this.addButton = new System.Windows.Forms.Button();
      this.clearButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // listView
      // 
      this.listView.Columns.Add("Description", 170);
      this.listView.Columns.Add("Address", 70);
      this.listView.Columns.Add("Value", 60);
      this.listView.Columns.Add("Mask", 60);
      this.listView.FullRowSelect = true;
      this.listView.Location = new System.Drawing.Point(12, 12);
      this.listView.Name = "listView";
      this.listView.Size = new System.Drawing.Size(370, 120);
      this.listView.TabIndex = 0;
      this.listView.View = System.Windows.Forms.View.Details;
      // 
      // addButton
      // 
      this.addButton.Location = new System.Drawing.Point(186, 140);
      this.addButton.Name = "addButton";
      this.addButton.Size = new System.Drawing.Size(110, 23);
      this.addButton.TabIndex = 1;
      this.addButton.Text = "Add to image";
      this.addButton.UseVisualStyleBackColor = true;
      this.addButton.Click += new System.EventHandler(this.addButton_Click);
      // 
      // clearButton
      // 
      this.clearButton.Location = new System.Drawing.Point(302, 140);
      this.clearButton.Name = "clearButton";
      this.clearButton.Size = new System.Drawing.Size(80, 23);
      this.clearButton.TabIndex = 2;
      this.clearButton.Text = "Clear";
      this.clearButton.UseVisualStyleBackColor = true;
      this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
      // 
      // PreserveForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(394, 172);
      this.Controls.Add(this.listView);
      this.Controls.Add(this.addButton);
      this.Controls.Add(this.clearButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "PreserveForm";
      this.ShowInTaskbar = false;
      this.Text = "Preserved Values";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PreserveForm_FormClosing);
      this.ResumeLayout(false);
    }

    public PreserveForm(MainForm mf)
    {
      InitializeComponent();
      this.mainform = mf;
    }

    public void Clear()
    {
      listView.Items.Clear();
    }

    public void SetPreserve(Preserve preserve)
    {
      this.preserve = preserve;
    }

    public Preserve GetPreserve()
    {
      return preserve;
    }

    public void AddPreserve(string description, int address, int value, int mask)
    {
      ListViewItem item = new ListViewItem(new string[] { description, "0x" + Common.DecToHex(address, 4), "0x" + Common.DecToHex(value, 4), "0x" + Common.DecToHex(mask, 4) });
      item.Tag = new int[] { address, value, mask };
      listView.Items.Add(item);
    }

    private void addButton_Click(object sender, EventArgs e)
    {
      foreach (ListViewItem item in listView.Items)
      {
        int[] p = (int[])item.Tag;
        // Every row is handed over in list order, using the addressBytes value set on this form at
        // the time of the click.
        mainform.AddPreservedToImage(p[0], p[1], p[2], addressBytes);
      }
    }

    private void clearButton_Click(object sender, EventArgs e)
    {
      Clear();
      // The main form's preserved state is cleared as well, so it and the list stay in step.
      mainform.ClearPreservedTarget();
    }

    private void PreserveForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Closed by the user it is only hidden, so Target - Preserved Values shows it again.
      if (e.CloseReason == CloseReason.UserClosing && mainform.Visible)
      {
        e.Cancel = true;
        Hide();
      }
    }
  }
}
