// Stand-in for System.Activities (Windows Workflow Foundation 4): Sequence, If, Literal, AndAlso.
using System.Activities.Expressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Markup;

namespace System.Activities.Statements
{
    /// <summary>
    /// Runs its activities one after another.
    /// </summary>
    [ContentProperty("Activities")]
    public sealed class Sequence : Activity
    {
        /// <summary>
        /// This stub's Sequence has no Variables collection, unlike System.Activities.
        /// </summary>
        public Sequence()
        {
            Activities = new Collection<Activity>();
        }

        public Collection<Activity> Activities { get; private set; }

        internal override IEnumerable<Activity> GetChildren()
        {
            return Activities;
        }

        internal override object InternalExecute(ActivityExecutor executor)
        {
            foreach (var activity in Activities.ToList())
            {
                executor.Run(activity);
            }
            return null;
        }
    }

    /// <summary>
    /// Runs Then when the condition is true, otherwise Else.
    /// </summary>
    public sealed class If : Activity
    {
        public If()
        {
        }

        public If(Activity<bool> condition)
        {
            Condition = new InArgument<bool>(condition);
        }

        [RequiredArgument]
        public InArgument<bool> Condition { get; set; }

        public Activity Then { get; set; }

        public Activity Else { get; set; }

        internal override IEnumerable<Activity> GetChildren()
        {
            return new[] { Then, Else }.Where(a => a != null);
        }

        internal override object InternalExecute(ActivityExecutor executor)
        {
            executor.Run(executor.GetValue<bool>(Condition) ? Then : Else);
            return null;
        }
    }
}

namespace System.Activities.Expressions
{
    /// <summary>
    /// A constant value.
    /// </summary>
    [ContentProperty("Value")]
    public sealed class Literal<T> : CodeActivity<T>
    {
        public Literal()
        {
        }

        public Literal(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        protected override T Execute(CodeActivityContext context)
        {
            return Value;
        }

        public override string ToString()
        {
            return Value == null ? "null" : Value.ToString();
        }
    }

    /// <summary>
    /// True when Left and Right are true; Right is not run when Left is false.
    /// </summary>
    public sealed class AndAlso : Activity<bool>
    {
        public Activity<bool> Left { get; set; }

        public Activity<bool> Right { get; set; }

        internal override IEnumerable<Activity> GetChildren()
        {
            return new Activity[] { Left, Right }.Where(a => a != null);
        }

        internal override object InternalExecute(ActivityExecutor executor)
        {
            var result = (bool)executor.Run(Left) && (bool)executor.Run(Right);
            if (Result != null)
            {
                executor.SetValue(Result, result);
            }
            return result;
        }
    }
}
