using System;
using System.ComponentModel;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.CubeStructure
{
    /// <summary>
    /// A cell of a cube: the value of the X axis level and of the Y axis level that it stands for.
    /// </summary>
    public abstract class AbstractCell : INotifyPropertyChanged
    {
        protected AbstractCell()
        {
        }

        /// <summary>
        /// A cell for the same axis values as the other cell.
        /// </summary>
        protected AbstractCell(AbstractCell otherCell)
        {
            ValueX = otherCell.ValueX;
            ValueY = otherCell.ValueY;
        }

        private DimensionLevelValue _ValueX;

        public DimensionLevelValue ValueX
        {
            get { return _ValueX; }
            set { _ValueX = value; OnPropertyChanged("ValueX"); OnPropertyChanged("Label"); }
        }

        private DimensionLevelValue _ValueY;

        public DimensionLevelValue ValueY
        {
            get { return _ValueY; }
            set { _ValueY = value; OnPropertyChanged("ValueY"); OnPropertyChanged("Label"); }
        }

        /// <summary>
        /// Values "A" and "B" give "A, B"; empty unless both are set.
        /// </summary>
        public String Label
        {
            get { return ValueX != null && ValueY != null ? ValueX.Value + ", " + ValueY.Value : String.Empty; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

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
