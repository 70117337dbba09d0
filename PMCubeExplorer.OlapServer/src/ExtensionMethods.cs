/*
 * Adds IsChildOf, which runs an IsChildVisitor built for the child level over the parent level and
 * returns the visitor's IsChild result.
 */
using System;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.OlapServer.Visitors;

namespace PMCubeExplorer.OlapServer
{
  public static class ExtensionMethods
  {
    public static Boolean IsChildOf(this AbstractDimensionLevel childLevel, AbstractDimensionLevel parentLevel)
    {
      IsChildVisitor visitor = new IsChildVisitor(childLevel);
      parentLevel.Accept(visitor);
      return visitor.IsChild;
    }
  }
}
