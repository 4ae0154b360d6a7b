using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Diagnostics;
namespace App.Launch
{
    /// <summary>
    /// Entry class: it ends other copies of this program, records paths, loads settings and opens
    /// the main window.
    /// </summary>
    internal static class ProgramEntry
    {
        [MethodImpl(MethodImplOptions.NoInlining), STAThread]
        private static void Main(string[] args)
        {
            // This bootstrap call also runs from the static constructor, so it must tolerate being
            // called more than once.
            App.Bootstrap.AppBootstrap.Initialize();
            try
            {
                // The current process is passed in so that its own Id can be excluded from the
                // kill loop.
                // This runs before the settings load and before the form exists, so another copy
                // is ended before this one touches shared settings.
                CloseOtherInstances(Process.GetCurrentProcess());
                GlobalParams.GlobalStatic.AppStartFile = Application.ExecutablePath;
                GlobalParams.GlobalStatic.AppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // IsSave is cleared before InitalParm so the load begins from a known save flag.
                GlobalParams.ConfigInfo.IsSave = false;
                GlobalParams.ConfigInfo.InitalParm();
                // Visual styles and text rendering must be set before the first form is created,
                // or that form keeps the old defaults.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                App.Bootstrap.Startup.Warmup();
                OCR3_4.Form1 mainForm = new OCR3_4.Form1();
                OCR340Library.LogFile.WriteLog(Messages.Strings.GHZBlJlAb(154));
                // This blocks until the main form closes; an exception that reaches here goes to
                // the log below and the process then exits.
                Application.Run(mainForm);
            }
            catch (Exception ex)
            {
                OCR340Library.LogFile.WriteLog(Messages.Strings.GHZBlJlAb(216), ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CloseOtherInstances(object current)
        {
            // Names are lower-cased so that matching against other processes ignores case.
            string currentName = ((Process)current).ProcessName.ToLower();
            // The cut length of 4 is fixed, so it must equal the length of the suffix looked up
            // here, or the wrong characters are removed.
            if (currentName.EndsWith(Messages.Strings.GHZBlJlAb(246)))
                currentName = currentName.Substring(0, currentName.Length - 4);
            // Likewise, the cut of 7 must equal the length of this second suffix; both suffixes
            // are tested in this order.
            if (currentName.EndsWith(Messages.Strings.GHZBlJlAb(258)))
                currentName = currentName.Substring(0, currentName.Length - 7);

            Process[] processes = Process.GetProcesses();
            for (int index = 0; index < processes.Length; index++)
            {
                Process process = processes[index];
                // Processes are skipped when StartInfo is null.
                if (process.StartInfo != null)
                {
                    string otherName = process.ProcessName.ToLower();
                    if (otherName.EndsWith(Messages.Strings.GHZBlJlAb(246)))
                        otherName = otherName.Substring(0, otherName.Length - 4);
                    if (otherName.EndsWith(Messages.Strings.GHZBlJlAb(258)))
                        otherName = otherName.Substring(0, otherName.Length - 7);
                    // Comparing Ids keeps this process alive when the names match.
                    if (otherName == currentName && process.Id != ((Process)current).Id)
                    {
                        try
                        {
                            // Kill can fail if the process has already exited or access is denied;
                            // the failure is ignored and the loop continues.
                            process.Kill();
                        }
                        catch
                        {
                        }
                    }
                }
                // Every Process from GetProcesses is disposed, including skipped ones, so no
                // handle is left open.
                process.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ProgramEntry()
        {
            // The bootstrap runs on first use of this class, before Main.
            RunBootstrap();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProcessName(object process)
        {
            return ((Process) process).ProcessName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToLowerText(object text)
        {
            return ((string) text).ToLower();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LookupString(int index)
        {
            return Messages.Strings.GHZBlJlAb(index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool EndsWithText(object text, object suffix)
        {
            return ((string) text).EndsWith((string) suffix);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text)
        {
            return ((string) text).Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringOf(object text, int startIndex, int length)
        {
            return ((string) text).Substring(startIndex, length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAllProcesses()
        {
            return Process.GetProcesses();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStartInfo(object process)
        {
            return ((Process) process).StartInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object left, object right)
        {
            return (string) left == (string) right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetProcessId(object process)
        {
            return ((Process) process).Id;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void KillProcess(object process)
        {
            ((Process) process).Kill();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeComponent(object component)
        {
            ((Component) component).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunBootstrap()
        {
            App.Bootstrap.AppBootstrap.Initialize();
        }
    }
}
