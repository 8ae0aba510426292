using System;
using System.Activities;
using System.Activities.Statements;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Nordato.Common;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Policy;
using Xunit;

namespace Nordato.Domain.Types.Tests
{
    /// <summary>
    /// Rules run through ActivityInvoker against fake fields and a fake evaluation context.
    /// </summary>
    public class BehaviorTests
    {
        /// <summary>
        /// A fixed "today" makes offset dates exact.
        /// </summary>
        private static readonly DateTime Today = new DateTime(2024, 3, 1);

        private static Activity DateChoiceBehavior()
        {
            // Stored behaviours travel as XAML text, so the rule is written and read back first.
            var rule = Behavior.Sequence(new ProcessDateChoice
            {
                TargetFieldPath = "Expiry",
                DateChoices = DateChoiceMappings.Parse("Week,Days,7;Year,Years,1;Custom,UserInput,0")
            });
            var xaml = BehaviorTools.Serialize(rule);
            return BehaviorTools.Deserialize(xaml);
        }

        [Fact]
        public void DateChoiceSetsTheOffsetDateThroughActivityInvoker()
        {
            var field = new FakeProperty("Expiry", "Week");
            var context = new FakeEvalContext(field);

            // The clock is pinned only inside this block.
            using (DateTimeSystem.SetProvider(Today))
            {
                ActivityInvoker.For(DateChoiceBehavior()).SetExtension(context).Process();
            }

            // Week gives Today plus 7 days and locks the date. The stored value stays "Week".
            Assert.Equal(Today.AddDays(7), field.GetRuntimeData("Date.Value"));
            Assert.Equal(false, field.GetRuntimeData("Date.UserCanChange"));
            Assert.Equal(new object[] { "Week" }, field.CurrentValues);
        }

        [Fact]
        public void DateChoiceKeepsAPickedDateUnlessOffsetsAreRecalculated()
        {
            // A value of "Choice,date" carries a date the user picked. It is kept until
            // RecalculateDateOffsets is set.
            var field = new FakeProperty("Expiry", "Year,2020-01-05");
            var context = new FakeEvalContext(field);

            using (DateTimeSystem.SetProvider(Today))
            {
                var invoker = ActivityInvoker.For(DateChoiceBehavior()).SetExtension(context);
                invoker.Process();
                Assert.Equal(new DateTime(2020, 1, 5), field.GetRuntimeData("Date.Value"));
                Assert.Equal(new object[] { "Year,2020-01-05" }, field.CurrentValues);

                // Recalculation replaces the picked date with the offset (Today plus 1 year) and
                // strips the date from the stored value, leaving "Year".
                context.RecalculateDateOffsets = true;
                invoker.Process();
            }

            Assert.Equal(Today.AddYears(1), field.GetRuntimeData("Date.Value"));
            Assert.Equal(new object[] { "Year" }, field.CurrentValues);
        }

        [Fact]
        public void UserInputChoiceLetsTheUserChangeTheDate()
        {
            var field = new FakeProperty("Expiry", "Custom");

            using (DateTimeSystem.SetProvider(Today))
            {
                // UserInput starts the date at Today and lets the user change it.
                ActivityInvoker.For(DateChoiceBehavior()).SetExtension(new FakeEvalContext(field)).Process();
            }

            Assert.Equal(Today, field.GetRuntimeData("Date.Value"));
            Assert.Equal(true, field.GetRuntimeData("Date.UserCanChange"));
        }

        [Fact]
        public void DateChoiceWaitsForAnUnresolvedConflict()
        {
            // While the field's conflict is unresolved, no date is written.
            var field = new FakeProperty("Expiry", "Week") { Conflicted = true };

            ActivityInvoker.For(DateChoiceBehavior()).SetExtension(new FakeEvalContext(field)).Process();

            Assert.Null(field.GetRuntimeData("Date.Value"));
        }

        private static Activity ConditionalVisibilityRule()
        {
            // Then uses IsVisible with OverrideBool and Else uses SetIsVisible, so both forms must
            // survive the XAML round trip.
            var rule = Behavior.Sequence(new If
            {
                Condition = new InArgument<bool>(new FieldValuesContains<string> { TargetFieldPath = "Level", Value = "Secret" }),
                Then = new OverrideSchemaItemDefinition { TargetFieldPath = "Caveat", IsVisible = OverrideBool.True },
                Else = new OverrideSchemaItemDefinition { TargetFieldPath = "Caveat", SetIsVisible = false }
            });
            return BehaviorTools.Deserialize(BehaviorTools.Serialize(rule));
        }

        [Theory]
        [InlineData("Secret", true)]
        [InlineData("Public", false)]
        public void ConditionalRuleShowsAFieldOnlyWhenAnotherHoldsAValue(string level, bool visible)
        {
            // Visibility starts opposite to the expected outcome, so the assertion proves the rule
            // changed it.
            var caveat = new FakeProperty("Caveat") { IsVisible = !visible };

            ActivityInvoker.For(ConditionalVisibilityRule()).SetExtension(new FakeEvalContext(new FakeProperty("Level", level), caveat)).Process();

            Assert.Equal(visible, caveat.IsVisible);
        }

        [Fact]
        public void BehaviorReaderWalksAStoredConditionalRule()
        {
            var reader = BehaviorReader.StartVisiting<RecordingReader>(ConditionalVisibilityRule());

            // The condition is visited before the branches and Then before Else. Both visibility
            // forms are reported as plain booleans.
            Assert.Equal("{ if( Level contains Secret ) then( Caveat visible=True ) else( Caveat visible=False ) }", reader.Text.ToString().Trim());
        }

