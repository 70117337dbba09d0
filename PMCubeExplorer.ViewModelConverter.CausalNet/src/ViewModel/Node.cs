namespace PMCubeExplorer.Visualization.ViewModel.CausalNet
{
    /// <summary>
    /// Template resolver of a causal net's tasks (old view model; nothing calls its converter).
    /// </summary>
    public class Node : AbstractTemplateResolver
    {
        protected override string LanguageName
        {
            get { return "CausalNet"; }
        }

        protected override string DictName
        {
            get { return "Node.xaml"; }
        }
    }
}
