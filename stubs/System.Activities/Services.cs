// Stand-in for System.Activities (Windows Workflow Foundation 4): tracking, validation, XAML loading.
using System.Activities.Tracking;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Markup;
using System.Xaml;

namespace System.Activities.Tracking
{
    [DataContract]
    public abstract class TrackingRecord
    {
        protected TrackingRecord()
        {
            EventTime = DateTime.UtcNow;
            Level = TraceLevel.Info;
        }

        [DataMember]
        public DateTime EventTime { get; private set; }

        [DataMember]
        public TraceLevel Level { get; protected set; }
    }

    /// <summary>
    /// A record an activity tracks itself, with a name and free data.
    /// </summary>
    [DataContract]
    public class CustomTrackingRecord : TrackingRecord
    {
        public CustomTrackingRecord(string name)
            : this(name, TraceLevel.Info)
        {
        }

        public CustomTrackingRecord(string name, TraceLevel level)
        {
            Name = name;
            Level = level;
            Data = new Dictionary<string, object>();
        }

        [DataMember]
        public string Name { get; private set; }

        /// <summary>Display name of the activity that tracked the record.</summary>
        [DataMember]
        public string Activity { get; internal set; }

        [DataMember]
        public IDictionary<string, object> Data { get; private set; }
    }

    /// <summary>
    /// An extension that receives the records tracked during a run.
    /// </summary>
    public abstract class TrackingParticipant
    {
        protected internal abstract void Track(TrackingRecord record, TimeSpan timeout);

        internal void InvokeTrack(TrackingRecord record)
        {
            Track(record, TimeSpan.MaxValue);
        }
    }
}

namespace System.Activities.Validation
{
    public class ValidationError
    {
        public ValidationError(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }

        public override string ToString()
        {
            return Message;
        }
    }

    public class ValidationResults
    {
        internal ValidationResults(IList<ValidationError> errors)
        {
            Errors = new ReadOnlyCollection<ValidationError>(errors);
            Warnings = new ReadOnlyCollection<ValidationError>(new List<ValidationError>());
        }

        public ReadOnlyCollection<ValidationError> Errors { get; private set; }

        public ReadOnlyCollection<ValidationError> Warnings { get; private set; }
    }

    public static class ActivityValidationServices
    {
        /// <summary>
        /// Gathers the metadata of the whole tree and returns the errors found (unbound required
        /// arguments, errors added in CacheMetadata).
        /// </summary>
        public static ValidationResults Validate(Activity toValidate)
        {
            if (toValidate == null)
            {
                throw new ArgumentNullException("toValidate");
            }
            var errors = WorkflowTree.Prepare(toValidate, Enumerable.Empty<string>());
            return new ValidationResults(errors.Select(e => new ValidationError(e)).ToList());
        }
    }
}

namespace System.Activities
{
    /// <summary>
    /// A workflow being edited: a name and the root activity.
    /// </summary>
    [ContentProperty("Implementation")]
    public sealed class ActivityBuilder
    {
        public string Name { get; set; }

        public Activity Implementation { get; set; }
    }
}

namespace System.Activities.XamlIntegration
{
    /// <summary>
    /// Loads activities from XAML through System.Xaml.
    /// </summary>
    public static class ActivityXamlServices
    {
        /// <summary>
        /// Builds the object tree; a builder root gives its implementation. Argument text such as
        /// TargetFieldPath="Name" becomes an argument bound to a literal of the argument's type.
        /// </summary>
        public static Activity Load(XamlReader xamlReader)
        {
            if (xamlReader == null)
            {
                throw new ArgumentNullException("xamlReader");
            }

            object root;
            var schemaContext = new ActivityXamlSchemaContext();
            using (var writer = new XamlObjectWriter(schemaContext))
            {
                XamlServices.Transform(new ActivityXamlReader(xamlReader, schemaContext), writer, false);
                root = writer.Result;
            }
            var builder = root as ActivityBuilder;
            if (builder != null)
            {
                return builder.Implementation;
            }

            var activity = root as Activity;
            if (activity == null)
            {
                throw new ArgumentException(string.Format("The XAML root '{0}' is not an activity.", root == null ? "null" : root.GetType().FullName), "xamlReader");
            }
            return activity;
        }

        /// <summary>
        /// Builders are written as plain objects. The returned writer writes arguments bound to a
        /// literal as attribute text and the others as elements.
        /// </summary>
        public static XamlWriter CreateBuilderWriter(XamlWriter innerWriter)
        {
            if (innerWriter == null)
            {
                throw new ArgumentNullException("innerWriter");
            }
            return new ActivityXamlWriter(innerWriter);
        }

