using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.GraphModel.Properties;

namespace PMCubeExplorer.GraphModel
{
  /// <summary>
  /// A graph. A graph basically consists of a list of vertexes and a list of edges between the vertexes.
  /// Edges are specified by lists of vertex-tuples.
  /// </summary>
  public class Graph
  {

    #region Properties
    /// <summary>
    /// Pointer to the source node
    /// </summary>
    public TGraphNode Source { get; set; }

    /// <summary>
    /// The Caption of this graph
    /// </summary>
    public string Caption { get; set; }

    /// <summary>
    /// Data of the graph: pairs of keywords with their respective text
    /// </summary>
    public Dictionary<string, string> Data { get; set; }

    /// <summary>
    /// Saving the original processmodel-type
    /// </summary>
    public Type OriginalProcessModelType { get; private set; }

    #endregion
    private readonly List<TGraphNode> _nodes; // All nodes
    public List<Tuple<TGraphNode, TGraphNode>> Edges; // Edges: tuples of nodes
    /// <summary>
    /// Maps a node of the graph this one was built from to its copy in this graph; filled by the
    /// copy constructor and AddNode.
    /// </summary>
    readonly Dictionary<TGraphNode, TGraphNode> _ancestors = new Dictionary<TGraphNode, TGraphNode>(); // dictionary to find ancestors of a node

    public Graph(string caption, List<TGraphNode> nodes, List<Tuple<TGraphNode, TGraphNode>> edges,
      TGraphNode source, Type originalProcessModelType)
    {
      Caption = caption;
      _nodes = nodes;
      Edges = edges;
      Source = source;
      // Builds every node's incoming/outgoing lists from Edges; edges touching a non-existing node
      // are left out here.
      RelinkNodes(false);
      OriginalProcessModelType = originalProcessModelType;

    }

    /// <summary>
    /// Check that both source and sink nodes exist and no empty or duplicate identifier exists
    /// </summary>
    /// <returns> whether the identifiers are ok</returns> 
    public bool IdentifiersOk()
    {
      var sourceFlag = false;
      var sinkFlag = false;
      var identifierList = new List<string>();

      foreach (var node in GetExistingNodes())
      {
        

        // Identifiers are compared case-sensitively; a graph passes only with one node named
        // exactly "source" and one named "sink".
        if (node.Identifier.Equals("source"))
          sourceFlag = true;
        if (node.Identifier.Equals("sink"))
          sinkFlag = true;
        if (node.Identifier.Equals(""))
          return false;
        // A second node with the same identifier fails the check, even when both are otherwise
        // different.
        if (identifierList.Contains(node.Identifier))
          return false;
        identifierList.Add(node.Identifier);
      }

      return sourceFlag && sinkFlag;
    }

    /// <summary>
    /// Constructor: clones a graph (recursion...)
    /// </summary>
    /// <param name="graph">The graph to be cloned</param>
    public Graph(Graph graph)
    {
      this._nodes = new List<TGraphNode>();
      foreach (var k in graph._nodes)
      {
        var neu = new TGraphNode(k);
        _nodes.Add(neu);
        // Recording original-to-copy here lets the edge loop below translate both endpoints; an
        // edge naming a node outside graph._nodes throws KeyNotFoundException.
        _ancestors.Add(k, neu);
      }
      Edges = new List<Tuple<TGraphNode, TGraphNode>>();
      foreach (var k in graph.Edges)
        this.Edges.Add(new Tuple<TGraphNode, TGraphNode>(_ancestors[k.Item1], _ancestors[k.Item2]));
      this.OriginalProcessModelType = graph.OriginalProcessModelType;

      // graph.Source must be one of graph._nodes, otherwise this lookup throws.
      this.Source = _ancestors[graph.Source];

      this.Caption = graph.Caption;
      // Data is shared with the source graph, not copied, so edits to one graph's Data show in the
      // other.
      this.Data = graph.Data;
      // Unlike the other constructor this keeps edges to deleted nodes, so a copied difference
      // graph still links its removed nodes.
      RelinkNodes(true);
    }

