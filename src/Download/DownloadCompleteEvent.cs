/*
 * Handler signatures for download-failed and download-complete events, each taking the sender and
 * its own arguments.
 */
using System.Security.Cryptography;
using CALVADOR.Library.Utility;

namespace CALVADOR.Library.Download
{
	public delegate void DownloadFailedEventHandler(object sender, DownloadFailedEventArgs e);
	public delegate void DownloadCompleteEventHandler(object sender, DownloadCompleteEventArgs e);
}
