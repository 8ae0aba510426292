using System.Activities;
using System.Activities.Statements;
using System.Collections.ObjectModel;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Runtime.MetadataSystem.Controllers;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.MetadataSystem.Favorites;
using Xunit;

namespace Nordato.Runtime.Tests
{
    /// <summary>
    /// Behaviours are System.Activities trees; here they run through the System.Activities stand-in.
    /// </summary>
    public class BehaviorTests
    {
        /// <summary>
        /// Builds "if Classification contains value then …". Else is left for the caller to set.
        /// </summary>
        private static If WhenClassificationIs(string value, Activity then)
        {
            return new If(new FieldValuesContains<string> { TargetFieldPath = new InArgument<string>("Classification"), Value = new InArgument<string>(value) }) { Then = then };
        }

        [Fact]
        public void EvalContextProcessor_RunsTheFieldBehaviourOnChange()
        {
            // Comment becomes required only while Classification is "Confidential".
            var makeCommentRequired = WhenClassificationIs("Confidential", new OverrideSchemaItemDefinition { TargetFieldPath = new InArgument<string>("Comment"), IsRequired = OverrideBool.True });
            // The behaviour is attached as OnChange through TestSchema.Create's item callback.
            var schema = TestSchema.Create(item => item.BehaviorSettings = new SchemaItemBehaviorSettings { OnChange = makeCommentRequired });
            var container = new MetadataContainer(schema.SafeDefaultView);

            container.SetValue("Classification", "Public");
            // "Public" does not meet the condition, so Comment stays optional.
            Assert.False(container.Field("Comment").IsRequired);

            container.SetValue("Classification", "Confidential");
            // The change itself runs the behaviour. No other call is needed.
            Assert.True(container.Field("Comment").IsRequired);
        }

        [Fact]
        public void ConditionalDependencyReader_FindsValuesVisibleUnderTheirConditions()
        {
            var showReviewed = WhenClassificationIs("Confidential", new OverrideSchemaValueDefinition<string>
            {
                TargetFieldPath = new InArgument<string>("Comment"),
                TargetFieldValue = new InArgument<string>("Reviewed"),
                SetIsVisible = new InArgument<bool?>(true),
            });

            // The tree is walked once here, and later queries read what the walk found.
            var reader = BehaviorReader.StartVisiting<ConditionalDependencyReader>(showReviewed);

            Assert.True(reader.IsValueVisibleWhen("Comment", "Reviewed", Pairs("Classification", "Confidential")));
            Assert.False(reader.IsValueVisibleWhen("Comment", "Reviewed", Pairs("Classification", "Public")));
            Assert.False(reader.IsValueVisibleWhen("Comment", "Other", Pairs("Classification", "Confidential")));
            // A pair on Comment itself does not satisfy a condition on Classification.
            Assert.False(reader.IsValueVisibleWhen("Comment", "Reviewed", Pairs("Comment", "Reviewed")));
        }

        [Fact]
        public void ConditionalDependencyReader_ReadsValuesMadeVisibleInAnElseBlock()
        {
            // Then is null, so the value is made visible only in the Else branch.
            var behaviour = WhenClassificationIs("Confidential", null);
            behaviour.Else = new OverrideSchemaValueDefinition<string>
            {
                TargetFieldPath = new InArgument<string>("Comment"),
                TargetFieldValue = new InArgument<string>("Reviewed"),
                SetIsVisible = new InArgument<bool?>(true),
            };

            var reader = BehaviorReader.StartVisiting<ConditionalDependencyReader>(behaviour);

            // With no field values given, a value made visible in the Else branch still counts as
            // visible.
            Assert.True(reader.IsValueVisibleWhen("Comment", "Reviewed", new ObservableCollection<FieldPathAndValue>()));
        }

        private static ObservableCollection<FieldPathAndValue> Pairs(string path, string value)
        {
            return new ObservableCollection<FieldPathAndValue> { new FieldPathAndValue { Path = path, ValueAsText = value } };
        }
    }
}
