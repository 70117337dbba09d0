using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.DataSelection.Filter;

namespace PMCubeExplorer.MainV3.Selectors
{
    /// <summary>
    ///  Provides a mechanism to switch the <see cref="DataTemplate" />
    ///  depending on the type of the filter.
    /// </summary>
    public class FilterTemplateSelector : DataTemplateSelector
    {
        #region Properties

        /// <summary>
        ///  Gets or sets the <see cref="DataTemplate" /> for filter of type
        ///  <see cref="DimensionFilter" />.
        /// </summary>
        /// <value>
        ///  The <see cref="DataTemplate" /> for filter of type
        ///  <see cref="DimensionFilter" />.
        /// </value>
        public DataTemplate DimensionFilterDataTemplate { get; set; }

        /// <summary>
        ///  Gets or sets the <see cref="DataTemplate" /> for filter of type
        ///  <see cref="SimpleAttributeFilter" />.
        /// </summary>
        /// <value>
        ///  The <see cref="DataTemplate" /> for filter of type
        ///  <see cref="SimpleAttributeFilter" />.
        /// </value>
        public DataTemplate SimpleAttributeFilterDataTemplate { get; set; }

        /// <summary>
        ///  Gets or sets the <see cref="DataTemplate" /> for filter of type
        ///  <see cref="EventDimensionCaseFilter" />
        /// </summary>
        /// <value>
        ///  The <see cref="DataTemplate" /> for filter of type
        ///  <see cref="EventDimensionCaseFilter" />
        /// </value>
        public DataTemplate EventDimensionCaseFilterDataTemplate { get; set; }

        /// <summary>
        ///  Gets or sets the <see cref="DataTemplate" /> for filter of type
        ///  <see cref="EventAttributeCaseFilter" />.
        /// </summary>
        /// <value>
        ///  The <see cref="DataTemplate" /> for filter of type
        ///  <see cref="EventAttributeCaseFilter" />
        /// </value>
        public DataTemplate EventAttributeCaseFilterDataTemplate { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        ///  Returns a <see cref="DataTemplate" /> based on the type of the filter.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The element to which the template will be applied.</param>
        /// <returns>
        ///  The <see cref="DataTemplate" /> to use for the specific filter type.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The checks run in order and the first match wins, so a filter type deriving from an
            // earlier one gets the earlier template.
            if (item is DimensionFilter)
            {
                return this.DimensionFilterDataTemplate;
            }
            else if (item is SimpleAttributeFilter)
            {
                return this.SimpleAttributeFilterDataTemplate;
            }
            else if (item is EventDimensionCaseFilter)
            {
                return this.EventDimensionCaseFilterDataTemplate;
            }
            else if (item is EventAttributeCaseFilter)
            {
                return this.EventAttributeCaseFilterDataTemplate;
            }

            // Returning null for any other item, including null, leaves WPF to display the item
            // without a template.
            return null;
        }

        #endregion
    }
}