        /// <summary>
        /// Each visited node is rendered as text, so the traversal order can be compared as one
        /// string.
        /// </summary>
        private sealed class RecordingReader : BehaviorReader
        {
            public readonly System.Text.StringBuilder Text = new System.Text.StringBuilder();
            protected override void StartStatementBlock() => Text.Append("{ ");
            protected override void EndStatementBlock() => Text.Append("}");
            protected override void StartIf() => Text.Append("if");
            protected override void StartCondition() => Text.Append("( ");
            protected override void EndCondition() => Text.Append(") ");
            protected override void StartThen() => Text.Append("then( ");
            protected override void EndThen() => Text.Append(") ");
            protected override void StartElse() => Text.Append("else( ");
            protected override void EndElse() => Text.Append(") ");
            protected override void Contains(MetaPath path, object value) => Text.Append(path.FullPath + " contains " + value + " ");
            protected override void SetFieldIsVisible(MetaPath path, bool isVisible) => Text.Append(path.FullPath + " visible=" + isVisible + " ");
        }

        private sealed class FakeEvalContext : IEvalContext
        {
            private readonly FakeProperty[] properties;

            public FakeEvalContext(params FakeProperty[] properties)
            {
                this.properties = properties;
            }

            /// <summary>
            /// The lookup is by path only and editable is ignored. An unknown path gives null.
            /// </summary>
            public IEvalProperty GetProperty(MetaPath path, bool editable)
            {
                return properties.FirstOrDefault(p => p.Path.Equals(path));
            }

            public bool RecalculateDateOffsets { get; set; }
            public bool IsLoadWithDefaults { get; set; }
            public bool HasProcessed { get; set; }
            public bool ApplyDefaults => false;
            public IList<PolicyObligation> CollectedObligations { get; } = new List<PolicyObligation>();
            public bool? HasErrors => null;
            public bool? HasWarnings => null;
            public bool IsTriggeredByUser => false;
            public IEnumerable<Tuple<MetaPath, IEvalProperty>> AffectedProperties => Enumerable.Empty<Tuple<MetaPath, IEvalProperty>>();
            public void AddObligation(PolicyObligation obligation) => CollectedObligations.Add(obligation);
            /// <summary>
            /// These throw NotSupportedException, so a rule that calls them fails the test.
            /// </summary>
            public void RemoveObligations(Func<PolicyObligation, bool> predicate) => throw new NotSupportedException();
            public void SetRuntimeData(string key, object value) => throw new NotSupportedException();
            public object GetRuntimeData(string key, object value) => throw new NotSupportedException();
            public void Validate(MetaPath path, IList<PolicyObligation> obligations) => throw new NotSupportedException();
            public bool IsConflicted(Guid propertyDefinitionId) => false;
        }

        /// <summary>
        /// Runtime data is held per field, and a missing key reads as null, which the conflict test
        /// depends on.
        /// </summary>
        private sealed class FakeProperty : IEvalProperty
        {
            private readonly Dictionary<string, object> runtimeData = new Dictionary<string, object>();

            public FakeProperty(string path, params object[] values)
            {
                Path = path;
                CurrentValues = new ReadOnlyCollection<object>(values);
            }

            public bool Conflicted { get; set; }
            public MetaPath Path { get; }
            public ReadOnlyCollection<object> CurrentValues { get; set; }
            /// <summary>
            /// Both conflict flags follow Conflicted.
            /// </summary>
            public bool IsConflictUnresolved => Conflicted;
            public void SetRuntimeData(string key, object value) => runtimeData[key] = value;
            public object GetRuntimeData(string key) => runtimeData.TryGetValue(key, out var value) ? value : null;

            public bool NeedsUpdate { get; set; }
            public bool HasChanged => false;
            public bool IsEnabled { get; set; } = true;
            public bool IsVisible { get; set; } = true;
            public bool IsRequired { get; set; }
            public bool IsReadOnly { get; set; }
            public bool IsForceSelect { get; set; }
            public ReadOnlyCollection<Guid> DefaultValueIds => null;
            public ReadOnlyCollection<IKnownValue> KnownValues => null;
            public bool AllowUnknownValues { get; set; }
            public int MinimumSelections => 0;
            public int MaximumSelections => 1;
            public ReadOnlyCollection<object> OriginalValues => null;
            public ReadOnlyCollection<object> LastEnabledValues => null;
            public ReadOnlyCollection<object> PreviousValues => null;
            public bool ValuesAreFromUser { get; set; }
            public bool IsConflicted => Conflicted;
            public bool IsConflictResolved { get; set; }
            public bool IsValueEnabled(IKnownValue value) => throw new NotSupportedException();
            public void EnableValue(IKnownValue value) => throw new NotSupportedException();
            public void DisableValue(IKnownValue value) => throw new NotSupportedException();
            public bool ValuesMatch(object value1, object value2) => Equals(value1, value2);
            public bool ValuesMatch(IKnownValue knownValue, object valueToCheck) => throw new NotSupportedException();
            public IKnownValue GetKnownValue(object currentVal) => throw new NotSupportedException();
            public bool AllowsValue(object value) => throw new NotSupportedException();
            public bool ShouldCheckForDifferences(object currentValue, object originalValue) => throw new NotSupportedException();
        }
    }
}
