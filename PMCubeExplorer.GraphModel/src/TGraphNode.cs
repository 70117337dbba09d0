using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PMCubeExplorer.GraphModel.Properties;

namespace PMCubeExplorer.GraphModel
{
  /// <summary>
  /// Vertex in the model-graph
  /// </summary>
  public class TGraphNode
  {
    #region Properties

    private List<TGraphNode> Incoming { get; set; }
    private List<TGraphNode> Outgoing { get; set; }

    /// <summary>
    /// In a difference-graph, a node has a state indicating whether is it originated from the original or new graph
    /// </summary>
    public enum DiffStates
    {
      Added, Deleted, Changed, Unchanged
    };
    /// <summary>
    /// Nodes in a subgraph can have a reference to their parent (in the complete graph)
    /// </summary>
    public TGraphNode Parent;

    /// <summary>
    /// In a difference-graph, this is the status of a node
    /// </summary>
    public DiffStates DiffStatus = DiffStates.Unchanged;

    /// <summary>
    /// This value can be used if a node should have a shadow-identity for calculations
    /// </summary>
    public TGraphNode OldNode { get; set; }

    /// <summary>
    /// Identifier of a node (usually its title)
    /// </summary>
    public string Identifier { get; set; }

    /// <summary>
    /// Indicates, if a node exists for non-difference-graph drawing. Obsolete nodes are not equal to existing nodes
    /// </summary>
    public bool IsExisting = true;

    public static readonly string CAPTION_PROPERTY_KEY = "caption";

    /// <summary>
    /// Each node (and their children) have a type (additional data are saved in the data-property)
    /// For example: "Activity", "Control Node","Data object", "Sequence flow", "Event", ...
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// Specifies whether a node is an edge (relevant to preserve edge-properties and outgoing/incoming nodes!)
    /// </summary>
    public bool IsEdge { get; set; }

    /// <summary>
    /// Represents the original bpmn-element class
    /// </summary>
    public System.Type RepresentationType;

    /// <summary>
    /// Additional info to be saved here
    /// </summary>
    public Dictionary<string, object> Data { get; set; }
    #endregion

    public TGraphNode(string identifier, string type)
    {
      // Sets the defaults the copy constructor then overwrites field by field.
      OldNode = null;
      IsEdge = false;
      Identifier = identifier;
      Incoming = new List<TGraphNode>();
      Outgoing = new List<TGraphNode>();
      Type = type;
      Data = new Dictionary<string, object>();
    }

    /// <summary>
    /// This implements clone. NOTE: Nodes are not recursively cloned in subgraphs!!!
    /// the parent is set to old for future reference
    /// </summary>
    /// <param name="element">to clone</param>
    public TGraphNode(TGraphNode element) : this(element.Identifier, element.Type)
    {
      // Copies the lists, not the neighbours: the copy still points at nodes of the source graph
      // until the graph relinks it.
      Incoming = new List<TGraphNode>(element.GetIncoming());
      Outgoing = new List<TGraphNode>(element.GetOutgoing());
      Data = new Dictionary<string, object>(element.Data);
      DiffStatus = element.DiffStatus;
      IsExisting = element.IsExisting;
      OldNode = element.OldNode;
      IsEdge = element.IsEdge;
      RepresentationType = element.RepresentationType;
      // Parent links a copy back to the node it was made from; Graph uses it as the key into its
      // copy map.
      Parent = element;
    }

    /// <summary>
    /// create a hash through the neighbors, used (only) for specifying if edges are equal
    /// </summary>
    /// <returns>generated Identifier</returns>
    public int CalculateConnectionHash()
    {
      var md5 = new MD5CryptoServiceProvider();
      var hash = 0;
      // Each neighbour adds the first four bytes of the MD5 of its identifier, so the sum does not
      // depend on neighbour order. Backward neighbours go into hash, forward ones into hash2.
      foreach (var neighbour in FollowEdges(false))
      {
        // Encoding.Default is the machine's code page, so identifiers outside ASCII may hash
        // differently on other machines.
        var bytes = Encoding.Default.GetBytes(neighbour.Identifier);
        var res = md5.ComputeHash(bytes);
        hash += System.BitConverter.ToInt32(res, 0);
      }
      var hash2 = 0;
      foreach (var neighbour in FollowEdges(true))
      {
        var bytes = Encoding.Default.GetBytes(neighbour.Identifier);
        var res = md5.ComputeHash(bytes);
        hash2 += System.BitConverter.ToInt32(res, 0);
      }
      md5.Dispose();
      // Subtracting keeps direction: swapping incoming and outgoing neighbours gives the negated
      // value, e.g. hash 5, hash2 3 gives 2 while the reverse gives -2. When both sides sum the
      // same, hash itself is returned instead of 0.
      return hash == hash2 ? hash : hash - hash2 ;
    }

