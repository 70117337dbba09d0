/*
 * Holds a caption and a position given as distances from the left and from the bottom, raising
 * PropertyChanged on every set so a bound view can move or relabel it.
 */
using System.ComponentModel;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    public class AxisLabel : INotifyPropertyChanged
    {
        private double _FromLeft;
        private double _FromBottom;
        /// <summary>
        /// Stays null until Caption is set, unlike the controls' captions, which default to an
        /// empty string.
        /// </summary>
        private string  _Caption;

        public double FromLeft
        {
            get
            {
                return this._FromLeft;
            }
            set
            {
                this._FromLeft = value;
                this.OnPropertyChanged("FromLeft");
            }
        }

        public double FromBottom
        {
            get
            {
                return this._FromBottom;
            }
            set
            {
                this._FromBottom = value;
                this.OnPropertyChanged("FromBottom");
            }
        }

        public string Caption
        {
            get
            {
                return this._Caption;
            }
            set
            {
                this._Caption = value;
                this.OnPropertyChanged("Caption");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler before the null check so that an unsubscribe between the check and
        /// the call does not lead to a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

}
