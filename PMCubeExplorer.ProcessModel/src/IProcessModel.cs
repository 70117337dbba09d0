using System.Collections.Generic;

namespace PMCubeExplorer.ProcessModel
{
    /// <summary>
    /// Common interface for all kind of process models. An object of this type represents instances of processes of a
    /// given process class.
    /// </summary>
    public interface IProcessModel
    {
        # region Properties

        string Label { get; set; }

        bool HasTimePerspective { get; set; }

        #endregion

        # region Methods

        bool HasLoops();
        bool HasParallelism();
        int NumberOfEventNodes();
        /// <summary>
        /// Set of distinct event identifiers occurring in the model.
        /// </summary>
        HashSet<string> UniqueEventIdentfiers { get; }
        int NumberOfActivities { get; }

        /// <summary>
        /// The result may share reference members with the original.
        /// </summary>
        IProcessModel Clone();
        #endregion
    }
}
