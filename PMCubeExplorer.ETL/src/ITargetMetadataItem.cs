/*
 * Exposes one metadata attribute that implementers let callers read and replace.
 */
using System;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.ETL
{
    public interface ITargetMetadataItem
    {
        IAttribute Attribute
        {
            get;
            set;
        }
    }
}
