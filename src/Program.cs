/*
 * Starts the Windows Forms app: it installs an assembly resolver, adds message-box handlers for
 * unhandled errors on any thread and on the UI thread, and then runs the main form. The resolver
 * loads missing DLLs from the app's base directory and caches each outcome by simple name.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using JwMeetingMedia;

namespace JwMediaDownloader
{
    internal static class Program
    {
        /// <summary>
        /// Keyed by simple name, ignoring case. A null result is stored too, so a name that was not
        /// found once is not searched for again.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Assembly> _assemblyCache
            = new ConcurrentDictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

        [STAThread]
        static void Main()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            AppDomain.CurrentDomain.UnhandledException += (_, e) =>
            {
                try
                {
                    // ExceptionObject may not be an Exception, and then only the prefix text is
                    // shown.
                    MessageBox.Show("처리되지 않은 오류가 발생했습니다:\n" + (e.ExceptionObject as Exception)?.Message,
                                    "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch { }
            };

            Application.ThreadException += (_, e) =>
            {
                try
                {
                    MessageBox.Show("UI 스레드 오류가 발생했습니다:\n" + e.Exception.Message,
                                    "오류", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch { }
            };

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new JwMeetingDownloaderForm());
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string name;
            // Parsing can throw on a malformed display name; returning null declines the request.
            try { name = new AssemblyName(args.Name).Name ?? ""; }
            catch { return null; }

            // .resources 어셈블리는 다른 핸들러에 넘김
            if (name.EndsWith(".resources", StringComparison.OrdinalIgnoreCase))
                return null;

            // 캐시에 있으면 즉시 반환 (Load 재호출 방지)
            return _assemblyCache.GetOrAdd(name, n =>
            {
                try
                {
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, n + ".dll");
                    if (File.Exists(path))
                        return Assembly.LoadFrom(path);
                }
                catch { }
                return null;
            });
        }
    }
}
