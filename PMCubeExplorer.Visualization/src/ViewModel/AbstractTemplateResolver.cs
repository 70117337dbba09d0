using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.Visualization.ViewModel
{
    /// <summary>
    /// Takes the template keyed by the diff status name from the dictionary Resources/DictName of
    /// the assembly of the resolver's type.
    /// </summary>
    public abstract class AbstractTemplateResolver : ITemplateResolver
    {
        protected abstract string LanguageName { get; }

        protected abstract string DictName { get; }

        public ControlTemplate Resolve(string diffStatusName)
        {
            var uri = VisualizationV3.ViewModel.UriHelper.GetUriForLanguageResource(GetType(), LanguageName, "Resources/" + DictName);
            return new ResourceDictionary { Source = uri }[diffStatusName] as ControlTemplate;
        }

        public virtual void ApplyCustomProperties(BaseNode node)
        {
        }
    }
}
