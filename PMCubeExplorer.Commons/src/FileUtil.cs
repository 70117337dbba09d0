/*
 * Writes a string to a file, replacing any existing content, and reports success as a bool instead
 * of throwing.
 */
using System;
using System.IO;

namespace PMCubeExplorer.Commons
{
    public static class FileUtil
    {
        public static bool SaveFile(string filePath, string fileContent, bool verbose = false)
        {
            StreamWriter writer = null;
            try
            {
                var fileStream = new FileStream(filePath, FileMode.Create);
                writer = new StreamWriter(fileStream);
                writer.Write(fileContent);
                return true;
            }
            catch (Exception e)
            {
                // Details print only when verbose is set; in every case the failure is reported by
                // returning false.
                if (verbose)
                {
                    Console.WriteLine(e.Message);
                    Console.WriteLine(e.StackTrace);
                }
		return false;
            }
            finally
            {
                // Closing the writer flushes buffered text and closes the underlying stream.
                if (writer != null)
                    writer.Close();
            }
        }
    }
}
