  using System;
	using System.Net;
	
namespace CALVADOR.Library.Download
{
	/// <summary>
	/// 描述了下载失败事件后的参数
	/// </summary>
	public class DownloadFailedEventArgs : EventArgs
	{
	  /// <summary>
	  /// 参数接口对象
	  /// </summary>
	  public readonly DownloadParam DownloadInfo;
	
    /// <summary>
    /// 远程服务器返回的错误类型
    /// </summary>
    public readonly WebExceptionStatus ExceptionStatus;
  
    /// <summary>
    /// 远程返回的 HTTP 数据状态
    /// </summary>
    public readonly HttpStatusCode HttpStatus;
	  
	  /// <summary>
	  /// For a failure with no HTTP response, httpStatus holds whatever value the caller supplies;
	  /// check ExceptionStatus first.
	  /// </summary>
	  public DownloadFailedEventArgs(DownloadParam param, WebExceptionStatus exStatus, HttpStatusCode httpStatus)
	  {
	    DownloadInfo = param;
	    ExceptionStatus = exStatus;
	    HttpStatus = httpStatus;
	  }		
	}
}
