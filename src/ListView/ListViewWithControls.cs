/*
 * A ListView that lays child controls over cells in Details view. Each control is kept in
 * MyControls with its item key, column and row. On every WM_PAINT it is moved and sized to its
 * cell using GetSubItemBounds, and it is hidden while its row is under the column header. While a
 * vertical scroll is in progress and HideControlsDueScroll is true, the first paint hides all
 * controls and copies their Text and BackColor into the sub-items, later paints skip the layout,
 * and the end of the scroll invalidates so the controls come back. lockUpdate guards MyControls in
 * the adding, removing, lookup and paint paths.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GeneralSources.ListView
{
    public class ListViewWithControls : System.Windows.Forms.ListView
    {
        #region Structs

        /// <summary>
        /// Row is the item index when the control was added and is not updated later; itemId is the
        /// item's Name, which the paint code uses to look the item up.
        /// </summary>
        public struct CellControl
        {
            public System.Windows.Forms.Control control;
            public int Column;
            public int Row;
            public string itemId;

            public CellControl(string itemId, System.Windows.Forms.Control c, int col, int row)
            {
                control = c;
                Column = col;
                this.itemId = itemId;
                Row = row;
            }
        }

        #endregion
        #region Private properties
        private const int WM_PAINT = 0x000F;
        private const int WM_VSCROLL = 0x115;
        private const int SB_ENDSCROLL = 0x8;
        /// <summary>
        /// Its images are 1 pixel wide and 20 pixels high, so as SmallImageList it makes rows at
        /// least 20 pixels tall, giving the controls room.
        /// </summary>
        private System.Windows.Forms.ImageList MyImageList = new System.Windows.Forms.ImageList();
        private List<CellControl> MyControls = new List<CellControl>();
        private int oldSelectedIndex;
        /// <summary>
        /// When true, controls are hidden during a vertical scroll and their text is shown in the
        /// cells instead.
        /// </summary>
        private bool MyHideControlsDueScroll = true;
        private object lockUpdate = new object();
        /// <summary>
        /// True until the first paint of a scroll has hidden the controls and copied their text and
        /// colours; it is set back to true by the next paint outside a scroll.
        /// </summary>
        private bool FirstAllInvisibleDueScroll = true;
        /// <summary>
        /// Set by WM_VSCROLL while a scroll is in progress and cleared by SB_ENDSCROLL.
        /// </summary>
        private bool allInvisibleDueScroll = false;
        #endregion

        #region Constructor
        public ListViewWithControls()
        {
            this.DoubleBuffered = true;
            MyImageList.ImageSize = new System.Drawing.Size(1, 20);
            SmallImageList = MyImageList;
            HideSelection = false;
        }
        #endregion

        #region Public Methods
        public bool HideControlsDueScroll
        {
            get
            {
                return MyHideControlsDueScroll;
            }
            set
            {
                MyHideControlsDueScroll = value;
            }
        }

        /// <summary>
        /// Example: three columns with DisplayIndex 2, 0 and 1 give {1, 2, 0}.
        /// </summary>
        public int[] ColumnOrder
        {
            get
            {
                System.Windows.Forms.ListView.ColumnHeaderCollection c = this.Columns;
                int[] l=new int[c.Count];
                // Indices in display order, so a column dragged to the front comes first.
                for (int i = 0; i < c.Count; i++)
                {
                    l[c[i].DisplayIndex] = c[i].Index;
                }
                return l;
            }
        }

        /// <summary>
        /// Starts at the item's left edge and adds the widths of the columns shown before Subitem.
        /// With widths 80, 60, 100 and Subitem 2, X is left+140 and the width is 100. An unknown
        /// itemId measures from a zero rectangle; a Subitem that is no column gets width 0.
        /// </summary>
        private System.Drawing.Rectangle GetSubItemBounds(string itemId, int Subitem)
        {
            // Shares the lock with the paint code, which already holds it when it calls this;
            // Monitor locks are re-entrant on the same thread.
            lock (lockUpdate)
            {
                int[] colOrder = ColumnOrder;

                System.Drawing.Rectangle subItemRect;

                if (Items.ContainsKey(itemId))
                    subItemRect = Items[itemId].GetBounds(System.Windows.Forms.ItemBoundsPortion.Entire);
                else
                    subItemRect = new System.Drawing.Rectangle(0, 0, 0, 0);

                int subItemX = subItemRect.Left;

                // Calculate the X position of the cell
                int col;
                for (col = 0; col < colOrder.Length; col++)
                {
                    ColumnHeader h = Columns[colOrder[col]];
                    // If no column has index Subitem, the loop runs to the end and the returned
                    // width is 0.
                    if (h.Index == Subitem) break;
                    subItemX += h.Width;
                }

                return new System.Drawing.Rectangle(subItemX, subItemRect.Top, col < colOrder.Length ? Columns[colOrder[col]].Width : 0, subItemRect.Height);
            }
        }
        /// <summary>
        /// row indexes Items, and an out-of-range row throws; the item's Name becomes the key, so
        /// items need distinct names for the control to be found again. The control starts hidden
        /// and is placed and shown by the next WM_PAINT in Details view.
        /// </summary>
        public void AddCellControl(System.Windows.Forms.Control c, int col, int row)
        {
            lock (lockUpdate)
            {
                CellControl cc = new CellControl(this.Items[row].Name, c, col, row);
                cc.control.Visible = false;
                MyControls.Add(cc);
                this.Controls.Add(c);
            }
        }

        public void ClearCellControls()
        {
            lock (lockUpdate)
            {
                foreach (CellControl cc in MyControls)
                    this.Controls.Remove(cc.control);

                MyControls.Clear();
            }
        }

        public void RemoveEmbeddedControl(System.Windows.Forms.Control c)
        {
            lock (lockUpdate)
            {
                // Only the first record holding c is removed.
                if (this.Controls.Contains(c))
                    this.Controls.Remove(c);

                for (int i = 0; i < MyControls.Count; i++)
                    if (MyControls[i].control.Equals(c))
                    {
                        if (this.Items.ContainsKey(MyControls[i].itemId))
                        {
                            // Puts the item style back and blanks the cell, undoing the text and
                            // back colour that the scroll handling may have copied into it.
                            this.Items[MyControls[i].itemId].UseItemStyleForSubItems = true;
                            if (Items[MyControls[i].itemId].SubItems.Count > MyControls[i].Column)
                                Items[MyControls[i].itemId].SubItems[MyControls[i].Column].Text = "";
                        }
                        MyControls.RemoveAt(i);
                        return;
                    }
            }
        }

        public int getRow(System.Windows.Forms.Control cellcontrol)
        {
            lock (lockUpdate)
            {
                foreach (CellControl cc in MyControls)
                    if (cc.control.Equals(cellcontrol)) return cc.Row;
            }
            // -1 when the control was never added or has been removed.
            return -1;
        }

        /// <summary>
        /// Covers every selected row and returns an empty list when none is selected. It does not
        /// take lockUpdate.
        /// </summary>
        public List<CellControl> getCurrentSelectedCellControls()
        {
            List<CellControl> l = new List<CellControl>();

            if (SelectedIndices.Count == 0) return l;

            foreach (CellControl cc in MyControls)
                if (SelectedIndices.Contains(cc.Row)) l.Add(cc);

            return l;
        }


        /// <summary>
        /// Looks only at the first selected index, so with rows 3 and 5 selected it returns the
        /// controls of row 3.
        /// </summary>
        public List<System.Windows.Forms.Control> getCurrentSelectedControl()
        {
            List<System.Windows.Forms.Control> l = new List<System.Windows.Forms.Control>();

            if (SelectedIndices.Count == 0) return l;

            int row = SelectedIndices[0];
            foreach (CellControl cc in MyControls)
                if (cc.Row == row) l.Add(cc.control);

            return l;
        }

        /// <summary>
        /// The first control at that column and row, or null.
        /// </summary>
        public System.Windows.Forms.Control getCellControl(int col, int row)
        {
            foreach (CellControl cc in MyControls)
                if (cc.Column == col && cc.Row == row) return cc.control;

            return null;
        }

        /// <summary>
        /// Declared new, so it runs only when View is set through this type; a base ListView
        /// reference skips the loop. Leaving Details hides every control; entering it shows them,
        /// and the next paint moves them into place.
        /// </summary>
        public new System.Windows.Forms.View View
        {
            get
            {
                return base.View;
            }
            set
            {
                base.View = value;

                foreach (CellControl cc in MyControls)
                    cc.control.Visible = (value == System.Windows.Forms.View.Details);
            }
        }

        /// <summary>
        /// x and y are screen coordinates. Shift alone or Control alone adds the item to the
        /// selection; any other modifier state, including Shift+Control together, replaces the
        /// selection with that one item. A point on no item changes nothing.
        /// </summary>
        public void SimulateClick(int x, int y)
        {
            System.Drawing.Point p = this.PointToClient(new System.Drawing.Point(x, y));
            System.Windows.Forms.ListViewHitTestInfo i = HitTest(p.X, p.Y);
            if (i.Item != null)
            {
                System.Windows.Forms.ListView.SelectedIndexCollection sic;
                if ((System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift) ||
                    (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control))
                    i.Item.Selected = true; 
                else
                {
                    sic = this.SelectedIndices;
                    sic.Clear();
                    sic.Add(i.Item.Index);
                }
            }
        }

        #endregion
        #region onEvents
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            // Records the first selected index, or -1 when the selection is empty.
            if (SelectedIndices.Count > 0)
                oldSelectedIndex = SelectedIndices[0];
            else
                oldSelectedIndex = -1;

        }
        #endregion
        #region Overrides
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_VSCROLL:
                    // Only the low four bits of WParam are compared, against the scroll code 8.
                    // The end of the scroll invalidates, so the next paint lays the controls out
                    // again.
                    if ((m.WParam.ToInt32() & 0xF) == SB_ENDSCROLL)
                    {
                        this.allInvisibleDueScroll = false;
                        this.Invalidate();
                    }
                    else
                        this.allInvisibleDueScroll = true;
                    break;
                case WM_PAINT:
                    // Outside Details no controls are moved; the break still reaches base.WndProc.
                    if (View != System.Windows.Forms.View.Details) break;
                    CellControl editingCC=new CellControl();
                    bool cellIsEditing=false;
                    // Each path out of the lock below calls ResumeLayout to match this call.
                    this.SuspendLayout();
                    lock (lockUpdate)
                    {
                        if (this.MyHideControlsDueScroll)
                        {
                            // Later paints during the same scroll leave the already hidden
                            // controls alone.
                            if (this.allInvisibleDueScroll && !this.FirstAllInvisibleDueScroll)
                            {
                                this.ResumeLayout();
                                break;
                            }
                        }
                        foreach (CellControl cc in MyControls)
                        {
                            // The string indexer returns null when no item has that key, for
                            // example after the item was removed.
                            if (Items[cc.itemId] == null)
                            {
                                cc.control.Visible = false;
                                continue;
                            }

                            if (allInvisibleDueScroll && MyHideControlsDueScroll)
                            {
                                if (FirstAllInvisibleDueScroll)
                                {
                                    cc.control.Visible = false;
                                    if (Items[cc.itemId].SubItems.Count > cc.Column)
                                    {
                                        Items[cc.itemId].SubItems[cc.Column].Text = cc.control.Text;
                                        // Sub-item BackColor is applied only when
                                        // UseItemStyleForSubItems is false. The first control of
                                        // the row resets the other cells to the item colour, so
                                        // only the controls' cells show the controls' colours.
                                        if (Items[cc.itemId].UseItemStyleForSubItems)
                                        {
                                            Items[cc.itemId].UseItemStyleForSubItems = false;
                                            int length = Items[cc.itemId].SubItems.Count;
                                            for (int i = 0; i < length; i++)
                                                Items[cc.itemId].SubItems[i].BackColor = Items[cc.itemId].BackColor;
                                        }

                                        Items[cc.itemId].SubItems[cc.Column].BackColor = cc.control.BackColor;
                                    }
                                }
                            }
                            else
                            {
                                // Setting this back also drops the sub-item back colours set while
                                // scrolling.
                                Items[cc.itemId].UseItemStyleForSubItems = true;
                                // Hide the text since it will be visible "behind" the actual control
                                if (Items[cc.itemId].SubItems.Count > cc.Column)
                                    Items[cc.itemId].SubItems[cc.Column].Text = "";
                                // A MyOwnComboBox whose isExtended is true is remembered so that
                                // its MyBringToFront runs after the loop, after every other
                                // control's BringToFront.
                                if (cc.control is MyOwnComboBox)
                                    if (((MyOwnComboBox)cc.control).isExtended)
                                    {
                                        cellIsEditing = true;
                                        editingCC = cc;
                                    }

                                // Check if the cell is visible
                                System.Drawing.Rectangle cell_bounds = GetSubItemBounds(cc.itemId, cc.Column);
                                // A cell whose top is above Font.Height is treated as lying under
                                // the header. With Font.Height 13, a cell at Top 5 is hidden.
                                if ((HeaderStyle != System.Windows.Forms.ColumnHeaderStyle.None) && (cell_bounds.Top < Font.Height))
                                {
                                    // It isn't visible
                                    cc.control.Visible = false;
                                    continue;
                                }

                                cc.control.SuspendLayout();
                                // A 1-pixel margin on each side: a cell at X 100 with width 80
                                // gets the control at X 101 with width 78. Widths below 2 become
                                // 0.
                                cc.control.Location = new System.Drawing.Point(cell_bounds.X + 1, cell_bounds.Y);
                                cc.control.Width = (cell_bounds.Width >= 2 ? cell_bounds.Width - 2 : 0);
                                cc.control.Height = cell_bounds.Height;

                                cc.control.Visible = true;
                                cc.control.BringToFront();
                                cc.control.ResumeLayout();
                            }
                        }
                        // After the first scrolling paint the flag turns false, so the copy to the
                        // cells happens once per scroll; any paint outside a scroll sets it back
                        // to true.
                        if (MyHideControlsDueScroll)
                        {
                            if (allInvisibleDueScroll)
                                FirstAllInvisibleDueScroll = false;
                            else
                                FirstAllInvisibleDueScroll = true;
                        }
                    }
                    if (cellIsEditing)
                    {
                        ((MyOwnComboBox)editingCC.control).MyBringToFront();
                    }
                    this.ResumeLayout();
                    break;
            }
            // The list itself is painted after the controls have been placed, including when the
            // cases above break early.
            base.WndProc(ref m);
        }
        #endregion
    }
}
