/*
 * A caption plus a choice among Items, with all three exposed as dependency properties so bindings
 * can set them. Value is the chosen item and binds two-way by default, so a binding on it writes
 * the user's choice back without Mode=TwoWay. Item changes are passed on through the argument-less
 * SelectionChanged event.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.Commons.UI.Controls
{
    /// <summary>
    /// A caption and a drop-down of Items; Value is the chosen item.
    /// </summary>
    public partial class ItemSelectionPropertyControl : UserControl
    {
        /// <summary>
        /// Typed as plain IEnumerable, so any collection fits; the default is null, meaning no
        /// items.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items",
            typeof(IEnumerable),
            typeof(ItemSelectionPropertyControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Typed object, so any item can be the value; it starts as null, meaning nothing is
        /// chosen.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(object),
            typeof(ItemSelectionPropertyControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The empty-string default means an unset caption shows nothing rather than null.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption",
            typeof(string),
            typeof(ItemSelectionPropertyControl),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Raised when the user picks another item.
        /// </summary>
        public event Action SelectionChanged;

        public ItemSelectionPropertyControl()
        {
            InitializeComponent();
        }

        public IEnumerable Items
        {
            get { return (IEnumerable)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        private void ValueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forwards the change without its event arguments; listeners read Value to see the
            // choice. With no listener nothing happens.
            if (SelectionChanged != null)
                SelectionChanged();
        }
    }
}
