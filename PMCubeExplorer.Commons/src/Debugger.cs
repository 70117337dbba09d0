/*
 * Appends diagnostic text to the file named by the LogFile setting, opening the file once per
 * call, and can delete that file. Failures print to the console instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PMCubeExplorer.Commons.Properties;

namespace PMCubeExplorer.Commons
{
    public static class Debugger
    {
        public static void Log(string message)
        {
            Stream outStream = null;
            try
            {
                // Append mode creates the file if it is absent and adds to its end, so successive
                // calls accumulate.
                outStream = new FileStream(Settings.Default.LogFile, FileMode.Append);
                var sw = new StreamWriter(outStream);
                sw.Write(message);
                sw.Flush();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (outStream != null)
                    outStream.Close();
            }
        }

        public static void LogList<T>(List<T> list, string header = "")
        {
            // The default empty header writes no header line; otherwise a line such as "Nodes (3
            // items)" comes before the items.
            if (header != string.Empty)
            {
                Log(header + " (" + list.Count + " items)\n");
            }
            foreach (var t in list)
            {
                Log(t.ToString() + "\n");
            }
            // A blank line separates consecutive list dumps in the file.
            Log("\n");
        }

        public static void DeleteLogFile()
        {
            try
            {
                var fileInfo = new FileInfo(Settings.Default.LogFile);
                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot delete log file: " + e.Message);
            }
        }
    }
}
