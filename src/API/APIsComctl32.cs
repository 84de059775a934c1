using System.Runtime.InteropServices;
using APIsStructs = CALVADOR.Library.API.APIsStructs;

namespace CALVADOR.Library.API
{
  /// <summary>
  /// 操作标题(Comctl32.dll 相关APIs)
  /// </summary>
  public class APIsComctl32
  { 
    /// <summary>
    /// Receives the version number of the comctl32.dll file.
    /// DLLVERSIONINFO 结构可以由调用程序中的DllGetVersion 函数填充, 指示
    /// comctl32.dll 的版本号
    /// </summary>
    /// <param name="pdvi">Pointer to a DLLVERSIONINFO2 structure.</param>
    /// <returns>Returns S_OK if successful, or an error value otherwise.</returns>
    [DllImport("Comctl32.dll", CharSet = CharSet.Auto)]
    private static extern int DllGetVersion(ref APIsStructs.DLLVERSIONINFO2 pdvi);
    
    /// <summary>
    /// 获取当前COMMCTRL32.DLL的版本.
    /// </summary>
    /// <returns>comctl32.dll 的主版本</returns>
    public static int GetMajorVersion()
    {
      // cbSize must hold the full size of the structure so the DLL knows which version of it to
      // fill.
      APIsStructs.DLLVERSIONINFO2 iInfo;
      iInfo = new APIsStructs.DLLVERSIONINFO2();
      iInfo.info1.cbSize = Marshal.SizeOf(typeof(APIsStructs.DLLVERSIONINFO2));
      // The return code is ignored; on failure the major version stays 0 from the fresh structure.
      DllGetVersion(ref iInfo);
      return iInfo.info1.dwMajorVersion;
    }
  }
}
