/*
 * Stand-in for Workflow Foundation 4's messaging activities (System.ServiceModel.Activities), which
 * neither Mono nor NuGet has: only what the .g.xaml bodies of Web.Worker.TermExtractor's activities
 * use. Send sends a request over WCF through a client endpoint of the application's configuration,
 * and ReceiveReply reads the reply to it. Their parameters content is the body of a wrapped
 * message: an element named as the operation, in the contract's namespace, holding one element a
 * parameter. A .g.xaml body can hold no InArgument<T> (see the System.Activities stand-in), so each
 * parameter is a key whose argument is left null: its value is the argument of that name of the
 * activity around it.
 */
using System.Activities;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/netfx/2009/xaml/servicemodel", "System.ServiceModel.Activities")]

namespace System.ServiceModel.Activities
{
    public abstract class SendContent
    {
    }

    public abstract class ReceiveContent
    {
    }

    [ContentProperty("Parameters")]
    public sealed class SendParametersContent : SendContent
    {
        public SendParametersContent()
        {
            Parameters = new Dictionary<string, InArgument>();
        }

        /// <summary>
        /// Public to set, as Mono's XAML fills no read-only dictionary.
        /// </summary>
        public Dictionary<string, InArgument> Parameters { get; set; }
    }

    [ContentProperty("Parameters")]
    public sealed class ReceiveParametersContent : ReceiveContent
    {
        public ReceiveParametersContent()
        {
            Parameters = new Dictionary<string, OutArgument>();
        }

        /// <summary>
        /// Public to set, as Mono's XAML fills no read-only dictionary.
        /// </summary>
        public Dictionary<string, OutArgument> Parameters { get; set; }
    }

    [Ambient]  // so that the {PropertyReference} set on it finds it
    [ContentProperty("Content")]
    public sealed class Send : Activity
    {
        public string OperationName { get; set; }

        /// <summary>
        /// The contract's name as XName writes it: {namespace}name.
        /// </summary>
        public string ServiceContractName { get; set; }

        public string Action { get; set; }

        public string EndpointConfigurationName { get; set; }

        public SendContent Content { get; set; }

        internal override void Perform(CodeActivityContext context)
        {
            var endpoint = ((ClientSection)ConfigurationManager.GetSection("system.serviceModel/client"))
                .Endpoints.Cast<ChannelEndpointElement>().First(e => e.Name == EndpointConfigurationName);
            var bindings = ((BindingsSection)ConfigurationManager.GetSection("system.serviceModel/bindings"))[endpoint.Binding];
            var binding = (Binding)Activator.CreateInstance(bindings.BindingType);
            foreach (var configured in bindings.ConfiguredBindings.Where(b => b.Name == endpoint.BindingConfiguration))
                configured.ApplyConfiguration(binding);

            var contractNamespace = XName.Get(ServiceContractName).NamespaceName;
            var body = new MemoryStream();
            using (var writer = XmlDictionaryWriter.CreateTextWriter(body))
            {
                writer.WriteStartElement(OperationName, contractNamespace);
                foreach (var name in ((SendParametersContent)Content).Parameters.Keys)
                {
                    Argument argument;
                    var value = context.Find(name, out argument).Values[argument];
                    new DataContractSerializer(argument.ArgumentType, name, contractNamespace).WriteObject(writer, value);
                }
                writer.WriteEndElement();
            }

            var factory = binding.BuildChannelFactory<IRequestChannel>();
            factory.Open();
            try
            {
                var channel = factory.CreateChannel(new EndpointAddress(endpoint.Address));
                channel.Open();
                var reply = channel.Request(Message.CreateMessage(binding.MessageVersion, Action,
                    XmlDictionaryReader.CreateTextReader(body.ToArray(), XmlDictionaryReaderQuotas.Max)));
                context.Properties[this] = reply.CreateBufferedCopy(int.MaxValue).CreateMessage();
                channel.Close();
            }
            finally
            {
                factory.Close();
            }
        }
    }

    [ContentProperty("Content")]
    public sealed class ReceiveReply : Activity
    {
        public Send Request { get; set; }

        public ReceiveContent Content { get; set; }

        /// <summary>
        /// Reads the reply that Request received: a fault throws, each body part that a parameter
        /// names goes to the argument of that name.
        /// </summary>
        internal override void Perform(CodeActivityContext context)
        {
            var reply = (Message)context.Properties[Request];
            if (reply.IsFault)
                throw new FaultException(MessageFault.CreateFault(reply, int.MaxValue), reply.Headers.Action);
            var content = Content as ReceiveParametersContent;
            if (content == null)
                return;
            var reader = reply.GetReaderAtBodyContents();
            reader.ReadStartElement();
            while (reader.IsStartElement())
            {
                Argument argument;
                if (content.Parameters.ContainsKey(reader.LocalName))
                    context.Find(reader.LocalName, out argument).Values[argument] =
                        new DataContractSerializer(argument.ArgumentType, reader.LocalName, reader.NamespaceURI).ReadObject(reader);
                else
                    reader.Skip();
            }
        }
    }
}
