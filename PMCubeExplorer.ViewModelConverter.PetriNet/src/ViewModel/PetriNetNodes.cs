/*
 * Three template resolvers share the PetriNet language name and differ only in the dictionary file
 * each loads: Transition.xaml, Place.xaml or Source.xaml.
 */
namespace PMCubeExplorer.Visualization.ViewModel.PetriNet
{
    // Template resolvers of a Petri net's nodes (old view model; nothing calls its converter).

    public class Transition : AbstractTemplateResolver
    {
        /// <summary>
        /// Together with DictName, this locates Resources/Transition.xaml. That dictionary must key
        /// its templates by diff status name.
        /// </summary>
        protected override string LanguageName { get { return "PetriNet"; } }

        protected override string DictName { get { return "Transition.xaml"; } }
    }

    public class Place : AbstractTemplateResolver
    {
        protected override string LanguageName { get { return "PetriNet"; } }

        protected override string DictName { get { return "Place.xaml"; } }
    }

    public class Source : AbstractTemplateResolver
    {
        protected override string LanguageName { get { return "PetriNet"; } }

        protected override string DictName { get { return "Source.xaml"; } }
    }
}
