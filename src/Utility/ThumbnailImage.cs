using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace CALVADOR.Library.Utility
{
	/// <summary>
	/// 图片裁剪接口
	/// </summary>
	public class ThumbnailImage
	{
	  #region Attribute
	  
	  private string sourceFile;
	  private string saveFile;
	  private int width;
	  private int height;

	  #endregion
	  
	  /// <summary>
	  /// 图片裁剪(PS:最好是等比.)
	  /// </summary>
	  /// <param name="source">图片源文件</param>
	  /// <param name="save">图片保存文件</param>
	  /// <param name="w">图片宽度</param>
	  /// <param name="h">图片高度</param>
	  public ThumbnailImage(string source, string save, int w, int h){
	    sourceFile = source;
	    saveFile = save;
	    width = w;
	    height = h;
	  }
	  
	  /// <summary>
	  /// 生成新图
	  /// </summary>
	  /// <remarks>_20090508</remarks>
	  public bool MakeThumbnailImage()
	  {
	    // A missing source file throws here, before any image is loaded; the method otherwise
	    // always returns true or throws.
	    if(!File.Exists(sourceFile)){
	      throw new Exception("源文件不存在！");
	    }
	    //截取文件扩展名
	    FileInfo fInfo = new FileInfo(sourceFile);
	    // The extension is lowered, so ".PNG" is saved as PNG too.
	    string ext = fInfo.Extension.ToLower(); 
	    //加载源文件
	    Bitmap img = new Bitmap(sourceFile);
	    // GetThumbnailImage requires this delegate; it is never called, so it always returns
	    // false.
	    Image.GetThumbnailImageAbort callb = new Image.GetThumbnailImageAbort(ThumbnailCallBack);
	    //开始裁剪
	    Image imgNew = null;
	    try
	    {
	      imgNew = img.GetThumbnailImage(width, height, callb, IntPtr.Zero);
	      //写入新文件
	      imgNew.Save(saveFile, GetImageType(ext));     
	    }
	    catch(Exception ex)
	    {
	      // Rethrowing with "throw ex" resets the stack trace to this point.
	      throw ex;
	    }	    
	    finally{
	      //释放资源
	      if(imgNew != null) imgNew.Dispose(); 
	      // The source bitmap keeps the file locked until disposed, so saving over the source only
	      // works after this line runs.
	      img.Dispose();
	    }        
	    return true;
    }
    
    /// <summary>
    /// 获取图片格式类型
    /// </summary>
    private ImageFormat GetImageType(string strType)
    {
      // Unknown extensions are saved as JPEG whatever the file name says.
      switch (strType){
        case ".jpg" :
          return ImageFormat.Jpeg;
        case ".jpeg" :
          return ImageFormat.Jpeg;
        case ".gif" :
          return ImageFormat.Gif;
        case ".bmp" :
          return ImageFormat.Bmp;
        case ".tif" :
        case ".tiff" :
          return ImageFormat.Tiff;
        case ".ico" :
          return ImageFormat.Icon;
        case ".png" :
          return ImageFormat.Png;
        case ".emf" :
          return ImageFormat.Emf;
        default :
          return ImageFormat.Jpeg;
      } 
    }
    
    /// <summary>
    /// 缩略图回调
    /// </summary>
    /// <returns>始终返回 false</returns>
    bool ThumbnailCallBack(){
      return false;
    }  
	}  
}
