// Stand-in for System.Activities (Windows Workflow Foundation 4): contexts, the executor and the invoker.
using System.Activities.Tracking;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System.Activities
{
    /// <summary>
    /// Gives an activity its argument values and the run's extensions.
    /// </summary>
    public class ActivityContext
    {
        internal ActivityContext(ActivityExecutor executor, Activity activity)
        {
            Executor = executor;
            Activity = activity;
        }

        internal ActivityExecutor Executor { get; private set; }

        internal Activity Activity { get; private set; }

        public string ActivityInstanceId
        {
            // This gives the display name, so two instances of one activity share it, whereas in
            // WF it is the id of the running activity instance.
            get { return Activity.DisplayName; }
        }

        public T GetExtension<T>() where T : class
        {
            return Executor.GetExtension<T>();
        }

        public T GetValue<T>(InArgument<T> argument)
        {
            return Executor.GetValue<T>(argument);
        }

        public T GetValue<T>(OutArgument<T> argument)
        {
            return Executor.GetValue<T>(argument);
        }

        public object GetValue(Argument argument)
        {
            return Executor.GetValue<object>(argument);
        }

        public void SetValue<T>(OutArgument<T> argument, T value)
        {
            Executor.SetValue(argument, value);
        }
    }

    public sealed class CodeActivityContext : ActivityContext
    {
        internal CodeActivityContext(ActivityExecutor executor, Activity activity)
            : base(executor, activity)
        {
        }

        /// <summary>
        /// Hands the record to the run's tracking participants (extensions deriving from
        /// TrackingParticipant).
        /// </summary>
        public void Track(CustomTrackingRecord record)
        {
            Executor.Track(record, Activity);
        }
    }

    /// <summary>
    /// Runs one workflow: prepares the tree, checks it, binds the root's inputs and runs the
    /// activities depth first in order.
    /// </summary>
    internal sealed class ActivityExecutor
    {
        private readonly List<object> extensions;
        private readonly Dictionary<Argument, object> values = new Dictionary<Argument, object>();

        internal ActivityExecutor(IEnumerable<object> extensions)
        {
            this.extensions = extensions.ToList();
        }

        internal T GetExtension<T>() where T : class
        {
            return extensions.OfType<T>().FirstOrDefault();
        }

        internal T GetValue<T>(Argument argument)
        {
            if (argument == null)
            {
                return default(T);
            }

            object value;
            if (values.TryGetValue(argument, out value))
            {
                return (T)value;
            }

            if (argument.BoundExpression != null && argument.Direction == ArgumentDirection.In)
            {
                // The expression runs again on every read and its value is not stored, whereas WF
                // evaluates each in-argument once, before the activity runs.
                return (T)Run(argument.BoundExpression);
            }

            return default(T);
        }

        internal void SetValue(Argument argument, object value)
        {
            values[argument] = value;
        }

        internal object Run(Activity activity)
        {
            if (activity == null)
            {
                return null;
            }
            return activity.InternalExecute(this);
        }

        internal void Track(CustomTrackingRecord record, Activity activity)
        {
            record.Activity = activity.DisplayName;
            // Only custom records are sent, and every participant gets each one, whereas WF also
            // emits workflow and activity state records and filters all records by each
            // participant's TrackingProfile.
            foreach (var participant in extensions.OfType<TrackingParticipant>())
            {
                participant.InvokeTrack(record);
            }
        }

        /// <summary>
        /// Binds the inputs to the root's arguments of the same names (a missing argument object
        /// is created), runs the root and returns the root's out-arguments by name.
        /// </summary>
        internal IDictionary<string, object> Invoke(Activity root, IDictionary<string, object> inputs)
        {
            var errors = WorkflowTree.Prepare(root, inputs != null ? inputs.Keys : Enumerable.Empty<string>());
            foreach (var requiredType in WorkflowTree.Walk(root).SelectMany(a => a.MetadataStore.RequiredExtensions).Distinct())
            {
                if (!extensions.Any(requiredType.IsInstanceOfType))
                {
                    errors.Add(string.Format("An extension of type '{0}' must be configured in order to run this workflow.", requiredType.FullName));
                }
            }

            if (errors.Count > 0)
            {
                throw new InvalidWorkflowException("The following errors were encountered while processing the workflow tree:" + Environment.NewLine + string.Join(Environment.NewLine, errors));
            }

            var rootArguments = root.MetadataStore.Arguments;
            if (inputs != null)
            {
                var unknown = inputs.Keys.Where(k => !rootArguments.Any(a => a.Key.Name == k && ArgumentDirectionOf(a.Key) != ArgumentDirection.Out)).ToList();
                if (unknown.Count > 0)
                {
                    throw new ArgumentException("The values provided for the root activity's arguments did not satisfy the root activity's requirements. The following keys from the input dictionary do not map to arguments and must be removed: " + string.Join(", ", unknown) + ".", "inputs");
                }

                foreach (var input in inputs)
                {
                    var property = rootArguments.First(a => a.Key.Name == input.Key).Key;
                    var argument = (Argument)property.GetValue(root, null);
                    if (argument == null)
                    {
                        argument = Argument.Create(property.PropertyType.GetGenericArguments()[0], ArgumentDirection.In);
                        property.SetValue(root, argument, null);
                    }
                    values[argument] = input.Value;
                }
            }

            var result = Run(root);

            var outputs = new Dictionary<string, object>();
            foreach (var property in rootArguments.Select(a => a.Key).Where(p => ArgumentDirectionOf(p) == ArgumentDirection.Out))
            {
                var argument = (Argument)property.GetValue(root, null);
                object value;
                outputs[property.Name] = argument != null && values.TryGetValue(argument, out value) ? value : null;
            }

            if (root is ActivityWithResult)
            {
                outputs["Result"] = result;
            }

            return outputs;
        }

        private static ArgumentDirection ArgumentDirectionOf(PropertyInfo property)
        {
            return typeof(OutArgument).IsAssignableFrom(property.PropertyType) ? ArgumentDirection.Out : ArgumentDirection.In;
        }
    }

    /// <summary>
    /// Prepares a tree: gathers each activity's metadata once and lists the validation errors.
    /// </summary>
    internal static class WorkflowTree
    {
        internal static IEnumerable<Activity> Walk(Activity root)
        {
            if (root == null)
            {
                yield break;
            }

            root.EnsureMetadata();
            yield return root;
            foreach (var child in Children(root))
            {
                foreach (var descendant in Walk(child))
                {
                    yield return descendant;
                }
            }
        }

        internal static IEnumerable<Activity> Children(Activity activity)
        {
            activity.EnsureMetadata();
            return activity.MetadataStore.ArgumentExpressions.Concat(activity.GetChildren().Where(c => c != null));
        }

        internal static List<string> Prepare(Activity root, IEnumerable<string> rootInputs)
        {
            var errors = new List<string>();
            var inputs = new HashSet<string>(rootInputs);
            foreach (var activity in Walk(root).ToList())
            {
                errors.AddRange(activity.MetadataStore.Errors.Select(e => string.Format("'{0}': {1}", activity.DisplayName, e)));
                foreach (var argument in activity.MetadataStore.Arguments)
                {
                    if (!argument.Key.IsDefined(typeof(RequiredArgumentAttribute), true))
                    {
                        continue;
                    }

                    var bound = (Argument)argument.Key.GetValue(activity, null);
                    var suppliedAsInput = activity == root && inputs.Contains(argument.Key.Name);
                    if ((bound == null || bound.BoundExpression == null) && !suppliedAsInput)
                    {
                        errors.Add(string.Format("'{0}': Value for a required activity argument '{1}' was not supplied.", activity.DisplayName, argument.Key.Name));
                    }
                }
            }
            return errors;
        }
    }

    /// <summary>
    /// The extensions given to one run.
    /// </summary>
    public class WorkflowInstanceExtensionManager
    {
        private readonly List<object> extensions = new List<object>();

        public void Add(object singletonExtension)
        {
            if (singletonExtension == null)
            {
                throw new ArgumentNullException("singletonExtension");
            }
            extensions.Add(singletonExtension);
        }

        public void Add<T>(Func<T> extensionCreationFunction) where T : class
        {
            // The function is called once, here, and its single result is shared, whereas WF calls
            // it for each workflow instance it creates.
            Add(extensionCreationFunction());
        }

        internal IEnumerable<object> Items
        {
            get { return extensions; }
        }
    }

    /// <summary>
    /// Runs an activity synchronously on the caller's thread.
    /// </summary>
    public sealed class WorkflowInvoker
    {
        private readonly Activity workflow;

        public WorkflowInvoker(Activity workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }
            this.workflow = workflow;
            Extensions = new WorkflowInstanceExtensionManager();
        }

        public WorkflowInstanceExtensionManager Extensions { get; private set; }

        public IDictionary<string, object> Invoke()
        {
            return Invoke((IDictionary<string, object>)null);
        }

        public IDictionary<string, object> Invoke(IDictionary<string, object> inputs)
        {
            return new ActivityExecutor(Extensions.Items).Invoke(workflow, inputs);
        }

        public static IDictionary<string, object> Invoke(Activity workflow, IDictionary<string, object> inputs)
        {
            return new WorkflowInvoker(workflow).Invoke(inputs);
        }

        public static TResult Invoke<TResult>(Activity<TResult> workflow)
        {
            return (TResult)new WorkflowInvoker(workflow).Invoke()["Result"];
        }
    }

    [Serializable]
    public class InvalidWorkflowException : Exception
    {
        public InvalidWorkflowException()
        {
        }

        public InvalidWorkflowException(string message)
            : base(message)
        {
        }

        public InvalidWorkflowException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Lists the activities of a tree.
    /// </summary>
    public static class WorkflowInspectionServices
    {
        /// <summary>
        /// The direct children: the expressions of bound arguments first, then the child
        /// activities in order.
        /// </summary>
        public static IEnumerable<Activity> GetActivities(Activity activity)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }
            return WorkflowTree.Children(activity).ToList();
        }
    }
}
