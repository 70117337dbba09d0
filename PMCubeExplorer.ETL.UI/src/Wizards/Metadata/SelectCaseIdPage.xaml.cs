/*
 * A wizard page where the user picks which data source attribute serves as the case id. The
 * candidate list and the chosen attribute are dependency properties, so the page's XAML and the
 * wizard can bind to them. Choosing an attribute enables moving to the next page.
 */
using System.Collections.Generic;
using Xceed.Wpf.Toolkit;
using System.Windows;
using PMCubeExplorer.ETL.Adapter;

namespace PMCubeExplorer.ETL.UI.Wizards.Metadata
{
    /// <summary>
    /// Interaction logic for SelectCaseIdPage.xaml
    /// </summary>
    public partial class SelectCaseIdPage : WizardPage
    {
        /// <summary>
        /// Holds the attributes offered for selection and defaults to null until the wizard assigns
        /// a list.
        /// </summary>
        public static readonly DependencyProperty CaseIdCandidatesProperty =
            DependencyProperty.Register("CaseIdCandidates",typeof(List<IDataSourceAttribute>),typeof(SelectCaseIdPage),new PropertyMetadata(null));
        /// <summary>
        /// The combo box binds its selected item here; the change callback below is what enables
        /// the Next button.
        /// </summary>
        public static readonly DependencyProperty SelectedCaseIdProperty =
            DependencyProperty.Register("SelectedCaseId", typeof(IDataSourceAttribute), typeof(SelectCaseIdPage), new PropertyMetadata(null,SelectedCaseIdProperty_Changed));

        public SelectCaseIdPage()
        {
            InitializeComponent();
        }

        #region properties
        public List<IDataSourceAttribute> CaseIdCandidates
        {
            get { return (List<IDataSourceAttribute>)GetValue(CaseIdCandidatesProperty); }
            set { SetValue(CaseIdCandidatesProperty, value); }
        }

        public IDataSourceAttribute SelectedCaseId
        {
            get { return (IDataSourceAttribute)GetValue(SelectedCaseIdProperty); }
            set { SetValue(SelectedCaseIdProperty, value); }
        }
        #endregion

        #region event handler

        /// <summary>
        /// Runs only when the value actually changes. A null new value leaves CanSelectNextPage as
        /// it was, so clearing the selection does not disable Next again.
        /// </summary>
        private static void SelectedCaseIdProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SelectCaseIdPage page = d as SelectCaseIdPage;
            if (page != null && e.NewValue != null)
                page.CanSelectNextPage = true;
        }
        #endregion




    }
}
