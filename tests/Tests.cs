/*
 * Runs the program's entry point and closes the first form it opens, checks assembly resolution
 * through reflection against DLLs copied into the base directory, and drives the form with a file
 * URL and then a malformed line.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JwMeetingMedia;
using Xunit;

public class Tests
{
    [Fact]
    public void Start()
    {
        Form seen = null;
        var thread = new Thread(() =>
        {
            // Idle fires once the message loop runs with the form open, and closing that form is
            // what lets the thread end within the 30-second Join.
            Application.Idle += (_, e) => { seen = Application.OpenForms[0]; seen.Close(); };
            typeof(JwMeetingDownloaderForm).Assembly.EntryPoint.Invoke(null, null);
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(30000));
        Assert.IsType<JwMeetingDownloaderForm>(seen);
    }

    [Fact]
    public void Dependencies()
    {
        var method = typeof(JwMeetingDownloaderForm).Assembly.GetType("JwMediaDownloader.Program")
            .GetMethod("CurrentDomain_AssemblyResolve", BindingFlags.NonPublic | BindingFlags.Static);
        Func<string, object> resolve = n => method.Invoke(null, new object[] { null, new ResolveEventArgs(n) });
        string dir = AppDomain.CurrentDomain.BaseDirectory + "/";
        File.Copy(typeof(Assert).Assembly.Location, dir + "x.resources.dll", true);
        // A resources name must give null even though a matching file exists.
        Assert.Null(resolve("x.resources"));
        File.Copy(dir + "x.resources.dll", dir + "x.dll", true);
        // A name with a version part must still resolve from x.dll in the base directory.
        var found = resolve("x, Version=9.9.9.9");
        Assert.NotNull(found);
        File.Delete(dir + "x.dll");
        // With the file deleted, the same Assembly object must come back.
        Assert.Same(found, resolve("x"));
    }

    [Fact]
    public void DownloadAndError()
    {
        string dir = Path.GetTempPath(), saved = dir + Guid.NewGuid() + "/";
        File.WriteAllText(dir + "a.mp4", "a");
        using (var form = new JwMeetingDownloaderForm())
        {
            form.Show();
            var button = (Button)form.Controls[2];
            // The leading and trailing newlines make blank lines that the form must skip.
            form.Controls[0].Text = "\nfile://" + dir + "a.mp4\n";
            form.Controls[1].Text = saved;
            button.PerformClick();
            Assert.Equal("a", File.ReadAllText(saved + "a.mp4"));
            Assert.Contains("1", form.Controls[3].Text);

            form.Controls[0].Text = "not an address";
            Assert.Throws<UriFormatException>(() => button.PerformClick());
        }
    }
}