        /// <summary>
        /// Builders are read as plain objects; the returned reader reads argument text as Load
        /// does.
        /// </summary>
        public static XamlReader CreateBuilderReader(XamlReader innerReader, XamlSchemaContext schemaContext)
        {
            if (innerReader == null)
            {
                throw new ArgumentNullException("innerReader");
            }
            return new ActivityXamlReader(innerReader, new ActivityXamlSchemaContext());
        }
    }
}

namespace System.Activities.XamlIntegration
{
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.Xaml.Schema;

    /// <summary>
    /// A schema context whose in-argument types convert attribute text with a converter that
    /// knows the argument's value type.
    /// </summary>
    internal sealed class ActivityXamlSchemaContext : XamlSchemaContext
    {
        private readonly ConcurrentDictionary<Type, XamlType> argumentTypes = new ConcurrentDictionary<Type, XamlType>();
        private readonly bool argumentsHaveTextForm;

        /// <summary>
        /// Without a text form (for writing), arguments are written as elements.
        /// </summary>
        public ActivityXamlSchemaContext(bool argumentsHaveTextForm = true)
        {
            this.argumentsHaveTextForm = argumentsHaveTextForm;
        }

        public override XamlType GetXamlType(Type type)
        {
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(InArgument<>))
            {
                return argumentTypes.GetOrAdd(type, t => new InArgumentXamlType(t, this, argumentsHaveTextForm));
            }
            return base.GetXamlType(type);
        }

        private sealed class InArgumentXamlType : XamlType
        {
            private readonly bool hasTextForm;

            public InArgumentXamlType(Type underlyingType, XamlSchemaContext schemaContext, bool hasTextForm)
                : base(underlyingType, schemaContext)
            {
                this.hasTextForm = hasTextForm;
            }

            protected override XamlValueConverter<TypeConverter> LookupTypeConverter()
            {
                return hasTextForm ? new TypedArgumentConverter(this) : null;
            }
        }

        private sealed class TypedArgumentConverter : XamlValueConverter<TypeConverter>
        {
            public TypedArgumentConverter(XamlType targetType)
                : base(typeof(InArgumentConverter), targetType)
            {
            }

            protected override TypeConverter CreateInstance()
            {
                return new InArgumentConverter(TargetType.UnderlyingType);
            }
        }
    }

    /// <summary>
    /// Hands on the nodes of another reader with their types and members taken from the given
    /// schema context.
    /// </summary>
    internal sealed class ActivityXamlReader : XamlReader
    {
        private readonly XamlReader inner;
        private readonly XamlSchemaContext schemaContext;

        public ActivityXamlReader(XamlReader inner, XamlSchemaContext schemaContext)
        {
            this.inner = inner;
            this.schemaContext = schemaContext;
        }

        public override bool Read()
        {
            return inner.Read();
        }

        public override XamlNodeType NodeType
        {
            get { return inner.NodeType; }
        }

        public override bool IsEof
        {
            get { return inner.IsEof; }
        }

        public override NamespaceDeclaration Namespace
        {
            get { return inner.Namespace; }
        }

        public override object Value
        {
            get { return inner.Value; }
        }

        public override XamlSchemaContext SchemaContext
        {
            get { return schemaContext; }
        }

        public override XamlType Type
        {
            get { return Map(inner.Type); }
        }

        public override XamlMember Member
        {
            get
            {
                var member = inner.Member;
                if (member == null || member.IsDirective || member.IsAttachable || member.DeclaringType == null)
                {
                    return member;
                }
                return Map(member.DeclaringType).GetMember(member.Name) ?? member;
            }
        }

        private XamlType Map(XamlType type)
        {
            return type == null || type.UnderlyingType == null ? type : schemaContext.GetXamlType(type.UnderlyingType);
        }
    }
}

namespace System.Activities.XamlIntegration
{
    using System.Activities.Expressions;

    /// <summary>
    /// Hands nodes on to another writer, keeping the markup short as workflow XAML is: a member
    /// set to null or a display name left at its default is left out, and an argument bound to a
    /// literal is written as the literal's text (other arguments as elements holding their
    /// expression).
    /// </summary>
    internal sealed class ActivityXamlWriter : XamlWriter
    {
        private enum Kind
        {
            StartObject,
            GetObject,
            EndObject,
            StartMember,
            EndMember,
            Value,
            Namespace
        }

        private sealed class Node
        {
            public Kind Kind;
            public XamlType Type;
            public XamlMember Member;
            public object Value;
            public NamespaceDeclaration Namespace;
        }

