namespace PMCubeExplorer.Visualization.ViewModel.ChangeTree
{
    /// <summary>
    /// Template resolver of a change tree's nodes (old view model; nothing calls its converter).
    /// </summary>
    public class ChangeTreeNode : AbstractTemplateResolver
    {
        protected override string LanguageName
        {
            get { return "ChangeTree"; }
        }

        protected override string DictName
        {
            get { return "ChangeTreeNode.xaml"; }
        }
    }
}
