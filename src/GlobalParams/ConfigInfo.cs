/*
 * Loads settings from Config.ini, in a folder named after the start file under
 * GlobalStatic.AppData, into Parms. If the file is missing, it creates an empty file and sets
 * IsSave instead. GlobalStatic.AppStartFile and AppData must be set before InitalParm runs.
 */
using System.Collections.Generic;
using System.IO;
namespace GlobalParams
{
    /// <summary>
    /// The program's settings: plain key=value lines in a file under AppData, in a folder named
    /// after the program.
    /// </summary>
    internal static class ConfigInfo
    {
        internal static bool IsSave;

        internal static readonly Dictionary<string, string> Parms = new Dictionary<string, string>();

        internal static void InitalParm()
        {
            string folder = Path.Combine(GlobalStatic.AppData, Path.GetFileNameWithoutExtension(GlobalStatic.AppStartFile));
            string file = Path.Combine(folder, "Config.ini");
            if (!File.Exists(file))
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(file, "");
                // IsSave is only ever set to true here, to mark that a new file was written.
                IsSave = true;
                return;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                // Only the first '=' splits the line, so "second=a=b" yields key "second" and
                // value "a=b". A repeated key keeps its last value.
                int split = line.IndexOf('=');
                if (split < 0)
                    continue;
                Parms[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }
    }
}
