  /*
   * Static file helpers: the running assembly's folder, a random file path that no existing file
   * uses, and whole-file reads and overwriting writes of bytes or text. Each reader and writer
   * opens its own stream and closes it in a finally block or a using block, so handles are
   * released even when a read or write throws.
   */
  using System;
	using System.IO;
	using System.IO.Compression;
  using System.Reflection;
  using System.Text;

namespace CALVADOR.Library.Utility
{
	/// <summary>
	/// 文件读写操作.
	/// </summary>
	public class IOStream
	{
	  private IOStream(){ }
	  
	  public static string AssemblyPath{
	    get{
        return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
	    }
	  }
	  
	  /// <summary>
	  /// 创建随机文件名称
	  /// </summary>
	  /// <param name="strPath">文件创建路径,绝对路径</param>
	  /// <param name="strPrefix">文件名前缀</param>
	  /// <param name="strExt">文件扩展名</param>
	  /// <returns>不存在的随机文件全路径</returns>
	  public static string RandomFile(string strPath, string strPrefix, string strExt)
	  {
	    // The folder is created first, so the returned path is in an existing directory.
	    if(!Directory.Exists(strPath)){
	      Directory.CreateDirectory(strPath);
	    }
	    // The time is captured once, so retries in the loop differ only by the random number mixed
	    // into the hash input.
	    DateTime dt = DateTime.Now;
	    string strRstFile;
			do{
			  strRstFile = SecurityUtility.MD5StandEncrypt(
          string.Format("{0}{1}{2}{3}{4}{5}{6}{7}", 
          strPrefix, dt.Year, dt.Month, dt.Day, dt.Hour,
          dt.Minute, dt.Second, MathCoustem.RandomValue(0, 99999)));
			
				// The hash must be at least 20 characters or Substring throws; a 32-character
				// hash, for example, splits 8-4-4-4-12 like a GUID.
				strRstFile = string.Format("{0}-{1}-{2}-{3}-{4}",
				  strRstFile.Substring(0, 8), strRstFile.Substring(8, 4),
				  strRstFile.Substring(12, 4), strRstFile.Substring(16, 4),
				  strRstFile.Substring(20, strRstFile.Length-20));
				// The loop ends once the path names no existing file; nothing is created here, so
				// the caller creates the file.
				strRstFile = string.Format("{0}\\{1}.{2}", strPath, strRstFile, strExt);
			  
			}while(File.Exists(strRstFile));
			return strRstFile;
	  }
	  
	  /// <summary>
	  /// 读取文件
	  /// </summary>
	  /// <param name="strFile">读取文件路径</param>
	  /// <returns>文件的字节内容</returns>
	  /// <remarks>_20090508</remarks>
	  /// <example>读取图片文件</example>
	  public static byte[] ReadFile(string strFile)
	  {
	    byte[] rstBytes = null;
	    //打开文件
      FileStream ds = new FileStream(strFile, FileMode.Open, FileAccess.Read);
      try 
      {
				//开始读取这个文件的字节
				rstBytes = new byte[(int)ds.Length];
				// The buffer is sized to the whole file length, cast to int, and filled from
				// offset 0.
				ds.Read(rstBytes, 0, rstBytes.Length);
      }
      finally
      {
        // 关闭并释放资源
				ds.Close();
			}
			return rstBytes;
	  }
	  
	  /// <summary>
	  /// 写入文件
	  /// </summary>
	  /// <param name="strFile">文件路径</param>
	  /// <param name="buffer">写入缓存</param>
	  /// <remarks>_20090508</remarks>
	  public static void WriteFile(string strFile, byte[] buffer)
	  {
	    using(FileStream 
	      fs = new FileStream(strFile, FileMode.Create, FileAccess.Write))
	    {        
  			//写入文件
  			try{
	        fs.Write(buffer, 0, buffer.Length);
			  }finally{
          fs.Close();
			  }
	    }
	  }
	  
	  /// <summary>
	  /// 写入文本,使用指定的编码格式.
	  /// </summary>
	  /// <param name="filename">文件名</param>
	  /// <param name="filecontent">文件内容</param>
	  /// <param name="encode">编码格式</param>
	  public static void WriteFile(string filename, string filecontent, Encoding encode)
	  {      
	    // append is false, so an existing file is overwritten with filecontent in the given
	    // encoding.
	    StreamWriter sw = new StreamWriter(filename, false, encode);
      try
      {
        sw.Write(filecontent);
      }
      finally
      {
        sw.Close();
      }
	  }
	  
	  /// <summary>
    /// 向文件写字符串
    /// </summary>
    /// <param name="file">文件路径</param>
    /// <param name="message">字符串内容</param>
    public static void WriteFile(string file, string message)
    {
      using (FileStream fs = new FileStream(file,
       FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
      {
        try
        {
          // Encoding.Default depends on the runtime and system settings, so the same text can give
          // different bytes on different machines.
          byte[] buf = System.Text.Encoding.Default.GetBytes(message);
          fs.Write(buf, 0, buf.Length);
        }
        finally
        {
          fs.Close();
        }
      }
    }
	  
	  /// <summary>
	  /// 读取文件
	  /// </summary>
	  /// <param name="file">文件全路径</param>
	  /// <param name="encod">编码格式</param>
	  /// <returns>文件中的字符串</returns>
	  public static string ReadFile(string file, Encoding encod)
    {
      // A missing file yields an empty string, the same result as an existing empty file.
      if (!File.Exists(file))
        return string.Empty;
      string rst = string.Empty;
      using (StreamReader sr = new StreamReader(file, encod))
      {
        try
        {
          rst = sr.ReadToEnd();
        }
        finally
        {
          sr.Close();
        }
      }
      return rst;
    }
	}
}
