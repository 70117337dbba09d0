using PMCubeExplorer.Commons;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Metadata;
using System.Collections.ObjectModel;

namespace PMCubeExplorer.CubeStructure
{
    /// <summary>
    /// Represents a cube of cells including additional description for the actual filter configuration behind this cube.
    /// </summary>
    public class PreviewCube : AbstractCube<PreviewCell>
    {
        /// <summary>
        /// Creates a new instance of the PreviewCube class.
        /// </summary>
        public PreviewCube()
        {
            // Initialize new collection of dimension levels for event aggregation.
            EventAggregationLevels = new ObservableCollection<DimensionLevel>();

            // Initialize new collection of filters.
            Filters = new ObservableCollection<AbstractFilter>();

            // Initialize new collection of projection pairs.
            ProjectionMap = new ObservableCollection<ProjectionPair>();
        }

        /// <summary>
        /// Initializes a new instance of the PreviewCube class using the dimensions and orientation of passed cube.
        /// </summary>
        /// <param name="cube"></param>
        public PreviewCube(PreviewCube cube)
            : this()
        {
            // Use axes of given cube.
            this.AxisX = cube.AxisX;
            // The axes are shared by reference with the source cube, not copied, so changing an
            // axis object affects both cubes.
            this.AxisY = cube.AxisY;

            // Copy cells of given cube.
            this.Cells = MatrixUtil.Copy<PreviewCell>(cube.Cells);

            // Add event aggregation levels.
            this.EventAggregationLevels = new ObservableCollection<DimensionLevel>(cube.EventAggregationLevels);

            // Add filters.
            this.Filters = new ObservableCollection<AbstractFilter>(cube.Filters);

            // Add projection map.
            this.ProjectionMap = new ObservableCollection<ProjectionPair>(cube.ProjectionMap);
        }

        /// <summary>
        /// Gets the event aggregation levels for the log aggregation of this cube.
        /// </summary>
        private ObservableCollection<DimensionLevel> _EventAggregationLevels;
        /// <summary>
        /// Sets/Gets the event aggregation levels.
        /// </summary>
        public ObservableCollection<DimensionLevel> EventAggregationLevels
        {
            get
            {
                return _EventAggregationLevels;
            }
            set
            {
                _EventAggregationLevels = value;
                // Assigning a new collection raises the change; adding or removing items in the
                // existing collection does not go through this setter.
                OnPropertyChanged("EventAggregationLevels");
            }
        }

        /// <summary>
        /// Gets the filters for selecting the event log of this cube.
        /// </summary>
        private ObservableCollection<AbstractFilter> _Filters;
        /// <summary>
        /// Sets/Gets the filters.
        /// </summary>
        public ObservableCollection<AbstractFilter> Filters
        {
            get
            {
                return _Filters;
            }
            set
            {
                _Filters = value;
                // Only replacing the whole collection notifies here; changes to items inside it
                // are reported by the collection itself.
                OnPropertyChanged("Filters");
            }
        }

        /// <summary>
        /// Gets the projection pairs of this cube.
        /// </summary>
        private ObservableCollection<ProjectionPair> _ProjectionMap;
        /// <summary>
        /// Sets/Gets the projection map.
        /// </summary>
        public ObservableCollection<ProjectionPair> ProjectionMap
        {
            get
            {
                return _ProjectionMap;
            }
            set
            {
                _ProjectionMap = value;
                // The copy constructor replaces this collection after this() has created an empty
                // one, so listeners see a second change.
                OnPropertyChanged("ProjectionMap");
            }
        }
    }
}
