namespace PMCubeExplorer.ProcessModel.PetriNet
{
   /// <summary>
   /// A node of a Petri net: a place or a transition.
   /// </summary>
   public interface INode
   {
   }
}
