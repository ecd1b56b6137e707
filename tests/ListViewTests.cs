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
            ListViewWithControls list = new ListViewWithControls { View = View.Details, Size = new System.Drawing.Size(300, 150) };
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
    }
}
