using System.Linq;
using System.Windows.Forms;
using CALVADOR.Library.Utility;
using Xunit;

namespace CALVADOR.Library.Tests
{
    public class ListViewSortTests
    {
        private static string[] Column(ListView lv, int column)
        {
            return lv.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        [Fact]
        public void SortOrdersEachTypeAndASecondClickReverses()
        {
            using (Form form = new Form())
            {
                ListView lv = new ListView();
                lv.View = View.Details;
                lv.Columns.Add("Name");
                lv.Columns.Add("Count");
                lv.Columns.Add("Price");
                lv.Columns.Add("Date");
                lv.Items.Add(new ListViewItem(new[] { "beta", "10", "￥2.50", "2009-05-08" }));
                lv.Items.Add(new ListViewItem(new[] { "Alpha", "9", "￥12.00", "2008-12-31" }));
                lv.Items.Add(new ListViewItem(new[] { "gamma", "100", "￥0.75", "2009-01-15" }));
                form.Controls.Add(lv);
                form.Show();

                ListViewSort.Sort(lv, 0, ListViewSort.SortType.Text);
                Assert.Equal(new[] { "Alpha", "beta", "gamma" }, Column(lv, 0));
                Assert.Equal("Name↑", lv.Columns[0].Text);

                ListViewSort.Sort(lv, 0, ListViewSort.SortType.Text);
                Assert.Equal(new[] { "gamma", "beta", "Alpha" }, Column(lv, 0));
                Assert.Equal("Name↓", lv.Columns[0].Text);

                ListViewSort.Sort(lv, 1, ListViewSort.SortType.Value);
                Assert.Equal(new[] { "9", "10", "100" }, Column(lv, 1));
                Assert.Equal("Name", lv.Columns[0].Text);

                ListViewSort.Sort(lv, 2, ListViewSort.SortType.Money);
                Assert.Equal(new[] { "￥0.75", "￥2.50", "￥12.00" }, Column(lv, 2));

                ListViewSort.Sort(lv, 3, ListViewSort.SortType.DateTime);
                Assert.Equal(new[] { "2008-12-31", "2009-01-15", "2009-05-08" }, Column(lv, 3));
                ListViewSort.Sort(lv, 3, ListViewSort.SortType.DateTime);
                Assert.Equal(new[] { "2009-05-08", "2009-01-15", "2008-12-31" }, Column(lv, 3));
            }
        }
    }
}
