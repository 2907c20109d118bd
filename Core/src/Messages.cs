namespace Core
{
    /// <summary>
    /// Messages sent on the queue between the parts of the system.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// Tells the worker that a new candidate waits to be vetted.
        /// </summary>
        public const string NewCandidateWorkMessage = "NewCandidateWork";
    }
}
