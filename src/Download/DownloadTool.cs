/*
 * Fetches one URL over HTTP and saves its body to a local file, reporting the outcome through two
 * events. The constructor stores a DownloadParam, and Process reads the URL, encoding name and
 * save path from it. Process decodes the whole response as text, writes it to the save file as
 * UTF-8, then raises DownloadComplete. Exceptions are caught and turned into DownloadFailed rather
 * than propagating, and neither event fires without a handler.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace CALVADOR.Library.Download
{
    /// <summary>
    /// 下载原子操作类（类中不作分拆下载与线程操作）
    /// </summary>
    public class DownloadTool
    {
        #region  变量

        /// <summary>
        /// 下载参数
        /// </summary>
        private DownloadParam m_downloadParam;

        #endregion

        #region 事件

        /// <summary>
        /// 下载完成事件
        /// </summary>
        public event DownloadCompleteEventHandler DownloadComplete;

        /// <summary>
        /// 下载失败事件
        /// </summary>
        public event DownloadFailedEventHandler DownloadFailed;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="param"></param>
        public DownloadTool(DownloadParam param)
        {
            m_downloadParam = param;
        }

        /// <summary>
        /// 线程操作方法
        /// </summary>
        public void Process()
        {
            // Declared outside the try so the finally block can close the response and return its
            // connection whether the read succeeded or threw.
            HttpWebResponse resp = null;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(m_downloadParam.Url);
                resp = (HttpWebResponse)req.GetResponse();

                Stream stream = resp.GetResponseStream();

                Encoding encode = null;

                // An empty EncodingName falls back to GB2312. An unknown name makes GetEncoding
                // throw, which lands in the general catch below.
                if (m_downloadParam.EncodingName.Length > 0)
                {
                    encode = System.Text.Encoding.GetEncoding(m_downloadParam.EncodingName);
                }
                else
                {
                    encode = System.Text.Encoding.GetEncoding("gb2312");
                }
                
                StreamReader sr = new StreamReader(stream, encode);

                // The entire body is buffered in memory as one string before anything is written.
                string content = sr.ReadToEnd();

                sr.Close();
                stream.Close();

                // An empty body leaves any existing save file untouched, yet DownloadComplete is
                // still raised below.
                if (content.Length > 0)
                {
                    // Passing false overwrites rather than appends, and the file is always UTF-8
                    // whatever the source encoding.
                    using (StreamWriter sw = new StreamWriter(m_downloadParam.SaveFile,false, System.Text.Encoding.UTF8))
                    {
                        sw.Write(content);
                    }

                    Utility.Utils.DebugDump(string.Format("将{0}写入文件{1}.", m_downloadParam.Url, m_downloadParam.SaveFile));
                }
                if (DownloadComplete != null)
                {
                    Utility.Utils.DebugDump(string.Format("下载{0}完成!", m_downloadParam.ToString()));
                    DownloadComplete(this, new DownloadCompleteEventArgs(m_downloadParam));
                }
            }
            catch (WebException e)
            {
                if (DownloadFailed != null)
                {
                    // With no response, as on a timeout or name-resolution failure, NotFound is
                    // reported as the HTTP status alongside the real WebExceptionStatus.
                    if (e.Response == null)
                    {
                        DownloadFailed(this, new DownloadFailedEventArgs(m_downloadParam
                            , e.Status, HttpStatusCode.NotFound));
                    }
                    else
                    {
                        DownloadFailed(this, new DownloadFailedEventArgs(m_downloadParam
                            , e.Status, ((HttpWebResponse)e.Response).StatusCode));
                    }
                }
                
                Utility.Utils.DebugDump(string.Format("下载{0}失败.", m_downloadParam.Url));
                Utility.Utils.DebugDump(string.Format("\r\n{0},{1}\r\n{2}",e.Status,(e.Response!=null?((HttpWebResponse)e.Response).StatusCode.ToString():string.Empty), e.ToString()));
                // 释放错误应答,归还连接
                if (e.Response != null)
                {
                    e.Response.Close();
                }
            }
            catch (Exception e)
            {
                if (DownloadFailed != null)
                {
                    // Non-web failures such as a bad encoding name or a file write error are
                    // reported with the fixed pair ProtocolError and NotFound.
                    DownloadFailed(this, new DownloadFailedEventArgs(m_downloadParam, WebExceptionStatus.ProtocolError, HttpStatusCode.NotFound));
                }
                Utility.Utils.DebugDump(string.Format("Exception:下载{0}失败\r\n{1}", m_downloadParam.ToString(), e.ToString()));
            }
            finally
            {
                // 关闭应答及其流,归还连接
                if (resp != null)
                {
                    resp.Close();
                }
            }
        }
    }
}
