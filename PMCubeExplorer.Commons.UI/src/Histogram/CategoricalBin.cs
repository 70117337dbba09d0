/*
 * Histogram bin for one discrete category: a value belongs to it when it is a non-null T equal to
 * Category, and every such bin has width 1.
 */
namespace PMCubeExplorer.Commons.UI.Controls.Histogram {
    public class CategoricalBin<T> : AbstractBin {
        private T _Category;
        public T Category {
            get { return _Category; }
            set {
                _Category = value;
                OnPropertyChanged("Category");
            }
        }

        public override bool IsValueInBin(object obj) {
            // The comparison is bound at runtime through dynamic, so an == operator defined for
            // the operand types applies.
            return obj is T && obj != null && (dynamic)obj == Category;
        }

        public override double Width {
            get { return 1; }
        }


        public override string Label {
            get { return Category.ToString(); }
        }
    }
}
