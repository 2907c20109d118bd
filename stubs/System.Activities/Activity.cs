/*
 * Stand-in for Workflow Foundation 4's System.Activities runtime, which neither Mono nor NuGet has:
 * only what Web.Worker.TermExtractor's activities and their .g.xaml bodies use, named as WF4 names
 * it. An activity's arguments are its public Argument properties; WorkflowInvoker runs an activity
 * at once on the calling thread, each activity in a context that holds its argument values, inside
 * the context of the activity around it, whose arguments the activities of a body read and write by
 * name: Mono's XAML resolves no generic type by name in the schema context that _XamlStaticHelper
 * builds, so a .g.xaml body can hold no InArgument<T> or expression of its own.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("System.ServiceModel.Activities")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.microsoft.com/netfx/2009/xaml/activities", "System.Activities")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.microsoft.com/netfx/2009/xaml/activities", "System.Activities.Statements")]

namespace System.Activities
{
    public abstract class Activity
    {
        /// <summary>
        /// The body of an activity made from XAML, which its .g.xaml sets on the root (public to set, as
        /// Mono's XAML sets no protected member).
        /// </summary>
        public Activity Implementation { protected get; set; }

        /// <summary>
        /// The names of this activity's properties that take their values from the activity around it.
        /// </summary>
        internal readonly List<string> PropertyReferences = new List<string>();

        /// <summary>
        /// Runs this activity inside scope, the context of the activity around it, and returns its context.
        /// </summary>
        internal ActivityContext Run(ActivityContext scope, IDictionary<string, object> inputs = null)
        {
            foreach (var name in PropertyReferences)
            {
                var owner = scope;
                PropertyInfo source;
                while ((source = owner.Activity.GetType().GetProperty(name)) == null)
                    owner = owner.Scope;
                GetType().GetProperty(name).SetValue(this, source.GetValue(owner.Activity, null), null);
            }
            var context = new CodeActivityContext(this, scope, inputs);
            Perform(context);
            return context;
        }

        internal virtual void Perform(CodeActivityContext context)
        {
            if (Implementation != null)
                Implementation.Run(context);
        }
    }

    public abstract class CodeActivity : Activity
    {
        protected abstract void Execute(CodeActivityContext context);

        internal override void Perform(CodeActivityContext context)
        {
            Execute(context);
        }
    }

    public class ActivityContext
    {
        internal readonly Activity Activity;
        internal readonly ActivityContext Scope;
        internal readonly Dictionary<string, Argument> Arguments = new Dictionary<string, Argument>();
        internal readonly Dictionary<Argument, object> Values = new Dictionary<Argument, object>();
        /// <summary>
        /// What the activities of one run hand on to each other, such as a reply for ReceiveReply.
        /// </summary>
        internal readonly Dictionary<object, object> Properties;

        /// <summary>
        /// Takes each in-argument from inputs by name, else from the argument itself. An argument
        /// property left null gets an argument of its type, as in WF4.
        /// </summary>
        internal ActivityContext(Activity activity, ActivityContext scope, IDictionary<string, object> inputs)
        {
            Activity = activity;
            Scope = scope;
            Properties = scope == null ? new Dictionary<object, object>() : scope.Properties;
            foreach (var property in activity.GetType().GetProperties())
            {
                if (!typeof(Argument).IsAssignableFrom(property.PropertyType))
                    continue;
                var argument = (Argument)property.GetValue(activity, null);
                if (argument == null)
                {
                    argument = (Argument)Activator.CreateInstance(property.PropertyType);
                    property.SetValue(activity, argument, null);
                }
                Arguments[property.Name] = argument;
                object input;
                Values[argument] = inputs != null && inputs.TryGetValue(property.Name, out input) ? input : argument.Evaluate();
            }
        }

        /// <summary>
        /// Finds the argument of this name in this context or the nearest one around it.
        /// </summary>
        internal ActivityContext Find(string argumentName, out Argument argument)
        {
            for (var context = this; context != null; context = context.Scope)
                if (context.Arguments.TryGetValue(argumentName, out argument))
                    return context;
            throw new InvalidOperationException("No argument named " + argumentName);
        }

        public T GetValue<T>(InArgument<T> argument)
        {
            return (T)Values[argument];
        }

        public void SetValue<T>(OutArgument<T> argument, T value)
        {
            Values[argument] = value;
        }
    }

    public sealed class CodeActivityContext : ActivityContext
    {
        internal CodeActivityContext(Activity activity, ActivityContext scope, IDictionary<string, object> inputs)
            : base(activity, scope, inputs)
        {
        }
    }

    public static class WorkflowInvoker
    {
        public static IDictionary<string, object> Invoke(Activity workflow)
        {
            return Invoke(workflow, new Dictionary<string, object>());
        }

        /// <summary>
        /// Runs workflow with its in-arguments taken from inputs by name, and returns its
        /// out-arguments by name.
        /// </summary>
        public static IDictionary<string, object> Invoke(Activity workflow, IDictionary<string, object> inputs)
        {
            var context = workflow.Run(null, inputs);
            var outputs = new Dictionary<string, object>();
            foreach (var argument in context.Arguments)
                if (argument.Value is OutArgument)
                    outputs[argument.Key] = context.Values[argument.Value];
            return outputs;
        }
    }
}
