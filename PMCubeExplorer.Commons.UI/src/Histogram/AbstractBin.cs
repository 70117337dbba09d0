/*
 * Base for bins that carry absolute and relative frequencies and their densities, each kept in a
 * field and announced through PropertyChanged when set so bound views refresh. Subclasses supply
 * membership, width and label; the frequency values are only stored here, never computed from
 * those members.
 */
using System.ComponentModel;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    public abstract class AbstractBin : IBin, INotifyPropertyChanged
    {
        private int _AbsoluteFrequency;
        private double _RelativeFrequency;

        /// <summary>
        /// The setter raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        public int AbsoluteFrequency
        {
            get
            {
                return this._AbsoluteFrequency;
            }
            set
            {
                this._AbsoluteFrequency = value;
                this.OnPropertyChanged("AbsoluteFrequency");
            }
        }

        public double RelativeFrequency
        {
            get
            {
                return this._RelativeFrequency;
            }
            set
            {
                this._RelativeFrequency = value;
                this.OnPropertyChanged("RelativeFrequency");
            }
        }

        private double _AbsoluteFrequencyDensity;
        private double _RelativeFrequencyDensity;

        public double AbsoluteFrequencyDensity
        {
            get
            {
                return this._AbsoluteFrequencyDensity;
            }
            set
            {
                this._AbsoluteFrequencyDensity = value;
                this.OnPropertyChanged("AbsoluteFrequencyDensity");
            }
        }

        public double RelativeFrequencyDensity
        {
            get
            {
                return this._RelativeFrequencyDensity;
            }
            set
            {
                this._RelativeFrequencyDensity = value;
                this.OnPropertyChanged("RelativeFrequencyDensity");
            }
        }

        /// <summary>
        /// Membership is tested on an untyped object, so the concrete bin decides which values and
        /// types it accepts.
        /// </summary>
        public abstract bool IsValueInBin(object obj);
        public abstract double Width { get; }
        public abstract string Label { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first so that an unsubscribe on another thread between
        /// the null check and the call cannot cause a null invocation.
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
