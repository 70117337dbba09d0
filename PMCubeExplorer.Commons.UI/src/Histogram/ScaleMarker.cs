/*
 * Plain data for one axis tick: where its line runs and where its label goes.
 * DynamicHistogramControl reads these values once in each Draw through AddMarker and does not
 * subscribe to PropertyChanged. Changing a marker after a draw therefore shows only at the next
 * redraw.
 */
using System.ComponentModel;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    /// <summary>
    /// One tick of an axis: its line (Y values are negative distances from the bottom) and its label.
    /// </summary>
    public class ScaleMarker : INotifyPropertyChanged
    {
        /// <summary>
        /// X values are used as canvas X coordinates as they stand, with no margin added by the
        /// control.
        /// </summary>
        private double _PositionX1;
        private double _PositionX2;
        /// <summary>
        /// The control adds these to the chart height. With height 300, a Y value of −50 lands at
        /// canvas Y 250.
        /// </summary>
        private double _PositionY1;
        private double _PositionY2;
        /// <summary>
        /// The left edge of the label's fixed-width box, in canvas coordinates.
        /// </summary>
        private double _LabelFromLeft;
        /// <summary>
        /// Measured upward. The control subtracts it and the label height from the chart height to
        /// get the label's top.
        /// </summary>
        private double _LabelFromBottom;
        private string _Label;

        public double PositionX1
        {
            get { return _PositionX1; }
            set
            {
                _PositionX1 = value;
                OnPropertyChanged("PositionX1");
            }
        }

        public double PositionX2
        {
            get { return _PositionX2; }
            set
            {
                _PositionX2 = value;
                OnPropertyChanged("PositionX2");
            }
        }

        public double PositionY1
        {
            get { return _PositionY1; }
            set
            {
                _PositionY1 = value;
                OnPropertyChanged("PositionY1");
            }
        }

        public double PositionY2
        {
            get { return _PositionY2; }
            set
            {
                _PositionY2 = value;
                OnPropertyChanged("PositionY2");
            }
        }

        public double LabelFromLeft
        {
            get { return _LabelFromLeft; }
            set
            {
                _LabelFromLeft = value;
                OnPropertyChanged("LabelFromLeft");
            }
        }

        public double LabelFromBottom
        {
            get { return _LabelFromBottom; }
            set
            {
                _LabelFromBottom = value;
                OnPropertyChanged("LabelFromBottom");
            }
        }

        public string Label
        {
            get { return _Label; }
            set
            {
                _Label = value;
                OnPropertyChanged("Label");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the event to a local keeps the null check and the call on the same delegate.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
