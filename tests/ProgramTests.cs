/*
 * Starts a copy of the built program under mono in a throwaway folder and checks its log, settings
 * file and window lifetime. Other tests call ProgramEntry's private CloseOtherInstances,
 * ConfigInfo.InitalParm and DelegateBinder directly. Each test gets its own folder, which is
 * deleted in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using App.Launch;
using GlobalParams;
using Xunit;

public class ProgramTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance per test, so the GUID gives each test a separate folder.
    /// </summary>
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ocr-" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    // Starts a copy of the built program in its own folder, with that folder as its home.
    Process StartProgram(bool display)
    {
        string exe = Path.Combine(dir, "OCR3_4.exe");
        File.Copy(typeof(ProgramEntry).Assembly.Location, exe);
        var info = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false };
        // HOME points to the test folder and XDG_CONFIG_HOME is removed, so the program's AppData
        // resolves to dir/.config, the path the first test checks.
        info.EnvironmentVariables["HOME"] = dir;
        info.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
        // The failing-start test runs without DISPLAY and expects a TypeInitializationException in
        // the log.
        if (!display)
            info.EnvironmentVariables.Remove("DISPLAY");
        return Process.Start(info);
    }

    string ReadLog()
    {
        string log = Path.Combine(dir, "Log", "OCR3_4.log");
        return File.Exists(log) ? File.ReadAllText(log) : "";
    }

    [Fact]
    public void StartWritesLogAndSettingsAndKeepsWindowOpen()
    {
        Process program = StartProgram(true);
        try
        {
            // Polls up to 300 times at 100 ms each, about 30 seconds, for the "#154" entry.
            for (int i = 0; i < 300 && !ReadLog().Contains("#154"); i++)
                Thread.Sleep(100);
            Assert.Contains("#154", ReadLog());
            Assert.True(File.Exists(Path.Combine(dir, ".config", "OCR3_4", "Config.ini")));
            // A false result means the program is still running two seconds later.
            Assert.False(program.WaitForExit(2000));
            Assert.DoesNotContain("#216", ReadLog());
        }
        finally
        {
            // Killing the program and then waiting ensures it has ended before Dispose deletes the
            // folder holding its exe.
            if (!program.HasExited)
                program.Kill();
            program.WaitForExit();
        }
    }

    [Fact]
    public void FailedStartLogsTheExceptionAndExits()
    {
        Process program = StartProgram(false);
        Assert.True(program.WaitForExit(30000));
        string log = ReadLog();
        Assert.Contains("#216 System.TypeInitializationException", log);
        Assert.Contains(" at ", log);
        Assert.DoesNotContain("#154", log);
    }

    [Fact]
    public void CloseOtherInstancesEndsOnlyTheOtherCopy()
    {
        // A random name means the only processes with this name are the two started here.
        string binary = Path.Combine(dir, "s" + Guid.NewGuid().ToString("N").Substring(0, 8));
        File.Copy("/bin/sleep", binary);
        Process given = Process.Start(binary, "60");
        Process other = Process.Start(binary, "60");
        try
        {
            typeof(ProgramEntry).GetMethod("CloseOtherInstances", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { given });
            Assert.True(other.WaitForExit(10000));
            // The process passed in must survive; only the other copy may end.
            Assert.False(given.HasExited);
        }
        finally
        {
            foreach (Process p in new[] { given, other })
                if (!p.HasExited)
                {
                    p.Kill();
                    p.WaitForExit();
                }
        }
    }

    [Fact]
    public void InitalParmLoadsEntriesOrWritesANewFile()
    {
        GlobalStatic.AppStartFile = Path.Combine(dir, "Prog.exe");
        GlobalStatic.AppData = dir;
        string file = Path.Combine(dir, "Prog", "Config.ini");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // "no entry" has no '=', so only two entries load.
        File.WriteAllText(file, "first=1\nno entry\nsecond=a=b\n");
        ConfigInfo.Parms.Clear();
        ConfigInfo.IsSave = false;
        ConfigInfo.InitalParm();
        Assert.Equal(2, ConfigInfo.Parms.Count);
        Assert.Equal("1", ConfigInfo.Parms["first"]);
        Assert.Equal("a=b", ConfigInfo.Parms["second"]);
        Assert.False(ConfigInfo.IsSave);

        // Removing the folder sends the second call down the create-an-empty-file path.
        Directory.Delete(Path.GetDirectoryName(file), true);
        ConfigInfo.InitalParm();
        Assert.True(File.Exists(file));
        Assert.True(ConfigInfo.IsSave);
    }

    [Fact]
    public void DelegateBinderResolvesTheProgramModule()
    {
        // Running the static constructor sets TargetModule before it is read.
        RuntimeHelpers.RunClassConstructor(typeof(App.Reflection.DelegateBinder).TypeHandle);
        Assert.Same(typeof(ProgramEntry).Module, App.Reflection.DelegateBinder.TargetModule);
    }
}
