using System;
using System.Data;
using System.Configuration;
using CALVADOR.Library.Utility;

namespace CALVADOR.Library.Data
{
  /// <summary>
  /// 数据库操作基类. appSettings 中的 DataBaseType 选择数据库类型, ConnectionString 为连接字符串.
  /// </summary>
  public abstract class DbOperatorFactory : IDisposable
  {
    protected string ConnectionString;
    protected IDbConnection dbConn;
    protected IDbCommand dbComm;
    protected IDbDataAdapter dbAdapter;

    protected DbOperatorFactory()
    {
      ConnectionString = ConfigurationManager.AppSettings["ConnectionString"];
    }

    /// <summary>
    /// 按 appSettings 中的 DataBaseType 创建数据库操作对象.
    /// </summary>
    public static DbOperatorFactory CreateInstance()
    {
      string strType = ConfigurationManager.AppSettings["DataBaseType"];
      if (strType != null && Enum.IsDefined(typeof(DataBaseType), strType)
        && UtilityTool.ConvertStringToDataBaseType(strType) == DataBaseType.OLEDB)
      {
        return new DbOperatorOleDbFactory();
      }
      throw new GeneralException(GeneralException.DataInitializationException,
        string.Format("不支持的数据库类型:{0}", strType));
    }

    public abstract void AddParameter(string paraName, object objValue, DbType dbType, int size, string sourceColumn);
    public abstract void AddParameter(string paraName, object objValue, DbType dbtype);
    public abstract void AddParameter(string paraName, object objValue, DbType dbtype, string sourceColumn);
    public abstract void AddParameter(string paraName, object objValue, DbType dbtype, string sourceColumn, int size);
    public abstract void AddParameter(string paraName, object objValue, DbType dbtype, string sourceColumn, int size, ParameterDirection paraDirection);

    /// <summary>
    /// 清除参数,在执行下一条语句前调用.
    /// </summary>
    public void ClearParameters()
    {
      dbComm.Parameters.Clear();
    }

    /// <summary>
    /// 执行语句,返回受影响的行数.
    /// </summary>
    public int ExecuteNonQuery(string strSql)
    {
      dbComm.CommandText = strSql;
      dbConn.Open();
      try
      {
        return dbComm.ExecuteNonQuery();
      }
      finally
      {
        dbConn.Close();
      }
    }

    /// <summary>
    /// 执行查询,结果填入 DataSet. 适配器共用同一命令,已添加的参数同样生效.
    /// </summary>
    public DataSet ExecuteDataSet(string strSql)
    {
      dbComm.CommandText = strSql;
      DataSet ds = new DataSet();
      dbAdapter.Fill(ds);
      return ds;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (dbComm != null)
          dbComm.Dispose();
        if (dbConn != null)
          dbConn.Dispose();
      }
    }
  }
}
