/*
 * Keeps one shared instance that loads a MetadataContainer from a file and saves one to a file;
 * each call builds a new serializer for the root type, which picks up the known types declared on
 * the classes.
 */
using System.IO;
using System.Runtime.Serialization;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// Reads and writes metadata files (XML of the data contract serializer, references kept).
    /// </summary>
    public class MetadataManager
    {
        private static readonly MetadataManager _Instance = new MetadataManager();

        public static MetadataManager Instance
        {
            get { return _Instance; }
        }

        private MetadataManager()
        {
        }

        public MetadataContainer LoadFromXML(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (MetadataContainer)new DataContractSerializer(typeof(MetadataContainer)).ReadObject(stream);
            }
        }

        public void SaveToXML(string fileName, MetadataContainer metadata)
        {
            // File.Create truncates an existing file, so a save replaces it whole; the using
            // closes the stream even when writing throws.
            using (var stream = File.Create(fileName))
            {
                new DataContractSerializer(typeof(MetadataContainer)).WriteObject(stream, metadata);
            }
        }
    }
}
