using System.Collections.Generic;
using PMCubeExplorer.DataSelection.Classifier;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// Represents a wrapper for event list that adds the lifecycle events "start" and "end" for metric and analytics tasks.
    /// </summary>
    public class AugmentedEventList
    {
        /// <summary>
        /// Synthetic boundary events carry only the classifier attribute, so labeling works but any
        /// other attribute lookup on them has nothing to find.
        /// </summary>
        private Event _StartEvent;
        private Event _EndEvent;

        /// <summary>
        /// Gets or sets the events.
        /// </summary>
        /// <value>
        /// The events.
        /// </value>
        private List<Event> Events { get; set; }
        private IClassifier Classifier { get; set; }

        /// <summary>
        /// Name of lifecycle event fired at the beginning of a case.
        /// </summary>
        public static readonly string StartEventName = "start";

        /// <summary>
        /// Name of lifecycle event fired at the end of a case.
        /// </summary>
        public static readonly string EndEventName = "end";

        /// <summary>
        /// Gets the count of all events including start and end
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count
        {
            // Two extra slots, one for the start event and one for the end event.
            get { return Events.Count + 2; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AugmentedEventList" /> class.
        /// </summary>
        /// <param name="events">The events.</param>
        /// <param name="classifier">The classifier.</param>
        public AugmentedEventList(List<Event> events, IClassifier classifier)
        {
            Events = events;
            Classifier = classifier;

            _StartEvent = new Event();
            // The start and end events are keyed by the classifier's attribute so GetLabel returns
            // "start" or "end" for them.
            _StartEvent.Attributes.Add(classifier.Attribute, StartEventName);

            _EndEvent = new Event();
            _EndEvent.Attributes.Add(classifier.Attribute, EndEventName);
        }

        /// <summary>
        /// Gets the event by index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public Event GetEventByIndex(int index)
        {
            // Index 0 is the start event, 1 to Events.Count are the wrapped events shifted by one,
            // and Events.Count + 1 is the end event. For three events, valid indices run 0 to 4.
            if (index == 0)
                return _StartEvent;

            if (index == Events.Count + 1)
                return _EndEvent;

            return Events[index - 1];
        }

    }
}
