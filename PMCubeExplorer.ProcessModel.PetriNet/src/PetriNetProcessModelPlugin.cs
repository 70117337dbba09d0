using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ProcessModel.PetriNet
{
  /// <summary>
  /// Exported as IPlugin so MEF composition can discover this plugin.
  /// </summary>
  [Export(typeof(IPlugin))]
  public class PetriNetProcessModelPlugin
    : IProcessModelPlugin
  {
    /// <summary>
    /// Gets the name of the process model plugin.
    /// </summary>
    /// <value>
    /// The name of the plugin.
    /// </value>
    public string Name
    {
      get { return "Petri net"; }
    }
    
    /// <summary>
    /// Gets the type of the process model.
    /// </summary>
    /// <value>
    /// The type of the process model.
    /// </value>
    public Type ModelType
    {
      get { return typeof(PetriNet); }
    }

    /// <summary>
    /// Gets the file extension of the process model.
    /// </summary>
    /// <value>
    /// The file extension of the process model.
    /// </value>
    public string FileExtension
    {
      get { return ".pn"; }
    }

    /// <summary>
    /// Gets the file filter of the process model.
    /// </summary>
    /// <value>
    /// The file filter of the process model.
    /// </value>
    public string FileFilter
    {
      // Uses the "description|pattern" format of file dialogs; the pattern must match
      // FileExtension.
      get { return "Petri net (*.pn)|*.pn"; }
    }

    /// <summary>
    /// Serializes the specified process model (by means of its interface!) to the specified file.
    /// </summary>
    /// <param name="filename">The filename to which to serialize.</param>
    /// <param name="processModel">The process model to serialize.</param>
    public void Serialize(string filename, IProcessModel processModel)
    {
      Stream stream = null;
      try
      {
        // FileMode.Create overwrites an existing file.
        stream = File.Open(filename, FileMode.Create);
        BinaryFormatter bformatter = new BinaryFormatter();
        // Writes the whole object graph reachable from the model, so every type in it must be
        // [Serializable].
        bformatter.Serialize(stream, processModel);
      }
      finally
      {
        // Runs even when serialization throws, and a partly written file is left on disk.
        if (stream != null)
          stream.Close();
      }
    }

    /// <summary>
    /// Deserializes the specified file to a process model (by means of its interface!).
    /// </summary>
    /// <param name="filename">The filename from which to deserialized.</param>
    public IProcessModel Deserialize(string filename)
    {
      Stream stream = null;
      IProcessModel retObj = null;
      try
      {
        // FileMode.Open throws if the file does not exist.
        stream = File.Open(filename, FileMode.Open);
        BinaryFormatter bformatter = new BinaryFormatter();
        // Types are resolved through Binder by their type and assembly names.
        bformatter.Binder = new Binder();
        // Throws InvalidCastException if the stored root object is not an IProcessModel.
        retObj = (IProcessModel)bformatter.Deserialize(stream);
      }
      finally
      {
        if (stream != null)
          stream.Close();
      }

      // Only reached after a successful read, so null is returned only if the stored object itself
      // was null.
      return retObj;
    }

    /// <summary>
    /// Gets the (additional) types required for serialization
    /// e.g. all subtypes of an interface (which are used instead of the interface itself).
    /// </summary>
    public List<Type> GetSerializationTypes()
    {
      // INode is listed because Place and Transition are used through that interface.
      return new List<Type>() 
      {
        typeof(INode),
        typeof(Marking),
        typeof(PetriNet),
        typeof(Place),
        typeof(Transition)
      };
    }

  }
}