    /// <summary>
    /// Get the ancestor (node in the respective subgraph) of an original node from the complete graph
    /// </summary>
    /// <param name="parent">Node in the parent graph</param>
    /// <returns>Ancestor in this graph</returns>
    public TGraphNode GetAncestor(TGraphNode parent)
    {
      if (parent == null)
        return null;
      if (_ancestors == null)
        return null;
      // Returns null for a node that was never copied into this graph rather than throwing.
      return _ancestors.ContainsKey(parent) ? _ancestors[parent] : null;
    }

    /// <summary>
    /// Get all nodes of this graph which are currently existing
    /// </summary>
    public List<TGraphNode> GetExistingNodes()
    {
      return _nodes.Where(k => k.IsExisting).ToList();
    }
    /// <summary>
    /// get all nodes of this graph
    /// </summary>
    /// <returns>the complete node-list</returns>
    public List<TGraphNode> GetAllNodes()
    {
      // The live list is returned, so callers adding or removing through it bypass _ancestors and
      // Edges.
      return _nodes;
    }

    /// <summary>
    /// Get Nodes used in difference-graphs, which are not currently existing
    /// </summary>
    /// <returns>list of obsolete nodes</returns>
    public List<TGraphNode> GetDeprecatedNodes()
    {
      return _nodes.Where(k => !k.IsExisting).ToList();
    }

    /// <summary>
    /// Recalculates the incoming/outgoing-nodes (mostly useful for difference-graphs)
    /// Deleted elements are only considered if includeDeleted is set
    /// </summary>
    public void RelinkNodes(bool includeDeleted)
    {
      // Lists are cleared first so a repeated call does not add each neighbour twice.
      foreach (var k in _nodes)
      {
        k.ClearIncoming();
        k.ClearOutgoing();
      }

      foreach (var k in Edges)
      {
        var from = k.Item1;
        var to = k.Item2;
        if (!includeDeleted && (!from.IsExisting || !to.IsExisting))
          continue;
        from.AddOutgoing(to);
        to.AddIncoming(from);
      }
    }

    /// <summary>
    /// Setting a node obsolete
    /// </summary>
    /// <param name="node">Node</param>
    public void SetObsolete(TGraphNode node)
    {
      // The node and its edges stay in the graph; only RelinkNodes(false) or GetExistingNodes skip
      // it afterwards.
      node.IsExisting = false;
    }

    /// <summary>
    /// Returns the existing node with the given identifier in this graph (or null)
    /// </summary>
    /// <param name="identifier">the identifier</param>
    /// <returns>the node</returns>
    public TGraphNode GetExistingElement(string identifier)
    {
      var searchResult = GetExistingNodes().FirstOrDefault(k => k.Identifier.Equals(identifier));
      return searchResult == null ? null : searchResult;
    }

    /// <summary>
    /// Adds a node
    /// </summary>
    /// <param name="toAdd">the node to be added</param>
    public void AddNode(TGraphNode toAdd)
    {
      _nodes.Add(toAdd);
      // Only the first node added for a given parent is kept as its copy; later ones with the same
      // Parent are not mapped.
      if (toAdd.Parent != null && !_ancestors.ContainsKey(toAdd.Parent))
        _ancestors.Add(toAdd.Parent, toAdd);
    }

    /// <summary>
    /// Remove an element from the graph
    /// </summary>
    /// <param name="node">the node</param>
    public void RemoveElement(TGraphNode node)
    {
      // Neighbours' incoming/outgoing lists are not touched here; a RelinkNodes call is needed to
      // drop the removed node from them.
      _nodes.Remove(node);
      var toRemove = Edges.Where(k => k.Item1 == (node) || k.Item2 == (node)).ToList();
      foreach (var edge in toRemove)
        Edges.Remove(edge);
    }

    /// <summary>
    /// a human readable output
    /// </summary>
    /// <returns>string describing this graph</returns>
    public override string ToString()
    {
      var toReturn = new System.Text.StringBuilder();
      toReturn.Append("Nodes:\n");
      foreach (var k in _nodes)
        toReturn.Append(k.ToString()).Append("\n");
      toReturn.Append("\nEdges:\n");
      foreach (var k in Edges)
        toReturn.Append(k.Item1.ToString()).Append("==>").Append(k.Item2.ToString()).Append("\n");
      return toReturn.ToString();
    }

  }
}
