/*
 * Dialog that takes an address and a value in hex and passes them to MainForm.SetDataValue,
 * together with a byte or word layout chosen by radio button. A shared TextChanged handler keeps
 * both boxes starting with "0x" and upper-cased. The Byte option sets the data box's length limit.
 * The three-argument constructor prefills both boxes, which makes the Shown handler focus the data
 * box.
 */
using System;
using System.Windows.Forms;

namespace BumbleBee
{
  /// <summary>
  /// Form used for editing a unit of data.
  /// </summary>
  public class DataEditForm : Form
  {
    /// <summary>
    /// Layout codes passed as the third argument of SetDataValue; OK picks DATABYTE unless a word
    /// option is checked.
    /// </summary>
    public const int DATABYTE = 1;
    public const int DATAWORDLSB = 2;
    public const int DATAWORDMSB = 3;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox addressTextBox;
    private System.Windows.Forms.TextBox dataTextBox;
    private System.Windows.Forms.Button OKbutton;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton wordLSBRadioButton;
    private System.Windows.Forms.RadioButton byteRadioButton;
    private System.Windows.Forms.RadioButton wordMSBRadioButton;

    private MainForm mainform;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataEditForm));
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.addressTextBox = new System.Windows.Forms.TextBox();
      this.dataTextBox = new System.Windows.Forms.TextBox();
      this.OKbutton = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.wordMSBRadioButton = new System.Windows.Forms.RadioButton();
      this.wordLSBRadioButton = new System.Windows.Forms.RadioButton();
      this.byteRadioButton = new System.Windows.Forms.RadioButton();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(9, 15);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(48, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Address:";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(9, 41);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(33, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "Data:";
      // 
      // addressTextBox
      // 
      this.addressTextBox.Location = new System.Drawing.Point(63, 12);
      this.addressTextBox.MaxLength = 8;
      this.addressTextBox.Name = "addressTextBox";
      this.addressTextBox.Size = new System.Drawing.Size(75, 20);
      this.addressTextBox.TabIndex = 2;
      this.addressTextBox.Text = "0x";
      this.addressTextBox.Enter += new System.EventHandler(this.textBox_Enter);
      this.addressTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      // 
      // dataTextBox
      // 
      this.dataTextBox.Location = new System.Drawing.Point(63, 38);
      this.dataTextBox.MaxLength = 4;
      this.dataTextBox.Name = "dataTextBox";
      this.dataTextBox.Size = new System.Drawing.Size(75, 20);
      this.dataTextBox.TabIndex = 3;
      this.dataTextBox.Text = "0x";
      this.dataTextBox.Enter += new System.EventHandler(this.textBox_Enter);
      this.dataTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
      // 
      // OKbutton
      // 
      this.OKbutton.Location = new System.Drawing.Point(183, 103);
      this.OKbutton.Name = "OKbutton";
      this.OKbutton.Size = new System.Drawing.Size(75, 23);
      this.OKbutton.TabIndex = 4;
      this.OKbutton.Text = "OK";
      this.OKbutton.UseVisualStyleBackColor = true;
      this.OKbutton.Click += new System.EventHandler(this.OKbutton_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.wordMSBRadioButton);
      this.groupBox1.Controls.Add(this.wordLSBRadioButton);
      this.groupBox1.Controls.Add(this.byteRadioButton);
      this.groupBox1.Location = new System.Drawing.Point(144, 6);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(114, 91);
      this.groupBox1.TabIndex = 5;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Address";
      // 
      // wordMSBRadioButton
      // 
      this.wordMSBRadioButton.AutoSize = true;
      this.wordMSBRadioButton.Location = new System.Drawing.Point(7, 68);
      this.wordMSBRadioButton.Name = "wordMSBRadioButton";
      this.wordMSBRadioButton.Size = new System.Drawing.Size(96, 17);
      this.wordMSBRadioButton.TabIndex = 2;
      this.wordMSBRadioButton.TabStop = true;
      this.wordMSBRadioButton.Text = "Word MSB first";
      this.wordMSBRadioButton.UseVisualStyleBackColor = true;
      // 
      // wordLSBRadioButton
      // 
      this.wordLSBRadioButton.AutoSize = true;
      this.wordLSBRadioButton.Location = new System.Drawing.Point(7, 44);
      this.wordLSBRadioButton.Name = "wordLSBRadioButton";
      this.wordLSBRadioButton.Size = new System.Drawing.Size(93, 17);
      this.wordLSBRadioButton.TabIndex = 1;
      this.wordLSBRadioButton.Text = "Word LSB first";
      this.wordLSBRadioButton.UseVisualStyleBackColor = true;
      // 
      // byteRadioButton
      // 
      this.byteRadioButton.AutoSize = true;
      this.byteRadioButton.Checked = true;
      this.byteRadioButton.Location = new System.Drawing.Point(7, 20);
      this.byteRadioButton.Name = "byteRadioButton";
      this.byteRadioButton.Size = new System.Drawing.Size(46, 17);
      this.byteRadioButton.TabIndex = 0;
      this.byteRadioButton.TabStop = true;
      this.byteRadioButton.Text = "Byte";
      this.byteRadioButton.UseVisualStyleBackColor = true;
      this.byteRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
      // 
      // DataEditForm
      // 
      this.AcceptButton = this.OKbutton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(268, 133);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.OKbutton);
      this.Controls.Add(this.dataTextBox);
      this.Controls.Add(this.addressTextBox);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DataEditForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Edit data";
      this.Shown += new System.EventHandler(this.DataEditForm_Shown);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }


    /// <summary>
    /// Default constructor
    /// </summary>
    public DataEditForm()
    {
      InitializeComponent();
    }


    /// <summary>
    /// Constructs main dialog.
    /// </summary>
    /// <param name="mf">MainForm instance</param>
    public DataEditForm(MainForm mf) : this()
    {
      this.mainform = mf;
    }

    /// <summary>
    /// Constructs main dialog with predefined values.
    /// </summary>
    /// <param name="mf">MainForm instance</param>
    public DataEditForm(MainForm mf, int address, int value) : this(mf)
    {
      this.addressTextBox.Text = "0x"+Common.DecToHex(address, 6);
      this.dataTextBox.Text = "0x" + Common.DecToHex(value, 2);
    }


    /// <summary>
    /// The caret position is saved first because rewriting Text moves it, and it is restored only
    /// if it still fits. Typing "0xab" gives "0xAB" with the caret at 4, while removing the prefix
    /// resets the box to "0x". The prefix check is case-sensitive, so "0X" also resets it.
    /// </summary>
    private void textBox_TextChanged(object sender, EventArgs e)
    {
      TextBox tb = (TextBox) sender;
      int pos = tb.SelectionStart;

      if( tb.Text.Length < 2 || !tb.Text.Substring(0,2).Equals("0x"))
        tb.Text = "0x";
      else
        tb.Text = "0x"+tb.Text.Substring(2).ToUpper();

      if( pos <= tb.Text.Length )
        tb.SelectionStart = pos;
      tb.SelectionLength = 0;
    }




    /// <summary>
    /// Only the Byte option is wired here, so this runs both when Byte is checked and when choosing
    /// a word option unchecks it. Byte allows "0x" plus two digits and cuts longer existing text,
    /// since MaxLength only limits typing; words allow "0x" plus four.
    /// </summary>
    private void radioButton_CheckedChanged(object sender, EventArgs e)
    {
      if (this.byteRadioButton.Checked)
      {
        if (this.dataTextBox.Text.Length > 4)
          this.dataTextBox.Text = this.dataTextBox.Text.Substring(0, 4);
        this.dataTextBox.MaxLength = 4;
      }
      else this.dataTextBox.MaxLength = 6;
    }



    /// <summary>
    /// Any parse or SetDataValue error is shown in an ErrorForm, and the dialog closes either way.
    /// </summary>
    private void OKbutton_Click(object sender, EventArgs e)
    {
      try
      {
        int datatype = DATABYTE;
        if (this.wordLSBRadioButton.Checked)
          datatype = DATAWORDLSB;
        else if (this.wordMSBRadioButton.Checked)
          datatype = DATAWORDMSB;
        mainform.SetDataValue(Common.GetNumber(addressTextBox.Text), Common.GetNumber(dataTextBox.Text), datatype);
      }
      catch (Exception ex)
      {
        new ErrorForm(ex).ShowDialog(this);
      }
      Close();
    }

    /// <summary>
    /// Moves the caret to the end so that typing follows the prefix instead of replacing it.
    /// </summary>
    private void textBox_Enter(object sender, EventArgs e)
    {
      TextBox text = (TextBox)sender;
      text.SelectionStart = text.Text.Length;
      text.SelectionLength = 0;
    }

    /// <summary>
    /// Text longer than "0x" means the box was prefilled by the edit constructor.
    /// </summary>
    private void DataEditForm_Shown(object sender, EventArgs e)
    {
      if (dataTextBox.Text.Length > 2)
      {
        dataTextBox.SelectionStart = dataTextBox.Text.Length;
        dataTextBox.Focus();
      }
    }
  }
}
