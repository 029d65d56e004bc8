/*
 * Terminal window. The constructor sends a message to the device over WBus, starts its program and
 * switches the port to the terminal baud rate. After that, a timer puts received bytes into a
 * read-only rich text box in red, while typed keys are sent and shown in black.
 */
using System;
using System.Windows.Forms;

namespace BumbleBee {
	public partial class TTYForm : Form {
		private WBus wbus;

		public delegate char ReceiveCharDelegate();
		private TTYRecieveThread ttt;

		private String rtf = null;

		public TTYForm(String message) {
			InitializeComponent();
			try {
				wbus = new WBus();

				wbus.Connect();
				wbus.SendSlowly(message);
				wbus.SendSlowly("p"); // start program
				System.Threading.Thread.Sleep(100); // Wait for device to change baudrate
				wbus.TTYConnect();
				
				ttt = new TTYRecieveThread(this);

				timer1.Start();

				Clear();
			} catch(Exception e) {
				new ErrorForm(e).ShowDialog(this);
				Close();
			}
		}

		public TTYForm()
			: this("") {
		}

		/// <summary>
		/// Rebuilds the whole RTF text for each character. Backslash and braces are escaped, CR
		/// becomes a paragraph break, and color indexes the table from Clear, where 1 is red and 2
		/// is black; for example '{' in color 1 appends "\cf1 \{".
		/// </summary>
		public void InsertRTF(char i, int color) {
			if(i == '\r') {  // CR
				rtf += @"\par ";
			} else {
				String s = @"\\";
				if(i != '\\') {
					s = "" + i;
					if(i == '{' || i == '}') s = @"\" + i;
				}
				rtf += @"\cf" + color + " " + s;
			}
			richTextBox1.Rtf = rtf + "}";
			richTextBox1.ScrollToCaret();
		}

		public void Clear() {
			rtf = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fnil\fcharset0 Courier New;}{\f1\fnil MS Sans Serif;}}" +
			@"{\colortbl ;\red200\green0\blue0;\red0\green0\blue0;}" +
			@"\viewkind4\uc1\pard\lang1043\f0\fs16";
			richTextBox1.Rtf = rtf + "}";
		}

		private void closeToolStripMenuItem_Click(object sender, EventArgs e) {
			Close();
		}

		private void clearToolStripMenuItem_Click(object sender, EventArgs e) {
			Clear();
		}

		private void TTYForm_KeyPress(object sender, KeyPressEventArgs e) {
			char c = e.KeyChar;
			try {
				wbus.SendChar(c);
				InsertRTF(c, 2);
			} catch { 
			}
		}

		private void richTextBox1_KeyPress(object sender, KeyPressEventArgs e) {
			TTYForm_KeyPress(sender, e);
			e.Handled = true;
		}

		private void timer1_Tick(object sender, EventArgs e) {
			if(ttt.IsAvailable()) {
				InsertRTF(ttt.GetChar(), 1);
			}
		}

		/// <summary>
		/// Invoke runs ReceiveChar on the UI thread, so port reads happen on the same thread as the
		/// key-press writes.
		/// </summary>
		public char ReceiveCharFromOtherThread() { // invoked from TTYRecieveThread
			return (char)Invoke(new ReceiveCharDelegate(ReceiveChar));
		}

		public char ReceiveChar() {
			return wbus.ReceiveCharFast();
		}

		/// <summary>
		/// Each step has its own try, so a failure in one does not skip closing the port.
		/// </summary>
		private void TTYForm_FormClosed(object sender, FormClosedEventArgs e) {
			try {
				timer1.Stop();
			} catch { }
			try {
				ttt.Stop();
			} catch { }
			try {
				wbus.Close();
			} catch { }
		}

	}
}
