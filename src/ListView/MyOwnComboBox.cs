/*
 * A combo box built from a TextBox and a drop-down button. The drop-down is a separate ListView
 * that joins the parent's Controls only while open. In list mode the text is valid only when it
 * matches an Items entry. Otherwise it is parsed as a number in the UI culture and, if it lies
 * within min..max, written to the base value. button1_Click opens or closes the list. closeCombo
 * copies the pick into the text box, detaches the list's handlers and raises SelectedIndexChanged.
 * It runs on a click in the list, when the list loses focus to anything but the button, or on a
 * form click outside the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;

namespace GeneralSources.ListView
{
    public class MyOwnComboBox : ValueControlBase
    {
       
        /// <summary>
        /// Once the handle is gone, closeCombo does nothing, so a late focus or click event cannot
        /// touch the parent or the form.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            handleIsDestroyed = true;
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// The base class's tooltip is attached to the drop-down button.
        /// </summary>
        protected override void setToolTip(ToolTip tt, string text)
        {
            tt.SetToolTip(this.button1, text);
        }

        protected override TextBox tbox
        {
            get { return textBox1; }
        }

        /// <summary>
        /// Setting this rebuilds all three tooltips and then reruns validation on the current text.
        /// The "N" format uses MyDecimalDigits decimals and no group separator, so min 0 and max
        /// 1000 with two digits read "0.00" and "1000.00" under an English UI culture.
        /// </summary>
        public bool ListMode
        {
            get { return MyListMode; }
            set
            {
                MyListMode = value;
                NumberFormatInfo nf = new CultureInfo(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
                nf.NumberDecimalDigits = MyDecimalDigits;
                nf.NumberGroupSeparator = "";
                MyToolTip.SetToolTip(this, "Minimum: " + min.ToString("N", nf) + Environment.NewLine + "Maximum: " + max.ToString("N", nf));
                MyToolTip.SetToolTip(textBox1, "Minimum: " + min.ToString("N", nf) + Environment.NewLine + "Maximum: " + max.ToString("N", nf));
                MyToolTip.SetToolTip(button1, "Minimum: " + min.ToString("N", nf) + Environment.NewLine + "Maximum: " + max.ToString("N", nf));
                MyToolTip.Active = true;
                textBox1_TextChanged(this, new EventArgs());
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (ListMode)
            {
                // List.Contains compares exactly and case-sensitively, so "abc" does not match an
                // item "ABC".
                if (Items.Contains(textBox1.Text))
                    CorrectValue = true;
                else
                    CorrectValue = false;
            }
            else
            {
                // Skips exactly one text change and clears the flag, so the change after it is
                // validated again.
                if (ignoreTextChange) { ignoreTextChange = false; return; }
                // In DropDownList style, the text of the last pick counts as valid even when it is
                // not a number.
                if (MySelectedItemText != null && DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    if (textBox1.Text == MySelectedItemText)
                    {
                        CorrectValue = true;
                        return;
                    }
                }

                NumberFormatInfo nf = new CultureInfo(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;

                nf.NumberGroupSeparator = "";
                double value;
                // Parsing follows the UI culture's decimal separator, so under a German culture
                // "3,5" gives 3.5.
                if (!double.TryParse(textBox1.Text, System.Globalization.NumberStyles.Number, nf, out value))
                {
                    CorrectValue = false;
                    return;
                }
                
                CorrectValue = true;
                if (value >= min && value <= max)
                {
                    // IgnoreValueChange is set only for the duration of this assignment to value.
                    IgnoreValueChange = true;
                    this.value = value;
                    IgnoreValueChange = false;
                    return;
                }
                // A number outside min..max marks the text invalid and leaves value at its last
                // in-range setting.
                if (value < min)
                    CorrectValue = false;
                else if (value > max)
                    CorrectValue = false;
                return;          
            }
        }

        public  List<string> Items
        {
            get { return MyItems; }
            set { MyItems = value; }
        }

        private bool handleIsDestroyed = false;

        private bool MyListMode = true;
        private List<string> MyItems = new List<string>();
        /// <summary>
        /// True from the moment the list opens until closeCombo runs.
        /// </summary>
        public bool isExtended = false;
        /// <summary>
        /// The item painted in highlight colours; it gets the list's colours back on the next
        /// hover.
        /// </summary>
        private ListViewItem lastHoveredItem = null;
        private ComboBoxStyle MyStyle = ComboBoxStyle.DropDown;
        /// <summary>
        /// Text of the last pick, or null once the list reports no selection.
        /// </summary>
        private string  MySelectedItemText= null;
        /// <summary>
        /// A one-element array whose slot 0 holds the selected index, with -1 for none. It starts
        /// at 0, so SelectedItem returns Items[0] before any pick. SelectIndices hands out this
        /// same array, so callers see later changes.
        /// </summary>
        private int[] MySelectedIndices= new int[1];
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public MyOwnComboBox()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            
            InitializeComponent();
            if (!ListMode)
            {
                NumberFormatInfo nf = new CultureInfo(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag, false).NumberFormat;
                nf.NumberGroupSeparator = "";
                nf.NumberDecimalDigits = MyDecimalDigits;
                MyToolTip.SetToolTip(this, "Minimum: " + min.ToString("N", nf) + Environment.NewLine + "Maximum: " + max.ToString("N", nf));
                MyToolTip.SetToolTip(textBox1, "Minimum: " + min.ToString("N", nf) + Environment.NewLine + "Maximum: " + max.ToString("N", nf));
                MyToolTip.SetToolTip(button1, "Minimum: " + min.ToString("N", nf) + Environment.NewLine + "Maximum: " + max.ToString("N", nf));
                MyToolTip.Active = true;
                
            }
            // Shrinks the control to the text box's height; textBox1_SizeChanged keeps the two
            // equal afterwards.
            this.Height = textBox1.Height;
           
            // The handlers are stored in fields so that closeCombo and Dispose can remove the same
            // delegate instances button1_Click adds.
            lostFocus = new EventHandler(lv_LostFocus);
            selectedIndexChanged = new EventHandler(lv_SelectedIndexChanged);
            mouseclick = new MouseEventHandler(MyOwnComboBox_MouseClick);
            // Created hidden and without a parent; button1_Click adds it to this control's parent
            // on each opening.
            lv = new System.Windows.Forms.ListView();
            lv.Visible = false;
            lv.ItemMouseHover += new ListViewItemMouseHoverEventHandler(lv_ItemMouseHover);
            lv.MouseClick += new MouseEventHandler(lv_MouseClick);
            LocationChanged += new EventHandler(MyOwnComboBox_LocationChanged);

        }

        /// <summary>
        /// Any click in the list closes it; closeCombo then takes the clicked row as the pick.
        /// </summary>
        private void lv_MouseClick(object sender, MouseEventArgs e)
        {
            closeCombo();
        }

        /// <summary>
        /// Moves an open list with the control. It goes below, or above if it would run past the
        /// form's height: with Bottom 300, a 140-pixel list and a 400-pixel form, 440 &gt; 400 puts
        /// it at Y - 140.
        /// </summary>
        private void MyOwnComboBox_LocationChanged(object sender, EventArgs e)
        {
            if (lv.Visible && FindForm() != null)
            {
                if (Bottom + lv.Height > FindForm().Height)
                    lv.Location = new Point(Location.X, Location.Y - lv.Height);
                else
                    lv.Location = new Point(Location.X, Bottom);
                lv.BringToFront();
                lv.Invalidate();
                Invalidate();
            }
        }

        /// <summary>
        /// Moves the highlight to the hovered row and clears the selection on every other row.
        /// </summary>
        private void lv_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            if (lastHoveredItem != null)
            {
                lastHoveredItem.BackColor = lv.BackColor;
                lastHoveredItem.ForeColor = lv.ForeColor;
            }
            if (e.Item != null)
                lastHoveredItem = e.Item;
            e.Item.BackColor = SystemColors.Highlight;
            e.Item.ForeColor = SystemColors.HighlightText;
            foreach (ListViewItem comp in lv.Items)
            {
                if (!comp.Equals(e.Item))
                    comp.Selected = false;
            }
        }

        private EventHandler selectedIndexChangedEvent;
        /// <summary>
        /// Raised by closeCombo on every close, whether or not the pick changed.
        /// </summary>
        public event EventHandler SelectedIndexChanged 
        {
            add
            {
                selectedIndexChangedEvent += value;
            }
            remove
            {
                selectedIndexChangedEvent -= value;
            }
        }
       

        public ComboBoxStyle DropDownStyle
        {
            get { return MyStyle; }
            set 
            { 
                MyStyle = value; 
                // DropDownList makes the text box read-only, so the text can only come from the
                // list.
                if(MyStyle == ComboBoxStyle.DropDownList) 
                    textBox1.ReadOnly = true; 
                else 
                    textBox1.ReadOnly = false;
            }
        }

        public override bool MyOwnEnabled
        {
           set 
           {
               // In DropDownList style the text box stays read-only even when enabled; the
               // button's Enabled flag holds the state the getter returns.
               if (MyStyle == ComboBoxStyle.DropDownList)
                   textBox1.ReadOnly = true;
               else
                   textBox1.ReadOnly = !value;
               button1.Enabled = value;
               // Assigns CorrectValue to itself so its setter runs again under the new enabled
               // state.
               CorrectValue = CorrectValue; 
           } 
            
                
           get { return button1.Enabled; }
        }
       
        EventHandler lostFocus ;
        EventHandler selectedIndexChanged;
        MouseEventHandler mouseclick ;

        public object SelectedItem
        {
            get
            {
                // Returns null both for -1 and for an index that Items no longer reaches.
                if (MySelectedIndices[0] < 0 || Items.Count <= MySelectedIndices[0])
                    return null;
                return Items[MySelectedIndices[0]];
            }
            set
            {
                // Null clears only the index; the text box keeps its text.
                if (value == null) { MySelectedIndices[0] = -1; return; }
                if (!MyItems.Contains(value.ToString())) return;
                MySelectedItemText = value.ToString();
                // Writing the text runs textBox1_TextChanged, so the new text is validated at
                // once.
                textBox1.Text = value.ToString();
                 
                // Stores the first matching index, so among duplicate items the earliest wins.
                for (int i = 0; i < MyItems.Count;i++ )
                {
                    if (MyItems[i] == value.ToString())
                    {
                        MySelectedIndices[0] = i;
                        break;
                    }
                }

            }
        }

        public override Color ForeColor
        {
            get
            {
                return this.textBox1.ForeColor;
            }
            set
            {
                this.textBox1.ForeColor = value;
                // The button keeps the system text colour, whatever colour the text box gets.
                button1.ForeColor =   SystemColors.ControlText;
                Invalidate();
            }
        }

        public int[] SelectIndices
        {
            get { return MySelectedIndices; }
        }
        private EventHandler controlWasClickedEvent;
        public event EventHandler ControlWasClicked
        {
            add
            {
                controlWasClickedEvent += value;
            }
            remove
            {
                controlWasClickedEvent -= value;
            }
        }

        System.Windows.Forms.ListView lv;
        /// <summary>
        /// A parent ListViewWithControls is told about the click at the cursor's screen position,
        /// and ControlWasClicked is raised, before the list is toggled. Whether lv sits in the
        /// parent's Controls decides between closing and opening.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (this.Parent is ListViewWithControls)
                ((ListViewWithControls) this.Parent).SimulateClick(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            if (controlWasClickedEvent !=null)
                    controlWasClickedEvent(this, e);

            if (this.Parent.Controls.Contains(lv))
            {
                closeCombo();
            }
            else
            {
                
                    lv.Items.Clear();
                    lv.Columns.Clear();
                    
                    int width = 0;
                    int height = 0;
                    foreach (string item in Items)
                    {
                        ListViewItem i = new ListViewItem(item);
                        lv.Items.Add(i);
                        // The row equal to the current text starts out selected.
                        if(item.Equals(textBox1.Text))
                            i.Selected= true;
                        Size size = TextRenderer.MeasureText(item,lv.Font);
                        if (size.Width > width)
                            width = size.Width;
                        height += size.Height;           
                    }
                    lv.View = System.Windows.Forms.View.Details;
                    lv.Visible = true;
                    lv.FullRowSelect = true;
                    lv.MultiSelect = false;

                    System.Windows.Forms.ColumnHeader header = new ColumnHeader();
                    lv.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
                    lv.BorderStyle = BorderStyle.FixedSingle;
                    // The list is sized from the widest item plus a scroll bar and 3 pixels, and
                    // from the summed item heights plus a scroll bar and 3 pixels. Its width is
                    // never less than this control's width and its height is capped at 140.
                    // Worked: five 13-pixel rows with a 17-pixel bar give 65 + 20 = 85.
                    width += SystemInformation.VerticalScrollBarWidth+3;
                    height += SystemInformation.HorizontalScrollBarHeight+3;
                    lv.ClientSize = new System.Drawing.Size(width > this.Width ? width : this.Width, height > 140 ? 140 : height);
                
                // Placed in the parent's coordinates; it opens upward when it would pass the
                // parent's bottom.
                if (Bottom + lv.Height > this.Parent.Height)
                    lv.Location = new Point(Location.X, Location.Y - lv.Height);
                else
                    lv.Location = new Point(Location.X, Bottom);
                lv.Visible = true;
                Parent.Controls.Add(lv);
                lv.ClientSize = new System.Drawing.Size(width > this.Width ? width : this.Width, height > 140 ? 140 : height);
                    // These handlers are added on each opening and removed by closeCombo, so they
                    // are attached only once at a time.
                    lv.SelectedIndexChanged += selectedIndexChanged;
                    lv.LostFocus += lostFocus;

                    // A click on the form outside the list closes it.
                    FindForm().MouseClick += mouseclick;
                    header.Width = width - SystemInformation.HorizontalScrollBarHeight;
                    header.Text = "a";
                    Focus();
                    BringToFront();
                    lv.Columns.Add(header);

                    // The list takes focus last, so a later loss of focus runs lv_LostFocus.
                    lv.Focus();
                    lv.BringToFront();                
               
                isExtended = true;
            }

            

        }
        private void lv_LostFocus(object sender, EventArgs e)
        {
            // Focus passing to the button leaves the list open, so button1_Click still finds it in
            // the parent and closes it. Without this return, it would find it gone and open it
            // again.
            if (button1.Focused) return;
            closeCombo();
        }

        private void MyOwnComboBox_MouseClick
(object sender, MouseEventArgs e)
        {
            // Clicks inside the list's bounds are ignored here; lv_MouseClick handles those.
            if (e.X > lv.Location.X && e.X < lv.Location.X + lv.Width && e.Y > lv.Location.Y && e.Y < lv.Location.Y + lv.Height)
                return;
            closeCombo();
        }

        public override string Text
        {
            get
            {
            
                    return textBox1.Text;
                
            }
            set
            {
                textBox1.Text = value;
            }
        }

        public void MyBringToFront()
        {
            textBox1.BringToFront();
            lv.BringToFront();

        }
        /// <summary>
        /// Detaches the handlers first and then copies the selected row into the text box, which
        /// runs validation. After that it removes the list from the parent, raises
        /// SelectedIndexChanged and hides the list.
        /// </summary>
        private void closeCombo()
        {
            if (!handleIsDestroyed)
            {
                Form form = FindForm();
                if (form != null)
                    form.MouseClick -= mouseclick;
                lv.LostFocus -= lostFocus;
                lv.SelectedIndexChanged -= selectedIndexChanged;
                if (lv.SelectedItems.Count > 0)
                {
                    MySelectedItemText= lv.SelectedItems[0].Text;
                    textBox1.Text = lv.SelectedItems[0].Text;
                }
                if (this.Parent != null)
                {
                    if (Parent.Controls.Contains(lv))
                        Parent.Controls.Remove(lv);
                }
                if (selectedIndexChangedEvent != null)
                    selectedIndexChangedEvent(this, new EventArgs());
                lv.Visible = false;
                this.isExtended = false;
            }
        }

        /// <summary>
        /// Tracks the selection while the list is open, so SelectedItem and SelectIndices are
        /// current before closing.
        /// </summary>
        private void lv_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lv.SelectedIndices.Count > 0)
            {
                MySelectedItemText = lv.SelectedItems[0].Text;
                MySelectedIndices[0] = lv.SelectedIndices[0];
            }
            else
            {
                MySelectedItemText = null;
                MySelectedIndices[0] = -1;
            }
        }

        private void textBox1_SizeChanged(object sender, EventArgs e)
        {
            this.Height = textBox1.Size.Height;
        }

        /// <summary>
        /// Gives the text box the same click notifications as the drop-down button.
        /// </summary>
        private void textBox1_Click(object sender, EventArgs e)
        {
            if (this.Parent is ListViewWithControls)
                ((ListViewWithControls)this.Parent).SimulateClick(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            if (controlWasClickedEvent != null)
                controlWasClickedEvent(this, e);
        }

        private const int WM_PAINT = 0xF;
        /// <summary>
        /// On each WM_PAINT of this control, an open list is raised above it and repainted, so the
        /// control's drawing never covers it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_PAINT:
                    {
                        if (lv.Visible)
                        {
                            lv.BringToFront();
                            lv.Invalidate();
                        }
                    }
                    break;
            }
            base.WndProc(ref m);
        
        }
        private EventHandler leaveInputFocusEvent;
        public event EventHandler LeaveInputFocus
        {
            add
            {
                leaveInputFocusEvent += value;
            }
            remove
            {
                leaveInputFocusEvent -= value;
            }
        }

        /// <summary>
        /// LeaveInputFocus fires only when the text box itself loses focus.
        /// </summary>
        private void textBox1_Leave(object sender, EventArgs e)
        {
            if (leaveInputFocusEvent != null)
                leaveInputFocusEvent(this, e);
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The drop-down list belongs to no parent while closed, so it is disposed here. One
            // still open is dropped without a pick: its handlers, the form's too, are detached.
            if (disposing)
            {
                Form form = FindForm();
                if (form != null)
                    form.MouseClick -= mouseclick;
                lv.LostFocus -= lostFocus;
                lv.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(102, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.Click += new System.EventHandler(this.textBox1_Click);
            this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
            this.textBox1.SizeChanged += new System.EventHandler(this.textBox1_SizeChanged);
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Right;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Text = "v";
            this.button1.Location = new System.Drawing.Point(102, -1);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(15, 20);
            this.button1.TabIndex = 1;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // MyOwnComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Name = "MyOwnComboBox";
            this.Size = new System.Drawing.Size(117, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
    }

}
