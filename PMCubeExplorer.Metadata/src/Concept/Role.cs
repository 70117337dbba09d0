using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata.Concept
{
    /// <summary>
    /// The attribute holds the role that performs an event.
    /// </summary>
    [DataContract]
    public class Role : IConcept
    {
        public string Name
        {
            get { return "Role"; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
