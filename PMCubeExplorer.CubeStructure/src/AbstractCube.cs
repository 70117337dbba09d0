using System.ComponentModel;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.CubeStructure
{
    /// <summary>
    /// A grid of cells: Cells[i, j] stands for the i-th value of the X axis level and the j-th
    /// value of the Y axis level.
    /// </summary>
    public abstract class AbstractCube<T> : INotifyPropertyChanged where T : AbstractCell
    {
        private AbstractDimensionLevel _AxisX;

        public AbstractDimensionLevel AxisX
        {
            get { return _AxisX; }
            set { _AxisX = value; OnPropertyChanged("AxisX"); }
        }

        private AbstractDimensionLevel _AxisY;

        public AbstractDimensionLevel AxisY
        {
            get { return _AxisY; }
            set { _AxisY = value; OnPropertyChanged("AxisY"); }
        }

        private T[,] _Cells;

        public T[,] Cells
        {
            get { return _Cells; }
            set { _Cells = value; OnPropertyChanged("Cells"); }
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
