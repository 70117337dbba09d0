using System;
using System.Collections.Generic;
using ProMiNET;
using XesNet.Classification;

namespace FileEventLogImporter
{
    /// <summary>
    /// The process model that ProcessModelImporterMock hands out: the "RepairExampleModel" it
    /// lists, with no nodes and an activity classifier.
    /// </summary>
    internal class MockProcessModel : List<INode>, IProcessModel
    {
        public MockProcessModel()
        {
            Classifiers = new List<IXEventClassifier> { new XEventAttributeClassifier("Activity", "concept:name") };
            Date = DateTime.Now;
        }

        public List<IXEventClassifier> Classifiers { get; private set; }
        public DateTime Date { get; private set; }
        public string Description { get { return "Mock process model"; } }
        public Type ModelType { get { return typeof(MockProcessModel); } }
        public string Processor { get { return "ProcessModelImporterMock"; } }
        public string Title { get { return "RepairExampleModel"; } }
    }
}
