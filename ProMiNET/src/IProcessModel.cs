using System;
using System.Collections.Generic;

namespace ProMiNET
{
    /// <summary>
    /// Defines a process model.
    /// </summary>
    public interface IProcessModel : IList<INode>
    {
        #region properties

        /// <summary>
        /// Gets  the classification attribute.
        /// </summary>
        List<XesNet.Classification.IXEventClassifier> Classifiers { get; }

        /// <summary>
        /// Gets the date.
        /// </summary>
        DateTime Date { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        String Description { get; }

        /// <summary>
        /// Gets the model type.
        /// </summary>
        Type ModelType { get; }

        /// <summary>
        /// Gets the processor.
        /// </summary>
        String Processor { get; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        String Title { get; }
        #endregion
    }
}
