/*
 * Names the products and components of the suite, serialized by member name. Some members carry a
 * display text in a Description attribute, readable through DescriptionAttribute, and a subset
 * also carries the IncludeInAppSettingsList marker. Only members with EnumMember are contract
 * names; the aliases at the end reuse their targets' numbers.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public enum NordatoProduct
    {
        [EnumMember]
        None,

        [EnumMember]
        Admin,

        /// <summary>
        /// Eca is set to 3, so the value 2 belongs to no member.
        /// </summary>
        [EnumMember]
        [Description("NORDATO Enterprise Policy Service")]
        [IncludeInAppSettingsList]
        Eca = 3,

        /// <summary>
        /// SharePoint is set to 5, skipping 4. Each later member counts on from there, from Tco = 6
        /// up to Tcm = 21.
        /// </summary>
        [EnumMember]
        [IncludeInAppSettingsList]
        SharePoint = 5,


        [EnumMember]
        [Description("NORDATO Classification for Office")]
        [IncludeInAppSettingsList]
        Tco,

        [EnumMember]
        [Description("NORDATO Classification for Microsoft Excel")]
        [IncludeInAppSettingsList]
        TcoExcel,

        [EnumMember]
        [Description("NORDATO Classification for Microsoft PowerPoint")]
        [IncludeInAppSettingsList]
        TcoPowerpoint,

        [EnumMember]
        [Description("NORDATO Classification for Microsoft Word")]
        [IncludeInAppSettingsList]
        TcoWord,

        [EnumMember]
        [Description("NORDATO Classification for Desktop")]
        [IncludeInAppSettingsList]
        Tcd,

        [EnumMember]
        [Description("NORDATO Metadata Infrastructure")]
        [IncludeInAppSettingsList]
        Tmi,

        [EnumMember]
        [Description("NORDATO Message Classification for Outlook")]
        [IncludeInAppSettingsList]
        Tmc,

        [EnumMember]
        [Description("Outlook Web Access")]
        [IncludeInAppSettingsList]
        Owa,

        [EnumMember]
        [IncludeInAppSettingsList]
        Mobile,

        [EnumMember]
        AuditLogServiceClient,

        
        [EnumMember] AuditLogServiceServer,

        [EnumMember]
        [Description("NORDATO Metadata Service")]
        Tms,

        [EnumMember]
        System,
        
        [EnumMember]
        MasterFeature,

        [EnumMember]
        [Description("NORDATO Illuminate")]
        [IncludeInAppSettingsList]
        Bulk,

        [EnumMember]
        [Description("NORDATO Classification for Mobile")]
        [IncludeInAppSettingsList]
        Tcm,

        // Other names callers use for the products above; each has the value of the product it
        // names and is not a data contract member, so these names are never serialized.
        TCO = Tco,
        TCOExcel = TcoExcel,
        TCOPowerPoint = TcoPowerpoint,
        TCOWord = TcoWord,
        /// <summary>
        /// TcoPowerPoint and TcoPowerpoint differ only in case and share the value 8, so Enum.Parse
        /// accepts either spelling. When several names share a value, Enum.ToString and
        /// Enum.GetName may return any of them, so don't rely on the name read back from a value.
        /// </summary>
        TcoPowerPoint = TcoPowerpoint,
        TCD = Tcd,
        TCM = Tcm,
        TMC = Tmc,
        TMI = Tmi,
        TMS = Tms,
        ECA = Eca,
        AuditLogClient = AuditLogServiceClient,
        AuditLogServer = AuditLogServiceServer,
        ClientOfficeExcel = TcoExcel,
        ClientOfficePowerPoint = TcoPowerpoint,
        ClientOfficeWord = TcoWord,
        PolicyEnforcementClient = Tcd,
        PolicyDecisionPoint = Eca,
        ExchangeCore = Eca,
        ApprovalServer = Tcm,
        /// <summary>
        /// ApprovalClient and Tbc both have value 20, the same as Bulk.
        /// </summary>
        ApprovalClient = Bulk,
        Tbc = Bulk,
        LogServiceClient = AuditLogServiceClient,
        LogServiceServer = AuditLogServiceServer,
        MetadataSystem = Tmi,
        PEP = MasterFeature,
        MasterService = MasterFeature
    }
}