    /// <summary>
    /// Equals Method
    /// </summary>
    /// <param name="obj">To equal to</param>
    /// <returns>Whether both are the same</returns>
    public new virtual bool Equals(object obj)
    {
      // This hides object.Equals rather than overriding it, so collections and the == operator
      // still compare by reference.
      if (!(obj is TGraphNode))
        return false;
      var compareNode = (TGraphNode) obj;
      if (compareNode.Identifier != Identifier)
        return false;
      
      if (compareNode.Type != Type)
        return false;

      // Data entries are compared only when the DiffAdditionalData setting is on; values use their
      // own Equals.
      if (Settings.Default.DiffAdditionalData)
        if (Data.Count() != compareNode.Data.Count()
            || !Data.OrderBy(k => k.Key).SequenceEqual(compareNode.Data.OrderBy(k => k.Key)))
          return false;

      // Edge-like nodes with the same identifier and type also need the same neighbours, compared
      // through the connection hash.
      if (IsEdge)
        if (compareNode.CalculateConnectionHash() != CalculateConnectionHash())
          return false;
      return true;
    }

    /// <summary>
    /// Following al paths starting with this until an edge is found
    /// </summary>
    /// <param name="forward">direction</param>
    /// <returns>The nodes (without reachable edges)</returns>
    public List<TGraphNode> FollowEdges(bool forward)
    {
      List<TGraphNode> to;
      var toReturn = new List<TGraphNode>();
      // Edge-like nodes are walked through to the next plain nodes; a cycle made only of edge-like
      // nodes would recurse without end.
      if (forward)
        to = Outgoing;
      else
        to = Incoming;
      foreach (var k in to)
      {
        // A plain node reached by several paths is listed once per path.
        if (!k.IsEdge)
          toReturn.Add(k);
        else
          toReturn.AddRange(k.FollowEdges(forward));
      }
      return toReturn;

    }

    #region Node-API

    /// <summary>
    /// Set outgoing element
    /// </summary>
    /// <param name="element"></param>
    public void AddOutgoing(TGraphNode element)
    {
      Outgoing.Add(element);
    }

    /// <summary>
    /// Set outgoing elements
    /// </summary>
    /// <param name="elements"></param>
    public void AddOutgoing(List<TGraphNode> elements)
    {
      Outgoing.AddRange(elements);
    }

    /// <summary>
    /// Set incoming element
    /// </summary>
    /// <param name="element"></param>
    public void AddIncoming(TGraphNode element)
    {
      Incoming.Add(element);
    }

    /// <summary>
    /// Set incoming elements
    /// </summary>
    /// <param name="elements"></param>
    public void AddIncoming(List<TGraphNode> elements)
    {
      Incoming.AddRange(elements);
    }
    /// <summary>
    /// Unset an outgoing element
    /// </summary>
    /// <param name="element"></param>
    public void DeleteOutgoing(TGraphNode element)
    {
      // Remove takes out only the first occurrence when the same neighbour appears more than once.
      if (Outgoing.Contains(element))
        Outgoing.Remove(element);
    }
    /// <summary>
    /// Unset an incoming element
    /// </summary>
    /// <param name="element"></param>
    public void DeleteIncoming(TGraphNode element)
    {
      if (Incoming.Contains(element))
        Incoming.Remove(element);
    }
    /// <summary>
    /// Delete all outgoing nodes
    /// </summary>
    public void ClearOutgoing()
    {
      Outgoing.Clear();
    }
    /// <summary>
    /// Delete all incoming nodes
    /// </summary>
    public void ClearIncoming()
    {
      Incoming.Clear();
    }
    /// <summary>
    /// Request all outgoing nodes
    /// </summary>
    /// <returns>all outgoing</returns>
    public List<TGraphNode> GetOutgoing()
    {
      // Returns the stored list itself, so changes by the caller change this node's links.
      return Outgoing;
    }
    /// <summary>
    /// Request all incoming nodes
    /// </summary>
    /// <returns>all incoming</returns>
    public List<TGraphNode> GetIncoming()
    {
      return Incoming;
    }

    #endregion
    /// <summary>
    /// human readable output
    /// </summary>
    /// <returns>identifier of this node</returns>
    public override string ToString()
    {
      return Identifier;
    }
  }

  /// <summary>
  /// Silent activities are of type tgraphnode, but are not outputted in a graph (Bridging its incoming/outgoing nodes)
  /// They are used in transition systems and Petri nets
  /// </summary>
  public class SilentActivity : TGraphNode
  {
    public SilentActivity(string identifier, string type)
      : base(identifier, type)
    {
      // The type argument passed in is replaced: every silent activity has type "Silent".
      IsEdge = false;
      Type = "Silent";
    }

    /// <summary>
    /// Connect this silent element's incoming/outgoing nodes, thus disconnecting itself
    /// </summary>
    public void Unlink()
    {
      // Each predecessor is wired to every successor, e.g. A→silent→B becomes A→B. The incoming
      // and outgoing lists are only read here and not cleared until both loops finish.
      foreach (var node in GetIncoming())
      {
        node.DeleteOutgoing(this);
        foreach (var inner in GetOutgoing())
          node.AddOutgoing(inner);
      }

      foreach (var node in GetOutgoing())
      {
        node.DeleteIncoming(this);
        foreach (var inner in GetIncoming())
          node.AddIncoming(inner);
      }
      // Clearing last detaches this node after both sides have been bridged.
      GetIncoming().Clear();
      GetOutgoing().Clear();
    }
  }
}
