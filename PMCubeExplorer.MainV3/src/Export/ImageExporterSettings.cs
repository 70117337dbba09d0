/*
 * Holds the options for exporting an image (resolution, file type, file name, background color,
 * pixel format and a size value), and each setter raises PropertyChanged so bound controls update.
 * The constructor fills in defaults. The static Types list and GetFilter turn the supported file
 * patterns into a file dialog filter string.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using System.Text;

namespace PMCubeExplorer.MainV3.Export
{
    public class ImageExporterSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// The list order sets the filter order, with PNG first. The constants are declared below,
        /// but they are compile-time values, so the list holds their strings.
        /// </summary>
        public static readonly List<string> Types = new List<string>()
        {
            TypePng,
            TypeBmp,
            TypeJpeg,
            TypeGif,
            TypeTiff
        };

        public const string TypeBmp = "*.bmp";
        public const string TypePng = "*.png";
        public const string TypeJpeg = "*.jpeg";
        public const string TypeGif = "*.gif";
        public const string TypeTiff = "*.tiff";
        

        double _Dpi;

        /// <summary>
        /// Every setter raises PropertyChanged, even when the new value equals the old one.
        /// </summary>
        public double Dpi
        {
            get { return _Dpi; }
            set { _Dpi = value; OnPropertyChanged("Dpi"); }
        }

        string _ImageType;

        public string ImageType
        {
            get { return _ImageType; }
            set { _ImageType = value; OnPropertyChanged("ImageType"); }
        }

        string _FileName;

        public string FileName
        {
            get { return _FileName; }
            set 
            {
                _FileName = value; OnPropertyChanged("FileName"); 
            }
        }

        Color _BackgroundColor;

        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            set { _BackgroundColor = value; OnPropertyChanged("BackgroundColor"); }
        }

        PixelFormat _PixelFormat;

        public PixelFormat PixelFormat
        {
            get { return _PixelFormat; }
            set { _PixelFormat = value; OnPropertyChanged("PixelFormat"); }
        }

        int _SizeAddon;

        public int SizeAddon
        {
            get { return _SizeAddon; }
            set { _SizeAddon = value; OnPropertyChanged("SizeAddon"); }
        }

        /// <summary>
        /// The defaults are 96 DPI, premultiplied 32-bit BGRA pixels, a white background, PNG and a
        /// SizeAddon of 100. FileName stays null until it is set.
        /// </summary>
        public ImageExporterSettings()
        {
            Dpi = 96;
            PixelFormat = PixelFormats.Pbgra32;
            BackgroundColor = Colors.White;
            ImageType = TypePng;
            SizeAddon = 100;
        }

        /// <summary>
        /// Builds description|pattern pairs, each pattern serving as its own description. For the
        /// five types this gives "*.png|*.png|*.bmp|*.bmp|...|*.tiff|*.tiff", and an empty Types
        /// list would give an empty string.
        /// </summary>
        public static string GetFilter()
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < Types.Count; i++)
            {
                // A separator goes only before the second and later pairs, so the result neither
                // starts nor ends with '|'.
                if (i > 0)
                {
                    builder.Append("|");
                }
                builder.Append(Types[i]).Append("|").Append(Types[i]);

            }
            return builder.ToString();
        }

        #region <<PropertyChanged Stuff>>

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
