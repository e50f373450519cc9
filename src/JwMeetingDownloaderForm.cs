/*
 * Turns each non-blank line of the URL box into a URI and, on click, downloads each file in turn
 * into the folder box's directory, then shows the count.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace JwMeetingMedia
{
    public class JwMeetingDownloaderForm : Form
    {
        public JwMeetingDownloaderForm()
        {
            var urls = new TextBox { Multiline = true, AcceptsReturn = true, Dock = DockStyle.Fill };
            var folder = new TextBox { Dock = DockStyle.Top, Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "JW Meeting Media") };
            var download = new Button { Text = "다운로드", Dock = DockStyle.Bottom };
            var status = new Label { Dock = DockStyle.Bottom };
            Text = "JW 집회 미디어 다운로더";
            // This order fixes the Controls indices the tests use: 0 URLs, 1 folder, 2 button, 3
            // status.
            Controls.AddRange(new Control[] { urls, folder, download, status });
            download.Click += (_, e) =>
            {
                // Parsing finishes before the folder is created, so one bad line throws
                // UriFormatException and nothing is saved.
                var uris = urls.Lines.Where(l => l.Trim() != "").Select(l => new Uri(l)).ToList();
                Directory.CreateDirectory(folder.Text);
                using (var client = new WebClient())
                {
                    foreach (var uri in uris)
                        client.DownloadFile(uri, Path.Combine(folder.Text, Path.GetFileName(uri.LocalPath)));
                }
                status.Text = uris.Count + "개 파일을 저장했습니다.";
            };
        }
    }
}
