// Stand-in for System.Activities (Windows Workflow Foundation 4): activity base classes.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/netfx/2009/xaml/activities", "System.Activities")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/netfx/2009/xaml/activities", "System.Activities.Statements")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/netfx/2009/xaml/activities", "System.Activities.Expressions")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/netfx/2009/xaml/activities", "")]

namespace System.Activities
{
    /// <summary>
    /// A unit of work. Metadata (arguments, children, required extensions) is gathered once,
    /// before the first run or by validation.
    /// </summary>
    public abstract class Activity
    {
        private string displayName;
        private ActivityMetadataStore metadataStore;

        public string DisplayName
        {
            get { return displayName ?? GetType().Name; }
            set { displayName = value; }
        }

        internal bool IsMetadataCached
        {
            get { return metadataStore != null; }
        }

        internal ActivityMetadataStore MetadataStore
        {
            get { return metadataStore; }
        }

        internal void EnsureMetadata()
        {
            if (metadataStore == null)
            {
                var store = new ActivityMetadataStore(this);
                OnCacheMetadata(store);
                metadataStore = store;
            }
        }

        /// <summary>Gathers the metadata; each kind of activity fills it its own way.</summary>
        internal virtual void OnCacheMetadata(ActivityMetadataStore store)
        {
            store.AddReflectedArguments();
        }

        /// <summary>Child activities run by this activity (argument expressions are listed apart).</summary>
        internal virtual IEnumerable<Activity> GetChildren()
        {
            return Enumerable.Empty<Activity>();
        }

        /// <summary>Runs the activity and returns its result (null for activities without one).</summary>
        internal abstract object InternalExecute(ActivityExecutor executor);

        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// An activity that produces a value.
    /// </summary>
    public abstract class ActivityWithResult : Activity
    {
        public abstract Type ResultType { get; }

        internal abstract OutArgument ResultArgument { get; }
    }

    public abstract class Activity<TResult> : ActivityWithResult
    {
        public OutArgument<TResult> Result { get; set; }

        public override Type ResultType
        {
            get { return typeof(TResult); }
        }

        internal override OutArgument ResultArgument
        {
            get { return Result; }
        }
    }

    /// <summary>
    /// An activity whose work is the code in Execute.
    /// </summary>
    public abstract class CodeActivity : Activity
    {
        protected abstract void Execute(CodeActivityContext context);

        protected virtual void CacheMetadata(CodeActivityMetadata metadata)
        {
            metadata.Store.AddReflectedArguments();
        }

        internal override void OnCacheMetadata(ActivityMetadataStore store)
        {
            CacheMetadata(new CodeActivityMetadata(store));
        }

        internal override object InternalExecute(ActivityExecutor executor)
        {
            Execute(new CodeActivityContext(executor, this));
            return null;
        }
    }

    /// <summary>
    /// An activity whose work is the code in Execute, which returns the result.
    /// </summary>
    public abstract class CodeActivity<TResult> : Activity<TResult>
    {
        protected abstract TResult Execute(CodeActivityContext context);

        protected virtual void CacheMetadata(CodeActivityMetadata metadata)
        {
            metadata.Store.AddReflectedArguments();
        }

        internal override void OnCacheMetadata(ActivityMetadataStore store)
        {
            CacheMetadata(new CodeActivityMetadata(store));
        }

        internal override object InternalExecute(ActivityExecutor executor)
        {
            var context = new CodeActivityContext(executor, this);
            var result = Execute(context);
            if (Result != null)
            {
                executor.SetValue(Result, result);
            }
            return result;
        }
    }

    /// <summary>
    /// What an activity declared about itself: its arguments (by property name), its children and
    /// the extensions it requires.
    /// </summary>
    internal sealed class ActivityMetadataStore
    {
        private readonly Activity owner;

        internal ActivityMetadataStore(Activity owner)
        {
            this.owner = owner;
            Arguments = new List<KeyValuePair<PropertyInfo, Argument>>();
            RequiredExtensions = new List<Type>();
            Errors = new List<string>();
        }

        internal List<KeyValuePair<PropertyInfo, Argument>> Arguments { get; private set; }

        internal List<Type> RequiredExtensions { get; private set; }

        internal List<string> Errors { get; private set; }

        /// <summary>
        /// Public Argument properties are the activity's arguments, in declaration order. A
        /// [RequiredArgument] left unbound is a validation error unless the root gets it as input.
        /// </summary>
        internal void AddReflectedArguments()
        {
            foreach (var property in owner.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!typeof(Argument).IsAssignableFrom(property.PropertyType) || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                if (Arguments.Any(a => a.Key.Name == property.Name))
                {
                    continue;
                }

                Arguments.Add(new KeyValuePair<PropertyInfo, Argument>(property, (Argument)property.GetValue(owner, null)));
            }
        }

        internal void RequireExtension(Type extensionType)
        {
            if (!RequiredExtensions.Contains(extensionType))
            {
                RequiredExtensions.Add(extensionType);
            }
        }

        internal IEnumerable<Activity> ArgumentExpressions
        {
            get
            {
                return Arguments
                    .Select(a => (Argument)a.Key.GetValue(owner, null))
                    .Where(a => a != null && a.BoundExpression != null)
                    .Select(a => (Activity)a.BoundExpression);
            }
        }
    }

    /// <summary>
    /// Passed to CacheMetadata of a code activity.
    /// </summary>
    public struct CodeActivityMetadata
    {
        private readonly ActivityMetadataStore store;

        internal CodeActivityMetadata(ActivityMetadataStore store)
        {
            this.store = store;
        }

        internal ActivityMetadataStore Store
        {
            get { return store; }
        }

        public void RequireExtension<T>() where T : class
        {
            store.RequireExtension(typeof(T));
        }

        public void RequireExtension(Type extensionType)
        {
            store.RequireExtension(extensionType);
        }

        public void AddValidationError(string validationError)
        {
            store.Errors.Add(validationError);
        }
    }

    /// <summary>
    /// Marks an argument that must be bound.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RequiredArgumentAttribute : Attribute
    {
    }
}
