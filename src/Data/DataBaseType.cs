/*
 * Two database kinds valued one and two; zero matches neither.
 */
using System.Data.OleDb;
using System.Windows.Forms;

namespace CALVADOR.Library.Data
{
	public enum DataBaseType 
	{ 
		MSSQL = 1,
		OLEDB = 2
	}
}
