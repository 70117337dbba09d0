/*
 * Fixes the language name to "ProcessMap" for every subclass, while each subclass names its own
 * dictionary.
 */
namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    public abstract class ProcessMapTemplateResolver : AbstractTemplateResolver
    {
        protected override string LanguageName
        {
            get { return "ProcessMap"; }
        }

        /// <summary>
        /// Re-declaring DictName as abstract forces each concrete resolver to supply a dictionary
        /// name.
        /// </summary>
        protected abstract override string DictName { get; }
    }
}
