/*
 * Marks a staging column as the event identifier, a mapping target that is told apart by its type
 * alone.
 */
using PMCubeExplorer.Metadata;
using System;

namespace PMCubeExplorer.ETL
{
    public class EventIdTargetItem : ITargetMetadataItem
    {
        public IAttribute Attribute { get; set; }

        //we need parameterless constructor
        public EventIdTargetItem()
        {

        }
    }
}
