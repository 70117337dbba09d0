/*
 * Defines a WPF user control that carries one bindable target attribute, stored in a dependency
 * property.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.ETL.UI {
	/// <summary>
	/// Interaction logic for MappingTargetControl.xaml
	/// </summary>
	public partial class MappingTargetControl : UserControl {
        #region DependencyProperties
        /// <summary>
        /// Registered as TargetAttribute with a null default, so the control holds no attribute
        /// until something sets it.
        /// </summary>
        public static readonly DependencyProperty TargetAttributeProperty =
            DependencyProperty.Register("TargetAttribute", typeof(IAttribute), typeof(MappingTargetControl), new PropertyMetadata(null));
        #endregion

        #region Properties
        /// <summary>
        /// Only reads and writes the dependency property, because WPF bindings set the registered
        /// property directly and skip this wrapper.
        /// </summary>
        public IAttribute TargetAttribute {
            get {
                return (IAttribute)GetValue(TargetAttributeProperty);
            }
            set {
                SetValue(TargetAttributeProperty, value);
            }
        }
        #endregion

        public MappingTargetControl() {
            InitializeComponent();
        }

        #region UI Event handler
        private void TargetTypeRadioButton_Checked(object sender, RoutedEventArgs e) {
        }
        #endregion
    }
}