        private readonly XamlWriter inner;
        // Objects are read for this writer with arguments as elements, so that an argument bound
        // to an activity can be written; literal ones are turned back into text here.
        private readonly XamlSchemaContext schemaContext = new ActivityXamlSchemaContext(false);
        // Literal arguments are written through members whose type has a text form, so that the
        // XML writer puts them in attributes.
        private readonly XamlSchemaContext textSchemaContext = new ActivityXamlSchemaContext();
        private readonly Stack<List<Node>> members = new Stack<List<Node>>();
        private readonly Stack<XamlType> objects = new Stack<XamlType>();

        public ActivityXamlWriter(XamlWriter inner)
        {
            this.inner = inner;
        }

        public override XamlSchemaContext SchemaContext
        {
            get { return schemaContext; }
        }

        public override void WriteStartObject(XamlType type)
        {
            objects.Push(type);
            Add(new Node { Kind = Kind.StartObject, Type = type });
        }

        public override void WriteGetObject()
        {
            objects.Push(null);
            Add(new Node { Kind = Kind.GetObject });
        }

        public override void WriteEndObject()
        {
            objects.Pop();
            Add(new Node { Kind = Kind.EndObject });
        }

        public override void WriteStartMember(XamlMember xamlMember)
        {
            members.Push(new List<Node> { new Node { Kind = Kind.StartMember, Member = xamlMember } });
        }

        public override void WriteEndMember()
        {
            var nodes = members.Pop();
            nodes.Add(new Node { Kind = Kind.EndMember });
            foreach (var node in Shorten(nodes, objects.Count > 0 ? objects.Peek() : null, textSchemaContext))
            {
                Add(node);
            }
        }

        public override void WriteValue(object value)
        {
            Add(new Node { Kind = Kind.Value, Value = value });
        }

        public override void WriteNamespace(NamespaceDeclaration namespaceDeclaration)
        {
            Add(new Node { Kind = Kind.Namespace, Namespace = namespaceDeclaration });
        }

        private void Add(Node node)
        {
            if (members.Count > 0)
            {
                members.Peek().Add(node);
                return;
            }

            switch (node.Kind)
            {
                case Kind.StartObject:
                    inner.WriteStartObject(node.Type);
                    break;
                case Kind.GetObject:
                    inner.WriteGetObject();
                    break;
                case Kind.EndObject:
                    inner.WriteEndObject();
                    break;
                case Kind.StartMember:
                    inner.WriteStartMember(node.Member);
                    break;
                case Kind.EndMember:
                    inner.WriteEndMember();
                    break;
                case Kind.Value:
                    inner.WriteValue(node.Value);
                    break;
                case Kind.Namespace:
                    inner.WriteNamespace(node.Namespace);
                    break;
            }
        }

        /// <summary>
        /// The nodes of one member (start, content, end) as they are to be written.
        /// </summary>
        private static IEnumerable<Node> Shorten(List<Node> nodes, XamlType owner, XamlSchemaContext textSchemaContext)
        {
            var member = nodes[0].Member;
            var content = nodes.Skip(1).Take(nodes.Count - 2).ToList();

            if (content.Count == 2 && content[0].Kind == Kind.StartObject && content[0].Type == XamlLanguage.Null)
            {
                return Enumerable.Empty<Node>();
            }

            if (member.Name == "DisplayName" && owner != null && owner.UnderlyingType != null
                && content.Count == 1 && content[0].Kind == Kind.Value && Equals(content[0].Value, owner.UnderlyingType.Name))
            {
                return Enumerable.Empty<Node>();
            }

            // StartObject(InArgument) StartMember(Expression) StartObject(Literal)
            // StartMember(Value) Value EndMember EndObject EndMember EndObject
            var argumentType = member.Type == null ? null : member.Type.UnderlyingType;
            if (argumentType != null && argumentType.IsGenericType && argumentType.GetGenericTypeDefinition() == typeof(InArgument<>)
                && content.Count == 9
                && content[2].Kind == Kind.StartObject && content[2].Type.UnderlyingType != null
                && content[2].Type.UnderlyingType.IsGenericType && content[2].Type.UnderlyingType.GetGenericTypeDefinition() == typeof(Literal<>)
                && content[3].Kind == Kind.StartMember && content[3].Member.Name == "Value"
                && content[4].Kind == Kind.Value)
            {
                var textMember = owner == null || owner.UnderlyingType == null ? null : textSchemaContext.GetXamlType(owner.UnderlyingType).GetMember(member.Name);
                if (textMember != null)
                {
                    return new[] { new Node { Kind = Kind.StartMember, Member = textMember }, content[4], nodes[nodes.Count - 1] };
                }
            }

            return nodes;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Close();
            }
            base.Dispose(disposing);
        }
    }
}
