/*
 * Marks a staging column as the case identifier; ETLUtil.GetCaseIdColumn finds selected columns by
 * this type.
 */
using PMCubeExplorer.Metadata;
using System;

namespace PMCubeExplorer.ETL
{
    public class CaseIdTargetItem : ITargetMetadataItem
    {
        public IAttribute Attribute { get; set; }

        //we need parameterless constructor
        public CaseIdTargetItem()
        {

        }
    }
}
