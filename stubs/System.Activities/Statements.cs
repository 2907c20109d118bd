/*
 * Stand-in for what the .g.xaml bodies are made of beside messaging (part of the System.Activities
 * stand-in): a Sequence, and the {PropertyReference} by which a body takes a property of its root.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Markup;
using System.Xaml;

namespace System.Activities.Statements
{
    [ContentProperty("Activities")]
    public sealed class Sequence : Activity
    {
        public Sequence()
        {
            Activities = new Collection<Activity>();
        }

        public Collection<Activity> Activities { get; private set; }

        internal override void Perform(CodeActivityContext context)
        {
            foreach (var activity in Activities)
                activity.Run(context);
        }
    }
}

namespace System.Activities
{
    /// <summary>
    /// {PropertyReference Name} in a .g.xaml body: the property Name of the activity it is set on
    /// takes the value of the property Name of the activity around it each time it runs, as the
    /// root's properties are set after its body is loaded. Mono's XAML tells a markup extension
    /// neither its target nor the root, so the target is the innermost activity of an [Ambient]
    /// type (Send), and its property is the one of the same name.
    /// </summary>
    public sealed class PropertyReferenceExtension : MarkupExtension
    {
        public PropertyReferenceExtension(string sourceProperty)
        {
            SourceProperty = sourceProperty;
        }

        [ConstructorArgument("sourceProperty")]
        public string SourceProperty { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var ambient = (IAmbientProvider)serviceProvider.GetService(typeof(IAmbientProvider));
            var schema = ((IXamlSchemaContextProvider)serviceProvider.GetService(typeof(IXamlSchemaContextProvider))).SchemaContext;
            var target = (Activity)ambient.GetAllAmbientValues(schema.GetXamlType(typeof(Activity))).Cast<AmbientPropertyValue>().Last().Value;
            target.PropertyReferences.Add(SourceProperty);
            return null;
        }
    }
}
