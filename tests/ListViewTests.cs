/*
 * Checks how ListViewWithControls lays controls over cells. A control added for a column and a row
 * is placed over that cell when the list paints. It is hidden outside Details view and found again
 * by row, by cell and by a click on its row. It follows the removal and reordering of columns, and
 * RemoveEmbeddedControl or ClearCellControls takes it out again.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GeneralSources.ListView;
using Xunit;

namespace GeneralSources.Tests
{
    public class ListViewTests
    {
        /// <summary>
        /// A shown list in Details view with named items "a" and "b" and three columns.
        /// </summary>
        static ListViewWithControls NewList()
        {
            // The column widths 80, 60 and 100 are the numbers the bounds checks below are built
            // from.
            ListViewWithControls list = new ListViewWithControls { View = View.Details, Size = new Size(300, 150) };
            list.Columns.Add("one", 80);
            list.Columns.Add("two", 60);
            list.Columns.Add("three", 100);
            list.Items.Add(new ListViewItem(new[] { "a1", "a2", "a3" }) { Name = "a" });
            list.Items.Add(new ListViewItem(new[] { "b1", "b2", "b3" }) { Name = "b" });
            return list;
        }

        /// <summary>Mono paints the list itself only when it is invalidated.</summary>
        static void Paint(ListViewWithControls list)
        {
            // The paint that places the cell controls runs only while messages are handled, so the
            // invalidation must be followed by DoEvents.
            list.Invalidate();
            Application.DoEvents();
        }

        [Fact]
        public void CellControlsAreHiddenOutsideDetailsView()
        {
            ListViewWithControls list = NewList();
            using (Form form = Gui.Show(list))
            {
                TextBox box = new TextBox();
                // Column 2, row 1: the third cell of item "b".
                list.AddCellControl(box, 2, 1);
                Paint(list);
                Assert.True(box.Visible);

                list.View = View.List;
                Paint(list);
                Assert.False(box.Visible);

                list.View = View.Details;
                Paint(list);
                Assert.True(box.Visible);
            }
        }

        [Fact]
        public void CellControlIsPlacedOnItsCellAndFoundAgain()
        {
            ListViewWithControls list = NewList();
            using (Form form = Gui.Show(list))
            {
                TextBox box = new TextBox();
                Button other = new Button();
                list.AddCellControl(box, 2, 1);
                list.AddCellControl(other, 1, 0);
                Paint(list);

                Rectangle row = list.Items["b"].GetBounds(ItemBoundsPortion.Entire);
                // Column 2 starts 80 + 60 pixels from the row's left; the control sits one pixel
                // in and is 100 - 2 = 98 pixels wide.
                Assert.Equal(new Rectangle(row.Left + 80 + 60 + 1, row.Top, 98, row.Height), box.Bounds);
                Assert.True(box.Visible);
                Assert.Equal(1, list.getRow(box));
                Assert.Same(box, list.getCellControl(2, 1));
                // A control that is not in the list gives row -1.
                Assert.Equal(-1, list.getRow(new TextBox()));

                Point centre = list.PointToScreen(new Point(row.Left + 10, row.Top + row.Height / 2));
                // The click lands in the first column of row "b". The selected row's controls are
                // reported, even though the click did not hit the box.
                list.SimulateClick(centre.X, centre.Y);
                Assert.Equal(new Control[] { box }, list.getCurrentSelectedControl());
                Assert.Equal(box, list.getCurrentSelectedCellControls().Single().control);

                // A control whose column is gone gets no width, and the paint still places the rest.
                list.Columns.RemoveAt(2);
                Paint(list);
                Assert.Equal(0, box.Width);
                // "other" still fills column 1 of row "a": 80 + 1 from the left and 60 - 2 = 58
                // wide.
                Assert.Equal(new Rectangle(row.Left + 80 + 1, list.Items["a"].Bounds.Top, 58, row.Height), other.Bounds);
                // Cells follow the display order: column "two" dragged to the front.
                list.Columns[1].DisplayIndex = 0;
                Paint(list);
                // Column "two" is now first in display order, so its cells start one pixel in from
                // the row's left edge.
                Assert.Equal(row.Left + 1, other.Left);

                list.RemoveEmbeddedControl(box);
                Assert.False(list.Controls.Contains(box));
                // Removing the control also clears the text of its cell, which was "b3".
                Assert.Equal("", list.Items["b"].SubItems[2].Text);
                Assert.Null(list.getCellControl(2, 1));

                // Removes every remaining cell control, here "other".
                list.ClearCellControls();
                Assert.False(list.Controls.Contains(other));
                Assert.Null(list.getCellControl(1, 0));
            }
        }
    }
}
