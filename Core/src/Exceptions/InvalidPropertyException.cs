using System;

namespace Core.Exceptions
{
    /// <summary>
    /// Thrown when a call does not fit the value that a property of its object holds.
    /// </summary>
    public class InvalidPropertyException : Exception
    {
        /// <summary>
        /// The name of the property whose value forbids the call.
        /// </summary>
        public string PropertyName { get; private set; }

        public InvalidPropertyException(string message, string propertyName) : base(message)
        {
            this.PropertyName = propertyName;
        }
    }
}
