/*
 * Binds the shared members of DbOperatorFactory to OLE DB types: one connection, one command on
 * it, and one adapter whose select command is that same command. Each AddParameter overload builds
 * an OleDbParameter and appends it to that one command, so parameters from successive calls build
 * up there. With OleDb text commands, placeholders are positional, so the order of the calls
 * decides which value fills which placeholder.
 */
using System.Data;
using System.Data.OleDb;

namespace CALVADOR.Library.Data
{
  internal class DbOperatorOleDbFactory : DbOperatorFactory
  {
    public DbOperatorOleDbFactory() : base()
    {
      // The connection takes ConnectionString as it stands when this constructor runs.
      dbConn = new OleDbConnection(ConnectionString);
      dbComm = new OleDbCommand();
      dbComm.Connection = dbConn;
      dbAdapter = new OleDbDataAdapter();
      // The adapter reuses dbComm, so the command text and parameters set on the command also
      // drive fills.
      dbAdapter.SelectCommand = dbComm;
    }

    public override void AddParameter(string paraName, object objValue, DbType dbType, int size, string sourceColumn)
    {
      OleDbParameter param = new OleDbParameter();
      param.ParameterName = paraName;
      param.DbType = dbType;
      param.Size = size;
      param.SourceColumn = sourceColumn;
      param.Value = objValue;
      dbComm.Parameters.Add(param);
    }

    public override void AddParameter(string paraName, object objValue, DbType dbtype)
    {
      OleDbParameter param = new OleDbParameter();
      param.ParameterName = paraName;
      param.DbType = dbtype;
      param.Value = objValue;
      dbComm.Parameters.Add(param);
    }

    public override void AddParameter(string paraName, object objValue, DbType dbtype, string sourceColumn)
    {
      OleDbParameter param = new OleDbParameter();
      param.ParameterName = paraName;
      param.DbType = dbtype;
      param.Value = objValue;
      param.SourceColumn = sourceColumn;
      dbComm.Parameters.Add(param);
    }

    public override void AddParameter(string paraName, object objValue, DbType dbtype, string sourceColumn, int size)
    {
      OleDbParameter param = new OleDbParameter();
      param.ParameterName = paraName;
      param.DbType = dbtype;
      param.Size = size;
      param.Value = objValue;
      param.SourceColumn = sourceColumn;
      dbComm.Parameters.Add(param);
    }

    public override void AddParameter(string paraName, object objValue, DbType dbtype, string sourceColumn, int size, ParameterDirection paraDirection)
    {
      OleDbParameter param = new OleDbParameter();
      param.ParameterName = paraName;
      param.DbType = dbtype;
      param.Size = size;
      param.Value = objValue;
      param.SourceColumn = sourceColumn;
      param.Direction = paraDirection;
      dbComm.Parameters.Add(param);
    }

    protected override void Dispose(bool disposing)
    {
      // The base is disposed first; the cast holds because the constructor stores an
      // OleDbDataAdapter.
      base.Dispose(disposing);
      if (dbAdapter != null)
        ((OleDbDataAdapter)dbAdapter).Dispose();
    }
  }
}
