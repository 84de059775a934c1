using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CALVADOR.Library.Download;
using Xunit;

namespace CALVADOR.Library.Tests
{
    /// <summary>
    /// Serves /page/... as gb2312 text and anything else as 404, on 127.0.0.1.
    /// </summary>
    public class DownloadTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string prefix;
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DownloadTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            prefix = string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)probe.LocalEndpoint).Port);
            probe.Stop();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            Directory.CreateDirectory(dir);
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    byte[] body = Encoding.GetEncoding("gb2312").GetBytes("网页" + ctx.Request.Url.AbsolutePath);
                    ctx.Response.StatusCode = ctx.Request.Url.AbsolutePath.StartsWith("/page/") ? 200 : 404;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }
            catch (HttpListenerException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public void ProcessSavesAGb2312PageAsUtf8()
        {
            DownloadParam param = new DownloadParam(prefix + "page/a", Path.Combine(dir, "a.html"), "");
            DownloadTool tool = new DownloadTool(param);
            DownloadCompleteEventArgs done = null;
            tool.DownloadComplete += delegate(object sender, DownloadCompleteEventArgs e) { done = e; };
            tool.Process();

            Assert.Same(param, done.DownloadInfo);
            Assert.Equal("网页/page/a", File.ReadAllText(param.SaveFile, Encoding.UTF8));
        }

        [Fact]
        public void ProcessReportsANotFoundPage()
        {
            DownloadParam param = new DownloadParam(prefix + "missing", Path.Combine(dir, "b.html"), "gb2312");
            DownloadTool tool = new DownloadTool(param);
            DownloadFailedEventArgs failed = null;
            tool.DownloadFailed += delegate(object sender, DownloadFailedEventArgs e) { failed = e; };
            tool.Process();

            Assert.Equal(WebExceptionStatus.ProtocolError, failed.ExceptionStatus);
            Assert.Equal(HttpStatusCode.NotFound, failed.HttpStatus);
            Assert.False(File.Exists(param.SaveFile));
        }

        [Fact]
        public void ManagerHoldsItsQueueWhilePausedThenDrainsIt()
        {
            DownloadManager manager = new DownloadManager(2, 0);
            int completed = 0;
            manager.DownloadComplete += delegate { Interlocked.Increment(ref completed); };
            manager.Start();
            manager.Pause();
            for (int i = 0; i < 4; i++)
            {
                manager.InsertDownloadParam(new DownloadParam(prefix + "page/" + i, Path.Combine(dir, i + ".html"), ""));
            }
            Thread.Sleep(1000);
            Assert.Equal(4, manager.Parmas);
            Assert.Equal(0, completed);

            manager.Continue();
            DateTime until = DateTime.Now.AddSeconds(30);
            while (completed < 4 && DateTime.Now < until)
            {
                Thread.Sleep(100);
            }
            manager.Dispose();
            Assert.Equal(4, completed);
            Assert.Equal(0, manager.Parmas);
            Assert.Equal("网页/page/3", File.ReadAllText(Path.Combine(dir, "3.html"), Encoding.UTF8));
        }
    }
}
