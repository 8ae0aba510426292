/*
 * One named setting inside a settings schema.
 */
namespace Nordato.Domain.Types.Api
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class SettingDefinition : DtoBase
    {
        /// <summary>
        /// The validation attributes require a whole-string match of SettingsSchema.NameRegEx, so
        /// "Timeout2" passes and "2Timeout" fails.
        /// </summary>
        [DataMember]
        [Required]
        [RegularExpression(
            SettingsSchema.NameRegEx,
            ErrorMessageResourceName = "InvalidSettingName",
            ErrorMessageResourceType = typeof(Nordato.Domain.Types.Properties.ErrorMessages))]
        public string Name { get; set; }
    }
}
