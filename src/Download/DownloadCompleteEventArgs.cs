  /*
   * Carries the finished download's DownloadParam to DownloadComplete handlers; the readonly field
   * is set once here.
   */
  using System;
	
namespace CALVADOR.Library.Download
{
	/// <summary>
	/// 描述了下载完成事件后的参数
	/// </summary>
	public class DownloadCompleteEventArgs : EventArgs
	{
	  /// <summary>
	  /// 参数接口对象
	  /// </summary>
	  public readonly DownloadParam DownloadInfo;
  	
	 public DownloadCompleteEventArgs(DownloadParam param)
	 {
	   DownloadInfo = param;
	 }
	}
}
