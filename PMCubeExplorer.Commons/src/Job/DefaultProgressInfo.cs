namespace PMCubeExplorer.Commons.Job
{
    /// <summary>
    /// ProgressInfo with fields for every attribute and proper constructors.
    /// </summary>
    public class DefaultProgressInfo : IProgressInfo
    {
        /// <summary>
        /// Setters are protected, so values are fixed after construction unless a subclass changes
        /// them. The message-only constructor leaves Progress at 0.
        /// </summary>
        public int Progress { get; protected set; }
        public string Message { get; protected set; }
        /// <summary>
        /// True means Message replaces the shown message. The progress-only constructor sets it
        /// false. The message-only and progress-with-message constructors set it true.
        /// </summary>
        public bool IsUpdateMessage { get; protected set; }

        /// <summary>
        /// Creates a ProgressInfo that announces its progress with the given message.
        /// 
        /// 
        /// </summary>
        /// <param name="progress">value of the progress of the task</param>
        /// <param name="message">value of the current operation of the task</param>
        /// <param name="clearMessage">wheter this message replaces the previous message or not</param>
        public DefaultProgressInfo(int progress, string message, bool clearMessage )
        {
            // Every other constructor chains here. Progress is taken as given, with no range check
            // against the job's maximum.
            Progress = progress;
            Message = message;
            IsUpdateMessage = clearMessage;
        }
                
        /// <summary>
        /// Creates a ProgressInfo without a message for only updating the progress bar.
        /// 
        /// </summary>
        /// <param name="progress">value of the progress of the task</param>
        public DefaultProgressInfo(int progress) : this(progress,string.Empty,false)
        {
        }

        /// <summary>
        /// Creates a ProgressInfo without a progress such that it only updates
        /// the message.
        /// 
        /// The progress is therefore 0.
        /// </summary>
        /// <param name="message">value of the current operation of the task</param>
        public DefaultProgressInfo(string message) : this(0, message, true)
        {
        }

        /// <summary>
        /// Creates a ProgressInfo with the given message and updates the progress as well as the 
        /// message.
        /// </summary>
        /// <param name="progress">value of the progress of the task</param>
        /// <param name="message">value of the current operation of the task</param>
        public DefaultProgressInfo(int progress, string message) : this(progress, message, true)
        {
        }

        /// <summary>
        /// Creates an ProgressInfo in which the message stays empty. And allows to specify if the message is
        /// updated with an empty message.
        /// </summary>
        /// <param name="progress">the value of the progress of the task</param>
        /// <param name="updateMessage">whether this message replaces the previous message or not</param>
        public DefaultProgressInfo(int progress, bool updateMessage) : this (progress, string.Empty, updateMessage)
        {
        }

        /// <summary>
        /// Mirrors the Progress property for callers that use the method form.
        /// </summary>
        public int GetProgress()
        {
            return Progress;
        }

        /// <summary>
        /// Mirrors the Message property, which is an empty string when no message was given.
        /// </summary>
        public string GetMessage()
        {
            return Message;
        }
    }
}
