/*
 * Base for case filters judged by their events, adding a Kind setting that calls OnPropertyChanged
 * with "Kind" on every set.
 */
namespace PMCubeExplorer.DataSelection.Filter
{
    public abstract class EventBasedCaseFilter : AbstractFilter
    {
        private FilterKind _Kind;
        public FilterKind Kind
        {
            get { return _Kind; }
            set
            {
                _Kind = value;
                OnPropertyChanged("Kind");
            }
        }

        protected EventBasedCaseFilter()
        {
        }
    }
}
