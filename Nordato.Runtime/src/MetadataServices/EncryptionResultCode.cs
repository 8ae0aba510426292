namespace Nordato.Runtime.MetadataServices {
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    
    
    [GeneratedCode( "System.Runtime.Serialization", "4.0.0.0" )]
    [DataContract(Name="EncryptionResultCode", Namespace="http://nordato.com/ent/ws/1/d/metadata")]
    public enum EncryptionResultCode {
        
        [EnumMember()]
        Success = 0,
        
        [EnumMember()]
        LicenseError = 1,
        
        [EnumMember()]
        ConfigurationError = 2,
        
        [EnumMember()]
        RequestError = 3,
        
        [EnumMember()]
        PolicyViolation = 4,
        
        [EnumMember()]
        PluginError = 5,
    }
}
