/*
 * Shows the about window with a build date read from the linker timestamp in the PE header of the
 * calling assembly's file, and opens its hyperlinks through the shell's default handler.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace PMCubeExplorer.MainV3.Dialogs
{
    /// <summary>
    /// Interaction logic for AboutDialog.xaml
    /// </summary>
    public partial class AboutDialog : Window
    {
        public AboutDialog()
        {
            InitializeComponent();
            BuildDateTextBlock.Text = "Build date: " + RetrieveLinkerTimestamp().ToShortDateString();
        }

        private DateTime RetrieveLinkerTimestamp()
        {
            string filePath = System.Reflection.Assembly.GetCallingAssembly().Location;
            // In the PE format, the four bytes at offset 60 hold the file offset of the PE header,
            // and the linker timestamp sits 8 bytes past that header's start.
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;
            // Only the first 2048 bytes are read, so the PE header and its timestamp must lie
            // within them.
            var buffer = new byte[2048];
            Stream stream = null;
            try
            {
                stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                stream.Read(buffer, 0, 2048);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            var offset = BitConverter.ToInt32(buffer, c_PeHeaderOffset);
            var timestamp = BitConverter.ToInt32(buffer, offset + c_LinkerTimestampOffset);
            // The timestamp counts seconds since the Unix epoch in UTC, so it is added to that
            // base and then converted to local time.
            var linkTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            linkTime = linkTime.AddSeconds(timestamp);
            linkTime = linkTime.ToLocalTime();
            return linkTime;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
        }
    }
}
