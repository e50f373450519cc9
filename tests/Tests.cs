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
        string dll = typeof(Assert).Assembly.Location;
        File.Copy(dll, dll.Replace("xunit.assert", "x.resources"), true);
        var found = resolve("xunit.assert, Version=9.9.9.9");
        Assert.Same(typeof(Assert).Assembly, found);
        Assert.Same(found, resolve("xunit.assert"));
        Assert.Null(resolve("x.resources"));
        Assert.Null(resolve("NoSuchAssembly"));
    }

    [Fact]
    public void DownloadAndError()
    {
        string dir = Path.GetTempPath(), saved = dir + Guid.NewGuid() + "/";
        File.WriteAllText(dir + "a.mp4", "a");
        File.WriteAllText(dir + "b.jpg", "b");
        using (var form = new JwMeetingDownloaderForm())
        {
            form.Show();
            var button = (Button)form.Controls[2];
            form.Controls[0].Text = "file://" + dir + "a.mp4\n\nfile://" + dir + "b.jpg";
            form.Controls[1].Text = saved;
            button.PerformClick();
            Assert.Equal("a", File.ReadAllText(saved + "a.mp4"));
            Assert.Equal("b", File.ReadAllText(saved + "b.jpg"));
            Assert.Contains("2", form.Controls[3].Text);

            form.Controls[0].Text = "not an address";
            Assert.Throws<UriFormatException>(() => button.PerformClick());
        }
    }
}
