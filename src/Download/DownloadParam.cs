using System;

namespace CALVADOR.Library.Download
{
    /// <summary>
    /// 下载参数
    /// </summary>
    public class DownloadParam
    {
        /// <summary>
        /// 下载地址
        /// </summary>
        public string Url;

        /// <summary>
        /// 保存文件路径
        /// </summary>
        public string SaveFile;

        /// <summary>
        /// 远程页面的编码名称(空字符串为 gb2312)
        /// </summary>
        public string EncodingName;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="url">下载地址</param>
        /// <param name="saveFile">保存文件路径</param>
        /// <param name="encodingName">远程页面的编码名称</param>
        public DownloadParam(string url, string saveFile, string encodingName)
        {
            Url = url;
            SaveFile = saveFile;
            EncodingName = encodingName;
        }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", Url, SaveFile);
        }
    }
}
