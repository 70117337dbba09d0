/*
 * Holds the sizes, counts and switches read when a histogram is laid out and drawn. Every setter
 * stores the new value and raises PropertyChanged with the property's name. It does not compare
 * with the old value, so assigning the same value again still makes DynamicHistogramControl
 * redraw. Setters accept any number without checks.
 */
using System.ComponentModel;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    /// <summary>
    /// Sizes and options of a histogram drawing; a change redraws the control that shows it.
    /// </summary>
    public class LayoutParams : INotifyPropertyChanged
    {
        /// <summary>
        /// DynamicHistogramControl sets each bar's lower edge CanvasMarginBottom above the chart
        /// bottom, and places the X caption CanvasMarginLeft further right than its layout offset.
        /// </summary>
        private double _CanvasMarginTop = 10;
        private double _CanvasMarginBottom = 50;
        private double _CanvasMarginLeft = 70;
        private double _CanvasMarginRight = 20;
        /// <summary>
        /// These 400 × 300 defaults hold only until the control's first size change overwrites them
        /// with its actual size.
        /// </summary>
        private double _ChartWidth = 400;
        private double _ChartHeight = 300;
        private double _ScaleFactorY = 1;
        private double _ScaleMarkerSize = 5;
        /// <summary>
        /// The control subtracts this height when it places a marker label, so the label's lower
        /// edge lands at the marker's LabelFromBottom.
        /// </summary>
        private double _ScaleMarkerLabelHeight = 15;
        /// <summary>
        /// The control passes these as fixed TextBlock widths for X and Y tick labels, and centers
        /// the text inside them.
        /// </summary>
        private double _ScaleMarkerLabelWidthX = 60;
        private double _ScaleMarkerLabelWidthY = 40;
        /// <summary>
        /// Subtracted when the X caption is placed, so its lower edge lands at the layout's
        /// FromBottom.
        /// </summary>
        private double _AxisCaptionLabelHeight = 15;
        private int _ScaleMarkersCountX = 5;
        private int _ScaleMarkersCountY = 5;
        private bool _IsUseRelativeFrequency;
        /// <summary>
        /// Draw shows a caption only when its flag is true and the layout produced a label for that
        /// axis.
        /// </summary>
        private bool _ShowAxisCaptionX = true;
        private bool _ShowAxisCaptionY = true;
        private string _AxisCaptionX;
        /// <summary>
        /// The X caption starts as null while the Y caption starts with a text.
        /// </summary>
        private string _AxisCaptionY = "Frequency";

        public double CanvasMarginTop
        {
            get { return _CanvasMarginTop; }
            set
            {
                _CanvasMarginTop = value;
                OnPropertyChanged("CanvasMarginTop");
            }
        }

        public double CanvasMarginBottom
        {
            get { return _CanvasMarginBottom; }
            set
            {
                _CanvasMarginBottom = value;
                OnPropertyChanged("CanvasMarginBottom");
            }
        }

        public double CanvasMarginLeft
        {
            get { return _CanvasMarginLeft; }
            set
            {
                _CanvasMarginLeft = value;
                OnPropertyChanged("CanvasMarginLeft");
            }
        }

        public double CanvasMarginRight
        {
            get { return _CanvasMarginRight; }
            set
            {
                _CanvasMarginRight = value;
                OnPropertyChanged("CanvasMarginRight");
            }
        }

        /// <summary>
        /// DynamicHistogramControl skips its redraw by comparing against the literal names
        /// "ChartWidth" and "ChartHeight", so the names raised here must stay exactly these
        /// strings.
        /// </summary>
        public double ChartWidth
        {
            get { return _ChartWidth; }
            set
            {
                _ChartWidth = value;
                OnPropertyChanged("ChartWidth");
            }
        }

        /// <summary>
        /// Set together with ChartWidth on each size change of the control, which then draws once
        /// itself.
        /// </summary>
        public double ChartHeight
        {
            get { return _ChartHeight; }
            set
            {
                _ChartHeight = value;
                OnPropertyChanged("ChartHeight");
            }
        }

        public double ScaleFactorY
        {
            get { return _ScaleFactorY; }
            set
            {
                _ScaleFactorY = value;
                OnPropertyChanged("ScaleFactorY");
            }
        }

        public double ScaleMarkerSize
        {
            get { return _ScaleMarkerSize; }
            set
            {
                _ScaleMarkerSize = value;
                OnPropertyChanged("ScaleMarkerSize");
            }
        }

        public double ScaleMarkerLabelHeight
        {
            get { return _ScaleMarkerLabelHeight; }
            set
            {
                _ScaleMarkerLabelHeight = value;
                OnPropertyChanged("ScaleMarkerLabelHeight");
            }
        }

        public double ScaleMarkerLabelWidthX
        {
            get { return _ScaleMarkerLabelWidthX; }
            set
            {
                _ScaleMarkerLabelWidthX = value;
                OnPropertyChanged("ScaleMarkerLabelWidthX");
            }
        }

        public double ScaleMarkerLabelWidthY
        {
            get { return _ScaleMarkerLabelWidthY; }
            set
            {
                _ScaleMarkerLabelWidthY = value;
                OnPropertyChanged("ScaleMarkerLabelWidthY");
            }
        }

        public double AxisCaptionLabelHeight
        {
            get { return _AxisCaptionLabelHeight; }
            set
            {
                _AxisCaptionLabelHeight = value;
                OnPropertyChanged("AxisCaptionLabelHeight");
            }
        }

        public int ScaleMarkersCountX
        {
            get { return _ScaleMarkersCountX; }
            set
            {
                _ScaleMarkersCountX = value;
                OnPropertyChanged("ScaleMarkersCountX");
            }
        }

        public int ScaleMarkersCountY
        {
            get { return _ScaleMarkersCountY; }
            set
            {
                _ScaleMarkersCountY = value;
                OnPropertyChanged("ScaleMarkersCountY");
            }
        }

        /// <summary>
        /// Assigning it raises PropertyChanged like every other property, so a control showing
        /// these params redraws.
        /// </summary>
        public bool IsUseRelativeFrequency
        {
            get { return _IsUseRelativeFrequency; }
            set
            {
                _IsUseRelativeFrequency = value;
                OnPropertyChanged("IsUseRelativeFrequency");
            }
        }

        public bool ShowAxisCaptionX
        {
            get { return _ShowAxisCaptionX; }
            set
            {
                _ShowAxisCaptionX = value;
                OnPropertyChanged("ShowAxisCaptionX");
            }
        }

        public bool ShowAxisCaptionY
        {
            get { return _ShowAxisCaptionY; }
            set
            {
                _ShowAxisCaptionY = value;
                OnPropertyChanged("ShowAxisCaptionY");
            }
        }

        public string AxisCaptionX
        {
            get { return _AxisCaptionX; }
            set
            {
                _AxisCaptionX = value;
                OnPropertyChanged("AxisCaptionX");
            }
        }

        public string AxisCaptionY
        {
            get { return _AxisCaptionY; }
            set
            {
                _AxisCaptionY = value;
                OnPropertyChanged("AxisCaptionY");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter funnels through here with its own property name.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            // Reading the event into a local first means the null check and the call use the same
            // delegate, even if the last subscriber leaves in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
