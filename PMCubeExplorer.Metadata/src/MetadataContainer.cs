/*
 * Forms the root object of a metadata file: one cube plus the list pairing each concept with the
 * attribute that carries it. The KnownType list names the concrete types that can fill the tuple's
 * interface-typed items, so the serializer can write and read them back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using PMCubeExplorer.Metadata.Concept;
using PMCubeExplorer.Metadata.Cube;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// The metadata of one cube, with the concepts (semantics) that attributes stand for.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Timestamp))]
    [KnownType(typeof(Role))]
    [KnownType(typeof(SimpleAttribute))]
    [KnownType(typeof(Dimension))]
    public class MetadataContainer : AbstractMetadataElement
    {
        private CubeInfo _Cube = new CubeInfo();
        private ObservableCollection<Tuple<IConcept, IAttribute>> _Semantics = new ObservableCollection<Tuple<IConcept, IAttribute>>();

        [DataMember]
        public CubeInfo Cube
        {
            get { return _Cube; }
            set { _Cube = value; OnPropertyChanged("Cube"); }
        }

        [DataMember]
        public ObservableCollection<Tuple<IConcept, IAttribute>> Semantics
        {
            get { return _Semantics; }
            set { _Semantics = value; OnPropertyChanged("Semantics"); }
        }

        /// <summary>
        /// Only the cube is walked; Semantics is left out of visits.
        /// </summary>
        protected override IEnumerable<AbstractMetadataElement> GetChildElements()
        {
            yield return Cube;
        }
    }
}
