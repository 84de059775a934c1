/*
 * Sorts ListView rows by one column, comparing the cell text as text, an integer, a money amount
 * or a date. Sort reads the arrow on the clicked header to choose the direction, strips arrows
 * from every header, installs a new Comparer as the item sorter and marks the header with the new
 * arrow.
 */
using System ;
using System.Collections ;
using System.Windows.Forms;
namespace CALVADOR.Library.Utility
{
	public class ListViewSort
	{
		public enum SortType
		{
			Text,
			Value,
			Money,
			DateTime,
		}
		public class Comparer : IComparer
		{
			private int nColumn   ;
			private SortType stDataType ;
			private bool bAscending ;
			public int Column
			{
				set
				{
					nColumn = value;
				}
			}
			public SortType DataType
			{
				set
				{
					stDataType = value ;
				}
			}
			public bool Ascending	{
				get
				{
					return bAscending ;
				}
				set
				{
					bAscending = value ;
				}
			}

			public Comparer()
			{
				Column=0 ;
				DataType = SortType.Text ;
				Ascending = true ;
			}
			public Comparer( int nColumn ,SortType stDataType)
			{
				Column = nColumn ;
				DataType = stDataType ;
				Ascending = true ;
			}
			/// <summary>
			/// Comparer构造函数
			/// </summary>
			/// <param name="nColumn">要排序的列号</param>
			/// <param name="stDataType">列的数据类型</param>
			/// <param name="bAscending">是否升序</param>
			public Comparer( int nColumn ,SortType stDataType,bool bAscending)
			{
				Column = nColumn ;
				DataType = stDataType ;
				Ascending = bAscending ;
			}
			public int Compare( object x , object y)
			{
				int returnValue = 0 ;
				// Both arguments are cast to ListViewItem, and nColumn must be a valid subitem
				// index on every row.
				string str1 = ((ListViewItem)x).SubItems[nColumn].Text ;
				string str2 = ((ListViewItem)y).SubItems[nColumn].Text ;
				switch (stDataType)
				{
					case SortType.Text :
						if(bAscending)
						{
							// The third argument makes the comparison ignore case.
							returnValue = String.Compare(str1,str2,true);
						}
						else
						{
							returnValue = String.Compare(str2,str1,true);
						}
						break ;
					case SortType.Value :
						int iStr1;
						int iStr2;
						// A cell that is not an integer, such as an empty one, makes int.Parse
						// throw.
						iStr1 = int.Parse(str1);
						iStr2 = int.Parse(str2);
						if(bAscending)
						{
							// The sign of the difference gives the order, so 3 and 10 give -7 and
							// 3 sorts first.
							returnValue = iStr1-iStr2 ;
						}
						else
						{
							returnValue =iStr2-iStr1 ;
						}
						break ;
					case SortType.Money:
						// Leading ￥ signs are trimmed before parsing, so "￥12.50" is read as
						// 12.50.
						decimal dStr1 =decimal.Parse(str1.TrimStart('￥'));
						decimal dStr2 =decimal.Parse(str2.TrimStart('￥'));
						if(dStr1<dStr2)
						{
							returnValue = bAscending?-1:1 ;
						}
						else if(dStr1==dStr2)
						{
							returnValue = 0 ;
						}
						else
						{
							returnValue = bAscending?1:-1 ;
						}
						break ;
					case SortType.DateTime:
						DateTime dtStr1 = System.DateTime.Parse(str1);
						DateTime dtStr2 = System.DateTime.Parse(str2);
						if(dtStr1<dtStr2)
						{
							returnValue = bAscending?-1:1 ;
						}
						else if(dtStr1==dtStr2)
						{
							returnValue = 0 ;
						}
						else
						{
							returnValue = bAscending?1:-1 ;
						}
						break ;
					
				}
				return returnValue ;
			}
		}
		/// <summary>
		/// Sort ListView
		/// </summary>
		/// <param name="lvControl">Need Sort ListView Control</param>
		/// <param name="nColumn">Column Index</param>
		/// <param name="DataType">Sort Type</param>
		public static void Sort(ListView lvControl ,int nColumn , SortType DataType )
		{
			// The header has no ↑ on the first click, so it sorts ascending. The second click
			// finds ↑ and sorts descending, and the third finds ↓ and sorts ascending again.
			bool bAscend = lvControl.Columns[nColumn].Text.LastIndexOf('↑') == -1 ? true : false ;
			foreach (ColumnHeader ch in lvControl.Columns)
			{
				ch.Text = ch.Text.TrimEnd('↑','↓');
			}//foreach
			Comparer cp=new Comparer(nColumn,DataType,bAscend);
			// Setting ListViewItemSorter makes the ListView sort its items at once.
			lvControl.ListViewItemSorter =cp ;
			lvControl.Columns[nColumn].Text += bAscend?"↑":"↓" ;
		}
	}
}
