/*
 * Stand-in for Workflow Foundation 4's arguments, the data that flows into and out of an activity
 * (part of the System.Activities stand-in): an in-argument may hold the value it starts with.
 */
namespace System.Activities
{
    public abstract class Argument
    {
        public abstract Type ArgumentType { get; }

        /// <summary>
        /// The value the argument starts with when its activity runs.
        /// </summary>
        internal virtual object Evaluate()
        {
            return ArgumentType.IsValueType ? Activator.CreateInstance(ArgumentType) : null;
        }
    }

    public abstract class InArgument : Argument
    {
    }

    public abstract class OutArgument : Argument
    {
    }

    public sealed class InArgument<T> : InArgument
    {
        private readonly T value;

        public InArgument()
        {
        }

        public InArgument(T constValue)
        {
            value = constValue;
        }

        public override Type ArgumentType
        {
            get { return typeof(T); }
        }

        internal override object Evaluate()
        {
            return value;
        }

        public static implicit operator InArgument<T>(T constValue)
        {
            return new InArgument<T>(constValue);
        }
    }

    public sealed class OutArgument<T> : OutArgument
    {
        public override Type ArgumentType
        {
            get { return typeof(T); }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RequiredArgumentAttribute : Attribute
    {
    }
}
