/*
 * Renders a panel to a bitmap file. It saves the panel's layout transform and background, clears
 * the transform and paints the chosen background. It lays the panel out at its current size plus a
 * margin, renders it at the chosen DPI, encodes it by file pattern and writes it, then restores
 * the saved properties. Errors are shown in an exception dialog instead of being thrown.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PMCubeExplorer.Commons;

namespace PMCubeExplorer.MainV3.Export
{
    public class ImageExporter
    {
        public static void Export(Panel modelPanel, ImageExporterSettings settings)
        {
            try
            {
                VisualProperties originProperties = SaveVisualProperties(modelPanel);

                // Clearing the layout transform renders the panel at its own scale rather than
                // with any scaling applied on screen.
                modelPanel.LayoutTransform = null;
                modelPanel.Background = new SolidColorBrush(settings.BackgroundColor);

                Size size = new Size(modelPanel.ActualWidth + settings.SizeAddon, modelPanel.ActualHeight + settings.SizeAddon);

                modelPanel.Measure(size);
                modelPanel.Arrange(new Rect(size));

                // The pixel size scales the 96-DPI layout units by Dpi/96, so a 500 by 300 unit
                // size at 192 DPI gives a 1000 by 600 bitmap.
                var rtb = new RenderTargetBitmap(
                    (int)(size.Width * settings.Dpi / 96d),
                    (int)(size.Height * settings.Dpi / 96d), settings.Dpi, settings.Dpi, settings.PixelFormat);

                rtb.Render(modelPanel);

                BitmapEncoder encoder = GetEncoder(settings.ImageType);
                encoder.Frames.Add(BitmapFrame.Create(rtb));

                using (var fs = File.Create(settings.FileName))
                {
                    encoder.Save(fs);
                }
                ResetVisualProperties(modelPanel, originProperties);
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.ShowException(ex);
            }
        }

        private static VisualProperties SaveVisualProperties(Panel modelPanel)
        {
            return new VisualProperties()
            {
                LayoutTransform = modelPanel.LayoutTransform,
                BackgroundBrush = modelPanel.Background
            };
        }

        private static void ResetVisualProperties(Panel modelPanel, VisualProperties props)
        {
            modelPanel.LayoutTransform = props.LayoutTransform;
            modelPanel.Background = props.BackgroundBrush;
        }

        #region helpers
        /// <summary>
        /// The keys are file dialog filter patterns such as "*.png", compared by exact,
        /// case-sensitive string match.
        /// </summary>
        private static BitmapEncoder GetEncoder(string imageType)
        {
            switch (imageType)
            {
                case "*.bmp":
                    return new BmpBitmapEncoder();
                case "*.gif":
                    return new GifBitmapEncoder();
                case "*.jpeg":
                    return new JpegBitmapEncoder();
                case "*.png":
                    return new PngBitmapEncoder();
                case "*.tiff":
                    return new TiffBitmapEncoder();
                default:
                    return null;
            }
        }
        #endregion
    }
}
