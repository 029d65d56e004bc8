/*
 * Menu item hosting a panel of clickable labels arranged in a grid under bold headers, used to
 * pick one entry. Clicking an item sets Settings.selectedTarget, or null for "Auto", and raises
 * the item's own click. Labels with a non-null Tag are items, where 0 means unselected and 1
 * selected; headers keep a null Tag. Highlight and selection colors follow the active visual style
 * when its name contains AERO or XP.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BumbleBee {
	public class ToolStripColumnHolder : ToolStripControlHost {
		private const int itemh = 16;
		private const int headerh = 20;
		private const int xmargin = 4;
		private const int ymargin = 2;
		private Panel panel;
		private int itemWidth;
		private int columns;
		/// <summary>
		/// Starts negative, so the first header lands at y 6 and its first item row at 24.
		/// </summary>
		private int y = -(itemh - 2);
		private int citem;
		private Color selectedColor;
		private Color highlightColor;

		public ToolStripColumnHolder(int itemWidth, int columns) : base(new Panel()) {
			this.itemWidth = itemWidth;
			this.columns = columns;
			panel = (Panel)Control;
			// For example, itemWidth 80 and 3 columns give a width of 84 * 3 - 22 = 230.
			panel.Width = (itemWidth + xmargin) * columns - 22;
			panel.BackColor = Color.Transparent;
			panel.TabStop = false;
			selectedColor = Color.FromArgb(10, 36, 106);
			highlightColor = Color.FromArgb(184, 191, 211);

			if(VisualStyleInformation.IsSupportedByOS && VisualStyleInformation.IsEnabledByUser) {
				String displayName = VisualStyleInformation.DisplayName.ToUpper();
				Log.write("Using visual style: " + displayName);
				if(displayName.IndexOf("AERO") >= 0) {
					selectedColor = Color.FromArgb(51, 153, 255);
					highlightColor = Color.FromArgb(196, 225, 255);
				} else
				if(displayName.IndexOf("XP") >= 0) {
					selectedColor = Color.FromArgb(255, 192, 111);
					highlightColor = Color.FromArgb(255, 238, 194);
				}
			}
		}

		/// <summary>
		/// Resetting the column counter makes the items after a header begin on a new row.
		/// </summary>
		public void AddHeader(String title) {
			y += headerh;
			citem = 0;
			Label label = new Label();
			label.Text = title;
			label.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
			label.Left = 0;
			label.Top = y;
			label.BackColor = Color.Transparent;
			label.AutoSize = true;
			label.TabIndex = 0;
			panel.Controls.Add(label);
		}

		/// <summary>
		/// Items fill a row from left to right and wrap after a full row of columns. With 3
		/// columns, the fourth item has citem 0 again and moves down 18 pixels. The panel height
		/// grows to include the new row.
		/// </summary>
		public void Add(String s) {
			citem = citem % columns;
			if(citem == 0) y += itemh + ymargin;
			Label label = new Label();
			label.Text = s;
			label.Font = new Font("Tahoma", 8.25f);
			label.Top = y;
			label.Left = citem * (itemWidth + xmargin);
			label.Width = itemWidth;
			label.Height = itemh;
			label.BackColor = Color.Transparent;
			label.BorderStyle = BorderStyle.FixedSingle;
			label.Tag = 0; // 0 = not selected, 1 = selected
			label.MouseEnter += HandleItemMouseEnter;
			label.MouseLeave += HandleItemMouseLeave;
			label.MouseClick += HandleItemMouseClick;
			panel.Controls.Add(label);
			panel.Height = y + itemh + ymargin;
			citem++;
		}

		/// <summary>
		/// Walks the items in order and deselects each one until the match, which is marked and
		/// ends the walk. Items after the match are left untouched. Returns false when nothing
		/// matches.
		/// </summary>
		public bool SelectItem(String txt) {
			bool result = false;
			for(int i = 0; i < panel.Controls.Count; i++) {
				if(panel.Controls[i] is Label) {
					Label label = (Label)panel.Controls[i];
					if(label.Tag != null) { // only items
						bool match = label.Text.Equals(txt);
						label.Tag = match ? 1 : 0;
						label.BackColor = match ? selectedColor : Color.Transparent;
						if(match) {
							result = true;
							break;
						}
					}
				}
			}
			return result;
		}

		public void HandleItemMouseEnter(object sender, EventArgs e) {
			Label label = (Label)sender;
			label.BackColor = highlightColor;
		}

		public void HandleItemMouseLeave(object sender, EventArgs e) {
			Label label = (Label)sender;
			if(label.Tag != null) label.BackColor = (int)label.Tag == 1 ? selectedColor : Color.Transparent;
		}

		/// <summary>
		/// Clearing first is needed because SelectItem stops at the match and would otherwise leave
		/// a later selected item marked.
		/// </summary>
		public void HandleItemMouseClick(object sender, EventArgs e) {
			// unselect previously selected item
			for(int i = 0; i < panel.Controls.Count; i++) {
				if(panel.Controls[i] is Label) {
					Label label = (Label)panel.Controls[i];
					if(label.Tag != null && (int)label.Tag == 1) { // previously selected
						label.BackColor = Color.Transparent;
						label.Tag = 0;
					}
				}
			}
			Label l = (Label)sender;
			SelectItem(l.Text);
			if(l.Text.Equals("Auto")) {
				Settings.selectedTarget = null;
			} else {
				Settings.selectedTarget = l.Text;
			}
			this.PerformClick();
		}
	}
}
