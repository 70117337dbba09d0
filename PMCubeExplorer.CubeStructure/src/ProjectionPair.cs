/*
 * Pairs a cube attribute, fixed once constructed, with a selection flag whose changes are
 * announced through PropertyChanged; only IsSelected raises the event.
 */
using System.ComponentModel;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.CubeStructure
{
    /// <summary>
    /// A dimension or simple attribute of the cube, and whether the event logs carry it.
    /// </summary>
    public class ProjectionPair : INotifyPropertyChanged
    {
        public ProjectionPair(IAttribute attribute, bool isSelected)
        {
            Attribute = attribute;
            // Set through the property, but no handler can be attached yet, so construction raises
            // no event.
            IsSelected = isSelected;
        }

        public IAttribute Attribute { get; private set; }

        public bool IsDimension
        {
            // True for Dimension and its subclasses; any other IAttribute gives false.
            get { return Attribute is Dimension; }
        }

        private bool _IsSelected;

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
