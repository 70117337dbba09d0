/*
 * Shows an EventLog in a WPF user control. The EventLog dependency property holds the log, so XAML
 * bindings and styles can supply it, and the constructor loads the content defined in XAML.
 */
using PMCubeExplorer.DataSelection;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.MainV3.Controls.Documents
{
    /// <summary>
    /// Interaction logic for EventLogDocument.xaml
    /// </summary>
    public partial class EventLogDocument : UserControl
    {
        /// <summary>
        /// Registered with a null default, so the control has no log until one is set or bound.
        /// </summary>
        public static readonly DependencyProperty EventLogProperty =
                DependencyProperty.Register(
                    "EventLog",
                    typeof(EventLog),
                    typeof(EventLogDocument),
                    new PropertyMetadata(null));

        public EventLog EventLog
        {
            get
            {
                return (EventLog)GetValue(EventLogProperty);
            }
            set
            {
                SetValue(EventLogProperty, value);
            }
        }

        public EventLogDocument()
        {
            InitializeComponent();
        }
    }
}
