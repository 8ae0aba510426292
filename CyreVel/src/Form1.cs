/*
 * Shows a fixed-size dialog that asks the user to pick one entry from listBoxItems and returns it
 * through ReturnValue with DialogResult.OK. The caller fills listBoxItems before the form loads.
 * Form1_Load then copies the entries into an owner-drawn list and sizes the list, the three
 * stacked panels and the window from the item count and the longest item. ListBox_DrawItem paints
 * rows with the selection in sky blue. The mouse handlers paint a light-gray hover highlight
 * straight onto the list and track the hovered index in currentMouseItem. Send stays disabled
 * until an item is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace CyreVel
{
    class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only by the Send click, to the selected item's text; it stays null if the dialog is
        /// closed any other way.
        /// </summary>
        public string ReturnValue;

        /// <summary>
        /// Must be filled before the form is shown, because Form1_Load reads it once; later changes
        /// do not reach the list.
        /// </summary>
        public List<String> listBoxItems = new List<String>();
        private Brush defaultItemColor;
        /// <summary>
        /// Means no item is hovered; it is the same -1 that IndexFromPoint returns for a point
        /// outside every item.
        /// </summary>
        private int None = -1;
        /// <summary>
        /// Index of the item now painted with the hover highlight, or None. MouseMove and
        /// MouseLeave share it so the previous item can be repainted white.
        /// </summary>
        private int currentMouseItem;
        /// <summary>
        /// Width of the list, the panels and the window: the larger of minWidth and the measured
        /// width of the longest item. ListBox_DrawItem reads it too.
        /// </summary>
        private int maxWidth;
        private int minWidth = 300;
        /// <summary>
        /// Row height in pixels; Form1_Load lowers it for longer lists and ListBox_MeasureItem
        /// gives it to every item.
        /// </summary>
        private int listBoxItemHeight = 30;
        Label label1 = new Label();
        ListBox listBox = new ListBox();
        Panel panel1 = new Panel();
        Panel panel2 = new Panel();
        Panel panel3 = new Panel();
        Button btnSend = new Button();

        /// <summary>
        /// Only wires event handlers. All layout waits for Load, because listBoxItems is set after
        /// construction.
        /// </summary>
        public Form1()
        {
            
            this.Load += new EventHandler(this.Form1_Load);
            this.Paint += new PaintEventHandler(this.Form1_Paint);
            this.listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ListBox_DrawItem);
            this.listBox.MeasureItem += new MeasureItemEventHandler(this.ListBox_MeasureItem);
            this.listBox.MouseMove += new MouseEventHandler(this.ListBox_MouseMove);
            this.listBox.MouseLeave += new EventHandler(this.ListBox_MouseLeave);
            this.listBox.SelectedIndexChanged += new EventHandler(this.ListBox_SelectedIndexChanged);
            this.btnSend.Click += new EventHandler(this.BtnSend_Click);
            
        }
        private void BtnSend_Click(object sender, EventArgs e)
        {
            // SelectedItem is set here because the button stays disabled until
            // ListBox_SelectedIndexChanged sees an index of 0 or more.
            this.ReturnValue = this.listBox.SelectedItem.ToString();
            // Setting DialogResult lets a ShowDialog caller tell Send apart from closing the
            // window before reading ReturnValue.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Pen redPen = new System.Drawing.Pen(System.Drawing.Color.LightGray);

            int x_start = 0;
            // Row panel1.Height lies in the one-pixel gap between panel1 and panel2 (panel2.Top is
            // panel1.Height + 1), so the line separates them without covering either.
            int y_start = panel1.Height;
            int x_finish = listBox.Left + listBox.Width;
            int y_finish = y_start;
            e.Graphics.DrawLine(redPen, x_start, y_start, x_finish, y_finish);

            // The second line sits just below panel2, in the spare rows the ClientSize sum leaves
            // above the bottom-docked panel3.
            y_start = panel2.Top + panel2.Height;
            y_finish = y_start;
            e.Graphics.DrawLine(redPen, x_start, y_start, x_finish, y_finish);
        }

        private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the -1 reported when the selection is cleared; once enabled, the button is
            // never disabled again.
            if(listBox.SelectedIndex >= 0)
            {
                btnSend.BackColor = System.Drawing.Color.SkyBlue;
                btnSend.Enabled = true;
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            this.defaultItemColor = Brushes.White;
            this.currentMouseItem = None;
            // At most ten rows are sized into view, and longer lists scroll. For example, 12 items
            // give 10 rows of 20 pixels, 8 items give 8 rows of 25, and 5 items give 5 rows of 30:
            // lists of 200, 200 and 150 pixels.
            int listBoxItemsCount = listBoxItems.Count > 10 ? 10 : listBoxItems.Count;

            if (listBoxItems.Count > 10)
            {
                listBoxItemHeight = 20;
            }
            else if (listBoxItems.Count > 7)
            {
                listBoxItemHeight = 25;
            }

            // The longest internalClassificationValue of all
            int indexOfLongestName = 0;
            int maxNumberOfChars = 0;

            // Filling the ListBox with listBoxItems
            for (int i=0; i<listBoxItems.Count; i++)
            {
                this.listBox.Items.Add(listBoxItems[i]);
                // Tracks the item with the most characters; its index is measured below, so at
                // least one item is needed or Items[0] is out of range.
                if(maxNumberOfChars < listBoxItems[i].Length)
                {
                    maxNumberOfChars = listBoxItems[i].Length;
                    indexOfLongestName = i;
                }
            }

            // Increasing font size
            float fSize = listBox.Font.Size;
            fSize += 2;
            // The larger font is set before measuring so the width below matches what is drawn.
            this.listBox.Font = new System.Drawing.Font(listBox.Font.Name, fSize, listBox.Font.Style, listBox.Font.Unit);

            // Form formatting
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.listBox.BorderStyle = BorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            // Calculating width of the ListBox
            this.maxWidth = this.minWidth;
            // Only the item with the most characters is measured, and the list is never narrower
            // than minWidth, 300 pixels.
            Size sz = TextRenderer.MeasureText(this.listBox.Items[indexOfLongestName].ToString(), listBox.Font);
            if (this.maxWidth < sz.Width) {
                this.maxWidth = sz.Width;
            }

            // Calculating ClientSize of the ListBox
            this.listBox.ClientSize = new System.Drawing.Size(this.maxWidth, this.listBoxItemHeight * listBoxItemsCount);
            
            // ListBox initialization
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBox.HorizontalScrollbar = false;
            this.listBox.BackColor = System.Drawing.Color.White;

            label1.Dock = DockStyle.Fill;
            label1.TextAlign = ContentAlignment.MiddleCenter;
            label1.Text = "Please classify the email before sending";
            float fFontSize = this.Font.Size;
            fFontSize += 3;
            label1.Font = new System.Drawing.Font(this.Name, fFontSize, System.Drawing.FontStyle.Regular, GraphicsUnit.Point);

            panel1.ClientSize = new System.Drawing.Size(maxWidth, 80);
            panel1.Dock = DockStyle.Top;
            panel1.Controls.Add(label1);
            panel1.BackColor = Color.White;

            // Setting up panel2
            panel2.ClientSize = new System.Drawing.Size(maxWidth, this.listBox.Height);
            // panel2 is not docked, so it is placed by hand one pixel below panel1, leaving the
            // row that Form1_Paint draws over.
            panel2.Top = panel1.Height + 1;
            panel2.Controls.Add(listBox);
            panel2.BackColor = Color.White;

            // Setting up button
            panel3.ClientSize = new System.Drawing.Size(maxWidth, 90);
            panel3.Dock = DockStyle.Bottom;
            panel3.BackColor = Color.White;
            // The button takes half of panel3 in each direction and is centered: at the 300-pixel
            // minimum it is 150 by 45, with Left 75 and Top 22.
            btnSend.ClientSize = new System.Drawing.Size(panel3.ClientSize.Width/2, panel3.ClientSize.Height/2);
            btnSend.Top = (panel3.Height - btnSend.Height) / 2;
            btnSend.Left = (maxWidth - btnSend.Width) / 2;
            btnSend.Text = "Send";
            btnSend.Font = new System.Drawing.Font(listBox.Font.Name, fSize, listBox.Font.Style, listBox.Font.Unit);
            btnSend.Enabled = false;
            panel3.Controls.Add(btnSend);


            this.Controls.Add(panel1);
            this.Controls.Add(panel2);
            this.Controls.Add(panel3);
            // Window height is the three panels plus one pixel after each; with a 150-pixel panel2
            // this is 80 + 1 + 150 + 1 + 90 + 1 = 323.
            this.ClientSize = new System.Drawing.Size(maxWidth, panel1.Height + 1 + panel2.Height + 1 + panel3.Height + 1);
            this.CenterToScreen();
            this.Text = "ELVEDOR Classifier";
            this.Icon = CyreVel.Properties.Resources.Icon_SM;
            this.BackColor = Color.White;
        }

        private void ListBox_MouseLeave(object sender, EventArgs e)
        {
            // The selected item is skipped so its sky-blue fill from ListBox_DrawItem is not
            // painted over.
            if (currentMouseItem != None && currentMouseItem != listBox.SelectedIndex)
            {
                TextFormatFlags flags = (TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
                // Paints straight onto the list outside the Paint cycle; any later DrawItem
                // repaint draws the row white again.
                Graphics g = listBox.CreateGraphics();
                Rectangle rect = listBox.GetItemRectangle(currentMouseItem);
                g.FillRectangle(defaultItemColor, rect);
                TextRenderer.DrawText(g, listBox.Items[currentMouseItem].ToString(), listBox.Font, rect, System.Drawing.Color.Black, flags);
                currentMouseItem = None;
            }
        }

        private void ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Converts the cursor's screen position into list coordinates before hit-testing.
            Point point = listBox.PointToClient(Cursor.Position);
            int index = listBox.IndexFromPoint(point);
            // Outside every item nothing changes, so the old highlight stays until MouseLeave or
            // until another item is hovered.
            if (index == -1)
            {
                return;
            }
            Rectangle rect = listBox.GetItemRectangle(index);
            TextFormatFlags flags = (TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            // Repaints only when the hover moves to a new item that is not the selected one, so
            // moves within one item cause no redraw.
            if (currentMouseItem != index && index != listBox.SelectedIndex)
            {
                Graphics g = listBox.CreateGraphics();
                // Restores the previous hover item to white unless it is the selected item.
                if (currentMouseItem != None && currentMouseItem != listBox.SelectedIndex)
                {
                    Rectangle itemRect = listBox.GetItemRectangle(currentMouseItem);
                    g.FillRectangle(defaultItemColor, listBox.GetItemRectangle(currentMouseItem));
                    TextRenderer.DrawText(g, listBox.Items[currentMouseItem].ToString(), listBox.Font, itemRect, System.Drawing.Color.Black, flags);
                }
                g.FillRectangle(Brushes.LightGray, rect);
                TextRenderer.DrawText(g, listBox.Items[index].ToString(), listBox.Font, rect, System.Drawing.Color.Black, flags);

                // Remembered so the next move or MouseLeave knows which item to restore.
                currentMouseItem = index;
            }
        }


        private void ListBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // An index below 0 names no item, so nothing is drawn.
            if (e.Index < 0)
            {
                return;
            }
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                // Clearing the Selected flag and passing SkyBlue as the back color makes
                // DrawBackground fill the selected row sky blue instead of the system highlight;
                // unselected rows keep the list's white back color.
                e = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State ^ 
                    DrawItemState.Selected, e.ForeColor, System.Drawing.Color.SkyBlue);
            }
            e.DrawBackground();
            Size textSize = TextRenderer.MeasureText(this.listBox.Items[e.Index].ToString(), this.listBox.Font);
            int extraWidth = (this.maxWidth - textSize.Width) / 2;
            TextFormatFlags flags = (TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            // Text is black in every state and centered in the row bounds; word breaks are allowed
            // for text wider than the row.
            TextRenderer.DrawText(e.Graphics, this.listBox.Items[e.Index].ToString(),
                this.listBox.Font, e.Bounds, System.Drawing.Color.Black, flags);
            e.DrawFocusRectangle();
        }

        private void ListBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }
            // With DrawMode OwnerDrawVariable this runs for each item and gives every row the
            // height chosen in Form1_Load, which settles that height before switching DrawMode.
            e.ItemHeight = this.listBoxItemHeight;
        }
    }
}
