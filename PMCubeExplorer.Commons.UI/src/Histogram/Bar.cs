/*
 * Describes one bar by its width, height and left offset, together with the IBin it stands for,
 * and notifies bound views through PropertyChanged whenever any of these is set.
 */
using System.ComponentModel;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    public class Bar : INotifyPropertyChanged
    {
        private double _Width;
        private double _Height;
        private double _DistanceLeft;
        /// <summary>
        /// Typed as the IBin interface, so the bar accepts any bin implementation; it is null until
        /// assigned.
        /// </summary>
        private IBin _Bin;

        public double Width
        {
            get
            {
                return this._Width;
            }
            // Every setter raises PropertyChanged unconditionally, even for an unchanged value,
            // and none checks its range, so negative sizes are stored as given.
            set
            {
                this._Width = value;
                this.OnPropertyChanged("Width");
            }
        }

        public double Height
        {
            get
            {
                return this._Height;
            }
            set
            {
                this._Height = value;
                this.OnPropertyChanged("Height");
            }
        }

        public double DistanceLeft
        {
            get
            {
                return this._DistanceLeft;
            }
            set
            {
                this._DistanceLeft = value;
                this.OnPropertyChanged("DistanceLeft");
            }
        }

        public IBin Bin
        {
            get
            {
                return this._Bin;
            }
            set
            {
                this._Bin = value;
                this.OnPropertyChanged("Bin");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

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
