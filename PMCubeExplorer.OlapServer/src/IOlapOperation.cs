/*
 * Declares an OLAP operation whose input bundles a connection provider, metadata and a classifier,
 * and whose output combines an EventLog grid, a string grid and a ResultCube.
 */
using System;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.CubeStructure;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.Database;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.OlapServer
{
    public interface IOlapOperation : IOperation<Tuple<IDBConnectionProvider, MetadataContainer, IClassifier>, Tuple<EventLog[,], string[,], ResultCube>>
    {
        int CellCount { get; }
    }
}
