// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit), which no package registry serves:
// its wizard. Only the members that the program's wizards use. The wizard shows one page at a
// time with Back, Next, Finish and Cancel; Next raises Next (which may cancel) before it moves on,
// Finish raises Finish and closes the window, Cancel closes it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.Toolkit.Core;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Core")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Primitives")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Has no Previous, Cancel, Help or PageChanged events and no Help button. The toolkit's Wizard
    /// raises those events.
    /// </summary>
    public class Wizard : ItemsControl
    {
        public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register("CurrentPage", typeof(WizardPage), typeof(Wizard),
            new PropertyMetadata(null, (d, e) => ((Wizard)d).OnCurrentPageChanged((WizardPage)e.NewValue)));

        public static readonly RoutedEvent NextEvent = EventManager.RegisterRoutedEvent("Next", RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));
        /// <summary>
        /// Finish cannot be cancelled in this stub. In the toolkit its handlers take
        /// CancelRoutedEventArgs.
        /// </summary>
        public static readonly RoutedEvent FinishEvent = EventManager.RegisterRoutedEvent("Finish", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        private Button _back, _next, _finish;

        static Wizard()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Wizard), new FrameworkPropertyMetadata(typeof(Wizard)));
        }

        public Wizard()
        {
            Loaded += (sender, e) =>
            {
                if (CurrentPage == null)
                    CurrentPage = PageAt(0);
            };
        }

        public WizardPage CurrentPage
        {
            get { return (WizardPage)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        public event CancelRoutedEventHandler Next
        {
            add { AddHandler(NextEvent, value); }
            remove { RemoveHandler(NextEvent, value); }
        }

        public event RoutedEventHandler Finish
        {
            add { AddHandler(FinishEvent, value); }
            remove { RemoveHandler(FinishEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _back = GetTemplateChild("PART_Back") as Button;
            _next = GetTemplateChild("PART_Next") as Button;
            _finish = GetTemplateChild("PART_Finish") as Button;
            var cancel = GetTemplateChild("PART_Cancel") as Button;
            _back.Click += (sender, e) => CurrentPage = PageAt(CurrentIndex - 1);
            _next.Click += (sender, e) => GoNext();
            _finish.Click += (sender, e) =>
            {
                RaiseEvent(new RoutedEventArgs(FinishEvent, this));
                // Closes the window on every Finish. The toolkit does this only while
                // FinishButtonClosesWindow is true, which is its default. Cancel works the same
                // way there, under CancelButtonClosesWindow.
                CloseWindow();
            };
            cancel.Click += (sender, e) => CloseWindow();
            UpdateButtons();
        }

        // A child that is no WizardPage is shown inside one.
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is WizardPage;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new WizardPage();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((WizardPage)element).Visibility = element == CurrentPage ? Visibility.Visible : Visibility.Collapsed;
        }

        private int CurrentIndex
        {
            get { return CurrentPage == null ? -1 : ItemContainerGenerator.IndexFromContainer(CurrentPage); }
        }

        private WizardPage PageAt(int index)
        {
            return ItemContainerGenerator.ContainerFromIndex(index) as WizardPage;
        }

        private void GoNext()
        {
            var args = new CancelRoutedEventArgs(NextEvent, this);
            RaiseEvent(args);
            if (!args.Cancel)
                CurrentPage = PageAt(CurrentIndex + 1);
        }

        private void CloseWindow()
        {
            var window = Window.GetWindow(this);
            if (window != null)
                window.Close();
        }

        private void OnCurrentPageChanged(WizardPage page)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var other = PageAt(i);
                if (other != null)
                    other.Visibility = other == page ? Visibility.Visible : Visibility.Collapsed;
            }
            UpdateButtons();
            if (page != null)
                page.RaiseEvent(new RoutedEventArgs(WizardPage.EnterEvent, page));
        }

        internal void UpdateButtons()
        {
            if (_next == null)
                return;
            int index = CurrentIndex;
            bool isLast = index == Items.Count - 1;
            _back.IsEnabled = index > 0;
            _next.IsEnabled = CurrentPage != null && !isLast && CurrentPage.CanSelectNextPage;
            _finish.IsEnabled = CurrentPage != null && isLast && CurrentPage.CanFinish;
        }
    }

    public enum WizardPageType { Exterior, Interior }

    /// <summary>A page of a Wizard: a title and description above its content.</summary>
    public class WizardPage : ContentControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(WizardPage));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(WizardPage));
        /// <summary>
        /// PageType is stored but changes nothing in this stub. In the toolkit, an Exterior page is
        /// drawn with the wizard's exterior panel, and an Interior page under a header with its
        /// title and description.
        /// </summary>
        public static readonly DependencyProperty PageTypeProperty = DependencyProperty.Register("PageType", typeof(WizardPageType), typeof(WizardPage));
        public static readonly DependencyProperty CanFinishProperty = DependencyProperty.Register("CanFinish", typeof(bool), typeof(WizardPage),
            new PropertyMetadata(true, OnCanMoveChanged));
        public static readonly DependencyProperty CanSelectNextPageProperty = DependencyProperty.Register("CanSelectNextPage", typeof(bool), typeof(WizardPage),
            new PropertyMetadata(true, OnCanMoveChanged));

        public static readonly RoutedEvent EnterEvent = EventManager.RegisterRoutedEvent("Enter", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WizardPage));

        static WizardPage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WizardPage), new FrameworkPropertyMetadata(typeof(WizardPage)));
        }

        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        public string Description { get { return (string)GetValue(DescriptionProperty); } set { SetValue(DescriptionProperty, value); } }
        public WizardPageType PageType { get { return (WizardPageType)GetValue(PageTypeProperty); } set { SetValue(PageTypeProperty, value); } }
        public bool CanFinish { get { return (bool)GetValue(CanFinishProperty); } set { SetValue(CanFinishProperty, value); } }
        public bool CanSelectNextPage { get { return (bool)GetValue(CanSelectNextPageProperty); } set { SetValue(CanSelectNextPageProperty, value); } }

        public event RoutedEventHandler Enter
        {
            add { AddHandler(EnterEvent, value); }
            remove { RemoveHandler(EnterEvent, value); }
        }

        private static void OnCanMoveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var wizard = ItemsControl.ItemsControlFromItemContainer(d) as Wizard;
            if (wizard != null)
                wizard.UpdateButtons();
        }
    }
}
