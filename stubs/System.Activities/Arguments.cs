// Stand-in for System.Activities (Windows Workflow Foundation 4): arguments.
using System.Activities.Expressions;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Markup;
using System.Xaml;

namespace System.Activities
{
    public enum ArgumentDirection
    {
        In,
        Out,
        InOut
    }

    /// <summary>
    /// A value passed into or out of an activity; an in-argument's value comes from its expression
    /// (or, at the root, from the invoker's inputs).
    /// </summary>
    public abstract class Argument
    {
        internal Argument()
        {
        }

        public Type ArgumentType { get; internal set; }

        public ArgumentDirection Direction { get; internal set; }

        /// <summary>The bound expression (exposed typed as Expression by each argument type).</summary>
        internal ActivityWithResult BoundExpression { get; set; }

        internal static Argument Create(Type type, ArgumentDirection direction)
        {
            // InOut also gives an OutArgument<T> here, whereas WF's Argument.Create makes an
            // InOutArgument<T> for that direction.
            var open = direction == ArgumentDirection.In ? typeof(InArgument<>) : typeof(OutArgument<>);
            return (Argument)Activator.CreateInstance(open.MakeGenericType(type));
        }
    }

    public abstract class InArgument : Argument
    {
        internal InArgument()
        {
            Direction = ArgumentDirection.In;
        }
    }

    public abstract class OutArgument : Argument
    {
        internal OutArgument()
        {
            Direction = ArgumentDirection.Out;
        }
    }

    [TypeConverter(typeof(InArgumentConverter))]
    [ContentProperty("Expression")]
    public sealed class InArgument<T> : InArgument
    {
        public InArgument()
        {
            ArgumentType = typeof(T);
        }

        public InArgument(T constValue)
            : this()
        {
            Expression = new Literal<T> { Value = constValue };
        }

        public InArgument(Activity<T> expression)
            : this()
        {
            Expression = expression;
        }

        public Activity<T> Expression
        {
            get { return (Activity<T>)BoundExpression; }
            set { BoundExpression = value; }
        }

        public static implicit operator InArgument<T>(T constValue)
        {
            return new InArgument<T>(constValue);
        }

        public static implicit operator InArgument<T>(Activity<T> expression)
        {
            return new InArgument<T>(expression);
        }

        public T Get(ActivityContext context)
        {
            return context.GetValue(this);
        }
    }

    public sealed class OutArgument<T> : OutArgument
    {
        public OutArgument()
        {
            ArgumentType = typeof(T);
        }

        /// <summary>
        /// This is typed Activity here, whereas in WF the expression of an OutArgument&lt;T&gt; is
        /// an Activity&lt;Location&lt;T&gt;&gt; that names where the value is stored.
        /// </summary>
        public Activity Expression
        {
            get { return BoundExpression; }
            set { BoundExpression = (ActivityWithResult)value; }
        }

        public T Get(ActivityContext context)
        {
            return context.GetValue(this);
        }

        public void Set(ActivityContext context, T value)
        {
            context.SetValue(this, value);
        }
    }

    /// <summary>
    /// Reads XAML attribute text such as TargetFieldPath="Name" into an in-argument bound to a
    /// literal (through the converter of the argument's value type), and writes such an argument
    /// back as text.
    /// </summary>
    public sealed class InArgumentConverter : TypeConverter
    {
        private readonly Type valueType;

        public InArgumentConverter()
        {
        }

        public InArgumentConverter(Type type)
        {
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(InArgument<>))
            {
                valueType = type.GetGenericArguments()[0];
            }
        }

        /// <summary>
        /// The argument's value type: from the constructor, else from what the XAML reader says
        /// it is filling (destination type or target property).
        /// </summary>
        private Type GetValueType(ITypeDescriptorContext context)
        {
            if (valueType != null)
            {
                return valueType;
            }

            Type argumentType = null;
            if (context != null)
            {
                var destination = context.GetService(typeof(IDestinationTypeProvider)) as IDestinationTypeProvider;
                argumentType = destination?.GetDestinationType();
                if (argumentType == null)
                {
                    var target = context.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
                    var targetProperty = target?.TargetProperty;
                    argumentType = (targetProperty as PropertyInfo)?.PropertyType ?? (targetProperty as XamlMember)?.Type?.UnderlyingType;
                }
            }

            if (argumentType != null && argumentType.IsGenericType && argumentType.GetGenericTypeDefinition() == typeof(InArgument<>))
            {
                return argumentType.GetGenericArguments()[0];
            }
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            var type = GetValueType(context);
            if (text == null || type == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // All attribute text becomes a literal here, whereas WF reads text in square brackets
            // as a Visual Basic expression.
            var converted = TypeDescriptor.GetConverter(type).ConvertFromString(context, CultureInfo.InvariantCulture, text);
            var argument = (Argument)Activator.CreateInstance(typeof(InArgument<>).MakeGenericType(type));
            var literal = (ActivityWithResult)Activator.CreateInstance(typeof(Literal<>).MakeGenericType(type));
            literal.GetType().GetProperty("Value").SetValue(literal, converted, null);
            argument.BoundExpression = literal;
            return argument;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var argument = value as Argument;
            if (destinationType == typeof(string) && argument != null)
            {
                if (argument.BoundExpression == null)
                {
                    return null;
                }

                // An argument bound to another activity has no text form; the writer from
                // ActivityXamlServices.CreateBuilderWriter writes every argument as an element.
                var expressionType = argument.BoundExpression.GetType();
                if (!expressionType.IsGenericType || expressionType.GetGenericTypeDefinition() != typeof(Literal<>))
                {
                    throw new NotSupportedException("Only an argument bound to a literal has a text form.");
                }

                var literalValue = expressionType.GetProperty("Value").GetValue(argument.BoundExpression, null);
                return TypeDescriptor.GetConverter(argument.ArgumentType).ConvertToString(context, CultureInfo.InvariantCulture, literalValue);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
