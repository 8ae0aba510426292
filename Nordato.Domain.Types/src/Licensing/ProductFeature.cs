/*
 * Defines the fixed set of licensable product features as GUID-keyed singletons, and the lookups
 * over them. As the type initializer runs, each public static readonly field calls
 * RegisterProductFeature with a string from the nested Ids class. That call parses the string and
 * appends the new instance to a shared static list, which is created on first use. GetAll exposes
 * that list, Parse and IsDefined search it by GUID, and Description uses reflection to map an
 * instance back to the name of the static field holding the same GUID. Equality, hashing and
 * ToString all depend on the GUID alone, so a deserialized copy with the same Value equals the
 * registered instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Reflection;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/licensing")]
    public class ProductFeature
    {
        #region Private Fields

        /// <summary>
        /// Shared registry, filled by RegisterProductFeature during static initialization. It has
        /// no initializer, so it stays null until FeatureList creates it on the first registration.
        /// Static initializers run in declaration order, so any initializer added here must stay
        /// textually above the feature fields; one placed below them would replace the list they
        /// had already filled.
        /// </summary>
        private static IList<ProductFeature> featureList;
        /// <summary>
        /// Backing GUID. RegisterProductFeature writes it directly, which bypasses the write-once
        /// check in the Value setter.
        /// </summary>
        private Guid value;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// The only state this type serializes, so it alone identifies a feature across the wire
        /// and in Equals, GetHashCode and ToString.
        /// </summary>
        [DataMember]
        public Guid Value
        {
            get
            {
                return value;
            }
            set
            {
                // Assignment is allowed only while the field still holds Guid.Empty, so a
                // serializer or object initializer can set it once. After a non-empty GUID is
                // stored, any later assignment throws, even one repeating the same GUID. For
                // example, setting X and then X again throws on the second set.
                if (this.value != Guid.Empty)
                {
                    throw new InvalidOperationException("Value cannot be changed once it is set");
                }
                this.value = value;
            }
        }

        /// <summary>
        /// Excluded from serialization, so an instance rebuilt by the serializer reports false here
        /// even for a custom feature. Parse(feature.ToString()) returns the registered instance,
        /// which carries the real flag.
        /// </summary>
        [IgnoreDataMember]
        public bool IsCustomFeature { get; set; }

        #endregion Public Properties

        #region Private Properties
        /// <summary>
        /// Lazy accessor, referenced only by RegisterProductFeature; it creates the list on its
        /// first call. Every later call returns that same list.
        /// </summary>
        private static IList<ProductFeature> FeatureList
        {
            get
            {
                if (featureList == null)
                {
                    featureList = new List<ProductFeature>();
                }
                return featureList;
            }
        }

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// Returns the live registry itself, so anything a caller adds or removes changes what
        /// Parse, IsDefined and later GetAll calls see. Reading the static field triggers the type
        /// initializer first, so every feature field below is registered by then. Entries appear in
        /// the textual order of those fields.
        /// </summary>
        public static IList<ProductFeature> GetAll()
        {
            return featureList;
        }

        /// <summary>
        /// Guid.Parse accepts upper- or lower-case hex, so the mixed-case Ids strings and the
        /// lower-case output of ToString all find the same entry. For example,
        /// Parse(ProductFeature.Redaction.ToString()) returns the Redaction instance. A null string
        /// throws ArgumentNullException and a malformed one throws FormatException. A well-formed
        /// GUID that is not registered yields null. The lookup is a linear scan of the registry.
        /// </summary>
        public static ProductFeature Parse(string productFeatureId)
        {
            Guid productFeaturGuid = Guid.Parse(productFeatureId);
            return GetAll().FirstOrDefault(definedFeature => definedFeature.value == productFeaturGuid);
        }

        /// <summary>
        /// True only when Parse finds a registered entry. Exceptions from Guid.Parse are not
        /// caught, so a malformed id throws instead of returning false.
        /// </summary>
        public static bool IsDefined(string productFeatureId)
        {
            return Parse(productFeatureId) != null;
        }

        /// <summary>
        /// Walks the public static fields of ProductFeature, which are exactly the feature fields
        /// below: the registry is private, and the Ids constants belong to the nested class.
        /// Returns the name of the first field whose instance has the same GUID, or null when none
        /// matches. The name comes from the field, not the Ids constant. For the feature built from
        /// Ids.FileOperation it returns "FileOperations", and for Ids.MetaDataSDK it returns
        /// "MetaDataSdk". Passing null throws NullReferenceException on the first comparison.
        /// </summary>
        public static string Description(ProductFeature productFeature)
        {
            string name = null;
            //use reflection for instance GetType doesn't load all the other groups types.
            Type t = typeof(ProductFeature);
            FieldInfo[] fis = t.GetFields(BindingFlags.Public | BindingFlags.Static);
            for (int i = 0; i < fis.Length; i++)
            {
                // The cast holds only because every public static field of this class is a
                // ProductFeature. Adding a public static field of another type would make this
                // line throw InvalidCastException. For static fields, GetValue ignores the object
                // it is given.
                if (productFeature.Value == ((ProductFeature)fis[i].GetValue(t)).Value)
                {
                    name = fis[i].Name;
                    break;
                }
            }
            return name;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Compares only the GUIDs, so a deserialized instance equals its registered counterpart.
        /// IsCustomFeature is not compared. Null or any object that is not a ProductFeature gives
        /// false.
        /// </summary>
        public override bool Equals(object otherObject)
        {
            bool equal = false;

            ProductFeature otherProductFeature;
            if ((otherProductFeature = otherObject as ProductFeature) != null)
            {
                equal = value == otherProductFeature.value;
            }

            return equal;
        }

        /// <summary>
        /// Hashes the same GUID that Equals compares, so equal features land in the same bucket of
        /// a set or dictionary. An instance whose Value is assigned after insertion changes its
        /// hash, and the collection would then no longer find it.
        /// </summary>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        /// <summary>
        /// Builds an instance with the backing field set directly and appends it to the registry.
        /// It is called only from the static field initializers, so registration order equals field
        /// order. A malformed constant would make Guid.Parse throw inside the type initializer.
        /// Every later use of ProductFeature would then throw TypeInitializationException.
        /// </summary>
        private static ProductFeature RegisterProductFeature(string guid)
        {
            ProductFeature productFeature = new ProductFeature { value = Guid.Parse(guid) };
            FeatureList.Add(productFeature);
            return productFeature;
        }

        /// <summary>
        /// Registers first, then marks the instance as custom. The list holds that same reference,
        /// so GetAll and Parse return it already flagged.
        /// </summary>
        private static ProductFeature RegisterProductFeature(string guid, bool isCustomFeature)
        {
            ProductFeature productFeature = RegisterProductFeature(guid);
            productFeature.IsCustomFeature = isCustomFeature;
            return productFeature;
        }

        /// <summary>
        /// Uses the default Guid format, lower-case hex with hyphens, which Parse accepts back;
        /// this is how a feature can be turned into a string and looked up again.
        /// </summary>
        public override string ToString()
        {
            return value.ToString();
        }

        #endregion Private Methods

        #region Public Fields

        /// <summary>
        /// The fields passing true are the custom features; the rest keep IsCustomFeature false.
        /// Adding a feature takes an Ids constant plus a field here. Without the field, the feature
        /// is invisible to GetAll, Parse and Description.
        /// </summary>
        public static readonly ProductFeature TmcWeb = RegisterProductFeature(ProductFeature.Ids.TmcWeb, true);

        public static readonly ProductFeature Google = RegisterProductFeature(ProductFeature.Ids.Google, true);

        public static readonly ProductFeature EnableExternalProcessing = RegisterProductFeature(ProductFeature.Ids.EnableExternalProcessing, true);

        public static readonly ProductFeature AgimoParser = RegisterProductFeature(ProductFeature.Ids.AgimoParser);
        /// <summary>
        /// The field name and the Ids constant name differ here only in casing. Description reports
        /// the field name.
        /// </summary>
        public static readonly ProductFeature MetaDataSdk = RegisterProductFeature(ProductFeature.Ids.MetaDataSDK);
        public static readonly ProductFeature ApplyAdvancedHeaderFooter = RegisterProductFeature(ProductFeature.Ids.ApplyAdvancedHeaderFooter);
        public static readonly ProductFeature ApplyDocumentMarkings = RegisterProductFeature(ProductFeature.Ids.ApplyDocumentMarkings);
        public static readonly ProductFeature ApplyHtmlHeaderFooter = RegisterProductFeature(ProductFeature.Ids.ApplyHtmlHeaderFooter);
        public static readonly ProductFeature ApplyWatermark = RegisterProductFeature(ProductFeature.Ids.ApplyWatermark);
        public static readonly ProductFeature AttachmentChecking = RegisterProductFeature(ProductFeature.Ids.AttachmentChecking);
        public static readonly ProductFeature AttachmentMetadataChecking = RegisterProductFeature(ProductFeature.Ids.AttachmentMetadataChecking);
        public static readonly ProductFeature AuditToNordatoServer = RegisterProductFeature(ProductFeature.Ids.AuditToNordatoServer);
        public static readonly ProductFeature AuditingToMcAfee = RegisterProductFeature(ProductFeature.Ids.AuditingToMcAfee);
        public static readonly ProductFeature AuditingToSyslog = RegisterProductFeature(ProductFeature.Ids.AuditingToSyslog);
        public static readonly ProductFeature AutoClassify = RegisterProductFeature(ProductFeature.Ids.AutoClassify);
        public static readonly ProductFeature AutoClassifyLearning = RegisterProductFeature(ProductFeature.Ids.AutoClassifyLearning);
        public static readonly ProductFeature BccAuditing = RegisterProductFeature(ProductFeature.Ids.BccAuditing);
        public static readonly ProductFeature BodyTaggingMarkings = RegisterProductFeature(ProductFeature.Ids.BodyTaggingMarkings);
        public static readonly ProductFeature ClassificationAlert = RegisterProductFeature(ProductFeature.Ids.ClassificationAlert);
        public static readonly ProductFeature ClassifyInboundEmail = RegisterProductFeature(ProductFeature.Ids.ClassifyInboundEmail);
        public static readonly ProductFeature ClassifyOutlookCalendarItem = RegisterProductFeature(ProductFeature.Ids.ClassifyOutlookCalendarItem);
        public static readonly ProductFeature ClassifyOutlookTasks = RegisterProductFeature(ProductFeature.Ids.ClassifyOutlookTasks);
        public static readonly ProductFeature ContentReview = RegisterProductFeature(ProductFeature.Ids.ContentReview);
        public static readonly ProductFeature ContentValidation = RegisterProductFeature(ProductFeature.Ids.ContentValidation);
        public static readonly ProductFeature ContentValidationRedaction = RegisterProductFeature(ProductFeature.Ids.ContentValidationRedaction);
        public static readonly ProductFeature CustomPrinting = RegisterProductFeature(ProductFeature.Ids.CustomPrinting, true);
        public static readonly ProductFeature CloudStorage = RegisterProductFeature(ProductFeature.Ids.CloudStorage, true);
        public static readonly ProductFeature CustomXHeader = RegisterProductFeature(ProductFeature.Ids.CustomXHeader);
        public static readonly ProductFeature CustomizableHelpTooltips = RegisterProductFeature(ProductFeature.Ids.CustomizableHelpTooltips);
        public static readonly ProductFeature DynamicFunctionActiveDirectoryGetAttribute = RegisterProductFeature(ProductFeature.Ids.DynamicFunctionActiveDirectoryGetAttribute);
        public static readonly ProductFeature DynamicFunctionAlternateActiveDirectoryGetAttribute = RegisterProductFeature(ProductFeature.Ids.DynamicFunctionAlternateActiveDirectoryGetAttribute);
        public static readonly ProductFeature DynamicFunctionAlternateActiveDirectoryHasGroup = RegisterProductFeature(ProductFeature.Ids.DynamicFunctionAlternateActiveDirectoryHasGroup);
        public static readonly ProductFeature DynamicFunctionAlternateActiveDirectoryIsOnline = RegisterProductFeature(ProductFeature.Ids.DynamicFunctionAlternateActiveDirectoryIsOnline);
        public static readonly ProductFeature DynamicFunctionActiveDirectoryHasGroup = RegisterProductFeature(ProductFeature.Ids.DynamicFunctionActiveDirectoryHasGroup);
        public static readonly ProductFeature DynamicFunctionActiveDirectoryIsOnline = RegisterProductFeature(ProductFeature.Ids.DynamicFunctionActiveDirectoryIsOnline);
        public static readonly ProductFeature DynamicFunctionGetTextFromFile = RegisterProductFeature(ProductFeature.Ids.DynamicFunctionGetTextFromFile);
        public static readonly ProductFeature DynamicFunctionCustomDynamicFunction = RegisterProductFeature(ProductFeature.Ids.DynamicFunctionCustomDynamicFunction);
        public static readonly ProductFeature DynamicLabels = RegisterProductFeature(ProductFeature.Ids.DynamicLabels);
        public static readonly ProductFeature Favorites = RegisterProductFeature(ProductFeature.Ids.Favorites);
        public static readonly ProductFeature FileOperations = RegisterProductFeature(ProductFeature.Ids.FileOperation);
        public static readonly ProductFeature FipsCompliantEncryption = RegisterProductFeature(ProductFeature.Ids.FipsCompliantEncryption);
        public static readonly ProductFeature FlotParser = RegisterProductFeature(ProductFeature.Ids.FlotParser);
        public static readonly ProductFeature GuidedClassificationControlsSeven = RegisterProductFeature(ProductFeature.Ids.GuidedClassificationControlsSeven);
        public static readonly ProductFeature GuidedClassificationControlsTwo = RegisterProductFeature(ProductFeature.Ids.GuidedClassificationControlsTwo);
        public static readonly ProductFeature GuidedClassificationControlsUnlimited = RegisterProductFeature(ProductFeature.Ids.GuidedClassificationControlsUnlimited);
        public static readonly ProductFeature GuidedClassificationDateTimeControls = RegisterProductFeature(ProductFeature.Ids.GuidedClassificationDateTimeControls);
        public static readonly ProductFeature HideNordatoLogo = RegisterProductFeature(ProductFeature.Ids.HideNordatoLogo, true);
        public static readonly ProductFeature OneClickClassification = RegisterProductFeature(ProductFeature.Ids.OneClickClassification);
        public static readonly ProductFeature PortionMarking = RegisterProductFeature(ProductFeature.Ids.PortionMarking);
        public static readonly ProductFeature RecipientAlert = RegisterProductFeature(ProductFeature.Ids.RecipientAlert);
        public static readonly ProductFeature Redaction = RegisterProductFeature(ProductFeature.Ids.Redaction);
        public static readonly ProductFeature RmsIntegration = RegisterProductFeature(ProductFeature.Ids.RmsIntegration);
        public static readonly ProductFeature SMimeSupport = RegisterProductFeature(ProductFeature.Ids.SMimeSupport);
        public static readonly ProductFeature SchemaItemValueChangeBehaviors = RegisterProductFeature(ProductFeature.Ids.SchemaItemValueChangeBehaviors);
        public static readonly ProductFeature Justification = RegisterProductFeature(ProductFeature.Ids.Justification);
        public static readonly ProductFeature SubjectLineMarking = RegisterProductFeature(ProductFeature.Ids.SubjectLineMarking);
        public static readonly ProductFeature TaskPaneAlert = RegisterProductFeature(ProductFeature.Ids.TaskPaneAlert);
        public static readonly ProductFeature TmiMetadata = RegisterProductFeature(ProductFeature.Ids.TmiMetadata);
        public static readonly ProductFeature TrustedDomains = RegisterProductFeature(ProductFeature.Ids.TrustedDomains);
        public static readonly ProductFeature VisualMarkingPreview = RegisterProductFeature(ProductFeature.Ids.VisualMarkingPreview);
        public static readonly ProductFeature WarnPrevent = RegisterProductFeature(ProductFeature.Ids.WarnPrevent);
        /// <summary>
        /// Inside the class, Ids resolves to the same nested constant class as the qualified
        /// ProductFeature.Ids used on the other lines.
        /// </summary>
        public static readonly ProductFeature ActiveDirectory = RegisterProductFeature(Ids.ActiveDirectory);
        public static readonly ProductFeature MultipleOverlayIcons = RegisterProductFeature(Ids.MultipleOverlayIcons);
        public static readonly ProductFeature DynamicPropertyCombineMultiSelect = RegisterProductFeature(ProductFeature.Ids.DynamicPropertyCombineMultiSelect);
        public static readonly ProductFeature OutlookCategories = RegisterProductFeature(ProductFeature.Ids.OutlookCategories);
        public static readonly ProductFeature TrustedLabels = RegisterProductFeature(ProductFeature.Ids.TrustedLabels);
        public static readonly ProductFeature SignedTrustedLabels = RegisterProductFeature(ProductFeature.Ids.SignedTrustedLabels);
        public static readonly ProductFeature DocumentCustomProperties = RegisterProductFeature(ProductFeature.Ids.DocumentCustomProperties);
        public static readonly ProductFeature DocumentInspectorAction = RegisterProductFeature(ProductFeature.Ids.DocumentInspectorAction);
        public static readonly ProductFeature OnPrintEvent = RegisterProductFeature(ProductFeature.Ids.OnPrintEvent);
        public static readonly ProductFeature OnNewDocumentEvent = RegisterProductFeature(ProductFeature.Ids.OnNewDocumentEvent);
        public static readonly ProductFeature CustomIcons = RegisterProductFeature(ProductFeature.Ids.CustomIcons);
        public static readonly ProductFeature NewMessageEvent = RegisterProductFeature(ProductFeature.Ids.NewMessageEvent);
        public static readonly ProductFeature ClassificationChangeEvent = RegisterProductFeature(ProductFeature.Ids.ClassificationChangeEvent);
        public static readonly ProductFeature CheckPolicyEvent = RegisterProductFeature(ProductFeature.Ids.CheckPolicyEvent);
        public static readonly ProductFeature UserOptInProperty = RegisterProductFeature(ProductFeature.Ids.UserOptInProperty);
        public static readonly ProductFeature BrandingKit = RegisterProductFeature(ProductFeature.Ids.BrandingKit);
        public static readonly ProductFeature SaveAsEvent = RegisterProductFeature(ProductFeature.Ids.SaveAsEvent);
        public static readonly ProductFeature MetadataPluginAds = RegisterProductFeature(ProductFeature.Ids.MetadataPluginAds);
        public static readonly ProductFeature MetadataPluginOffice2003 = RegisterProductFeature(ProductFeature.Ids.MetadataPluginOffice2003);
        public static readonly ProductFeature MetadataPluginOffice2003Properties = RegisterProductFeature(ProductFeature.Ids.MetadataPluginOffice2003Properties);
        public static readonly ProductFeature MetadataPluginOpc = RegisterProductFeature(ProductFeature.Ids.MetadataPluginOpc);
        public static readonly ProductFeature MetadataPluginOpcProperties = RegisterProductFeature(ProductFeature.Ids.MetadataPluginOpcProperties);
        public static readonly ProductFeature MetadataPluginPdf = RegisterProductFeature(ProductFeature.Ids.MetadataPluginPdf);
        public static readonly ProductFeature MetadataPluginPdfProperties = RegisterProductFeature(ProductFeature.Ids.MetadataPluginPdfProperties);
        public static readonly ProductFeature MultimediaEmbeddedMetadataPlugin = RegisterProductFeature(ProductFeature.Ids.MultimediaEmbeddedMetadataPlugin);
        public static readonly ProductFeature ImagingEmbeddedMetadataPlugin = RegisterProductFeature(ProductFeature.Ids.ImagingEmbeddedMetadataPlugin);
        public static readonly ProductFeature MetadataPluginMsg = RegisterProductFeature(ProductFeature.Ids.MetadataPluginMsg);
        public static readonly ProductFeature MetadataPluginDigitalGuardianClassification = RegisterProductFeature(ProductFeature.Ids.MetadataPluginDigitalGuardianClassification);
        public static readonly ProductFeature MetadataPluginDigitalGuardianUserClassification = RegisterProductFeature(ProductFeature.Ids.MetadataPluginDigitalGuardianUserClassification);
        public static readonly ProductFeature MetadataPluginFCI = RegisterProductFeature(ProductFeature.Ids.MetadataPluginFCI);
        public static readonly ProductFeature MetadataPluginMcAfee = RegisterProductFeature(ProductFeature.Ids.MetadataPluginMcAfee);
        public static readonly ProductFeature FieldAppearanceType = RegisterProductFeature(ProductFeature.Ids.FieldAppearanceType);
        public static readonly ProductFeature SchemaMapping = RegisterProductFeature(ProductFeature.Ids.SchemaMapping);
        public static readonly ProductFeature SetDocumentServerProperties = RegisterProductFeature(ProductFeature.Ids.SetDocumentServerProperties);
        public static readonly ProductFeature UserProperties = RegisterProductFeature(ProductFeature.Ids.UserProperties);
        public static readonly ProductFeature GuidedClassificationControlsFifteen = RegisterProductFeature(ProductFeature.Ids.GuidedClassificationControlsFifteen);
        /// <summary>
        /// Currently the last registration, so it is the last entry of GetAll. Fields added after
        /// it are appended in their textual order.
        /// </summary>
        public static readonly ProductFeature SystemNotification = RegisterProductFeature(ProductFeature.Ids.SystemNotification, true);
        #endregion Public Fields

        #region Public Structs
        /// <summary>
        /// Constants are compiled into the code that references them, so callers in other
        /// assemblies must be rebuilt when a value here changes. Each string is parsed into a GUID
        /// once, by RegisterProductFeature, and letter case makes no difference to the result.
        /// </summary>
        public static class Ids
        {
            public const string TmcWeb = "BA010A28-D465-4F97-9953-37FC69F0DADF";

            public const string Google = "CA90C938-F5EC-43C7-9EC3-05D72DD45548";

            public const string MetaDataSDK = "ddd196ab-9c4d-438e-ade8-1eedf11c0464";

            public const string AgimoParser = "835999df-0fb5-4bae-a1ab-961283d8735c";

            public const string ApplyAdvancedHeaderFooter = "9d4978b2-cf1b-4679-a36c-6a539c17a28e";

            public const string ApplyDocumentMarkings = "65dee299-916a-4d8c-a386-a41f87844cd4";

            public const string ApplyHtmlHeaderFooter = "a2cc2266-041f-4167-8cde-c2bbe7809c60";

            public const string EnableExternalProcessing = "b008d7c1-1faa-4f42-aa28-a927701316b3";

            public const string ApplyWatermark = "f150e75f-7a6e-4a09-a48d-d8dd0068fa31";

            public const string AttachmentChecking = "3778c93b-f976-4c64-9f14-c72cd64fa21e";

            public const string AttachmentMetadataChecking = "26ad4a0e-8716-4052-b702-81025e589f81";

            public const string AuditToNordatoServer = "4b8ddb0e-7ffb-467c-a684-b8eb26dd612e";

            public const string AuditingToMcAfee = "2fca3686-9e69-4f30-b696-2d45173540cb";

            public const string AuditingToSyslog = "7d36db9e-f420-43bb-ad61-4cc62fbeecc5";

            public const string AutoClassify = "852a7e71-1f8b-49da-a2a9-a27b4917ce8a";

            public const string AutoClassifyLearning = "2158ee0c-86c6-4db5-802d-626d3397d3c6";

            public const string BccAuditing = "e381a71f-4f6d-4943-ad5e-c330e8213a10";

            public const string BodyTaggingMarkings = "6b66b505-ffcf-4081-8ae8-8b60e9c06bb7";

            public const string ClassificationAlert = "3c6d04b1-f479-41d8-bda5-7588a4ca7403";

            public const string ClassifyInboundEmail = "cf092b49-9514-43cc-b63a-e70120c8f71c";

            public const string ClassifyOutlookCalendarItem = "d2b51038-bb2f-4689-a118-08b891890973";

            public const string ClassifyOutlookTasks = "84ceb1f0-9d95-4155-8142-02c5ddfe8350";

            public const string ContentReview = "37c86c36-ce85-434f-b876-cd948e17f3af";

            public const string ContentValidation = "acf3ada6-acaa-495f-95e1-80835f5f7cf9";

            public const string ContentValidationRedaction = "b2757d67-5d26-43a1-89f0-db107479e314";

            public const string CustomPrinting = "685dafe9-385c-4c28-b4ac-867e059fd4cd";

            public const string CloudStorage = "c23b05bf-a7ad-4e29-bcbe-fc82cbbc462b";

            public const string CustomXHeader = "ab40fd2d-1adc-4a0e-a11c-4de8d07062b7";

            public const string CustomizableHelpTooltips = "894014b2-7600-4231-a4c1-baef1a3967e7";

            public const string DynamicFunctionActiveDirectoryGetAttribute = "287a531b-37cb-426e-8885-eff74b60ede8";

            public const string DynamicFunctionAlternateActiveDirectoryGetAttribute = "c271da54-f861-4059-b833-104563409e4a";

            public const string DynamicFunctionAlternateActiveDirectoryHasGroup = "e28682b7-7428-4ff2-b1ad-6319c5417935";

            public const string DynamicFunctionAlternateActiveDirectoryIsOnline = "0db4d9e6-9831-44bf-ba5a-056f981d854d";

            public const string DynamicFunctionActiveDirectoryHasGroup = "8481a04d-ce8c-4be5-b61c-622c3b9a88c7";

            public const string DynamicFunctionActiveDirectoryIsOnline = "7ffb48b5-80cd-4ce0-bf6f-f00d857cf4db";

            public const string DynamicFunctionGetTextFromFile = "9866970a-5ff1-43df-85bb-09a7ad7b9d29";

            /// <summary>
            /// Written in upper case like a few other constants; Guid.Parse and Guid equality treat
            /// it the same as the lower-case form.
            /// </summary>
            public const string DynamicFunctionCustomDynamicFunction = "80E1DA69-992A-44AA-9FBD-AE2F40705F33";

            public const string DynamicLabels = "65df9642-6132-41a8-b126-44dbf53d0afb";

            public const string Favorites = "7e538435-c253-49e1-9e96-4a31f459b21e";

            public const string FileOperation = "4374b07d-3bb0-439f-bd02-c2dad140d789";

            public const string FipsCompliantEncryption = "4309173c-8a16-4d64-bc0d-bda7c7d05f95";

            public const string FlotParser = "dd34c007-db4e-4406-9886-add3f0dfd417";

            public const string GuidedClassificationControlsSeven = "e4b42ca5-77d7-4fd9-8730-2f9e4a9794f3";

            public const string GuidedClassificationControlsTwo = "fd0e1c14-2696-4785-b4b0-94d21c4ee51e";

            public const string GuidedClassificationControlsUnlimited = "896d355c-6e1e-489b-84f8-a4764bf8d2cb";

            public const string GuidedClassificationDateTimeControls = "4b8e28ef-cf2f-4681-b15c-88f95a5fd128";

            public const string HideNordatoLogo = "adc08a94-9c92-4ebd-a6c5-2bd4258b9bdd";

            public const string OneClickClassification = "eca52a5e-dcfc-4f18-8c7d-0e1efd2dbf7c";

            public const string PortionMarking = "90d483f4-fa66-47bf-81c0-463ca4178fc3";

            public const string RecipientAlert = "6ba2f096-3bd2-4e89-bf79-f7330cb5f75b";

            public const string Redaction = "eb73f104-9753-475a-ac79-7d4b885efc15";

            public const string RmsIntegration = "8b4db695-8e39-4c1e-97b0-ebe8485737a2";

            public const string SMimeSupport = "2bb4d7f5-48d0-4f95-b407-c589b4e98ac4";

            public const string SchemaItemValueChangeBehaviors = "6b2b0b14-cd8d-49b8-9269-310e3a5be4c1";

            public const string Justification = "b0496a12-f83f-480d-a45b-57eaa79765bd";

            public const string SubjectLineMarking = "b06f6c82-6d00-425f-859a-3c1a20481ef3";

            public const string TaskPaneAlert = "a09ecad1-7e8f-4e4c-a5ad-148e929e52f0";

            public const string TmiMetadata = "7f346b43-0b57-4722-8b99-6a5f50572ed2";

            public const string TrustedDomains = "76e56977-3476-4997-b2ab-403e43b51269";

            public const string VisualMarkingPreview = "6ffd161e-d8d2-4159-a0bb-9934c256e780";

            public const string WarnPrevent = "bf0ec2fc-f2d2-470e-b2be-ec6deb57b540";

            public const string ActiveDirectory = "dadba6fb-2532-4261-a283-a36d7e9554e7";

            public const string MultipleOverlayIcons = "12fbc8f2-6000-42a3-b021-93c369ecfb7c";

            public const string DynamicPropertyCombineMultiSelect = "d1541938-ed50-416a-9d27-9828ca461e9d";

            public const string OutlookCategories = "bac02099-b586-41d4-9a14-1ce5169294a4";

            public const string TrustedLabels = "2c71d9b8-b066-4bfd-96a2-b5afca7d776b";

            public const string SignedTrustedLabels = "08a8cc2b-368f-419e-a283-a6c33fb7bec6";

            public const string DocumentCustomProperties = "9c7e952c-1003-44a2-ae5f-249bf6bb9c6f";

            public const string DocumentInspectorAction = "30970041-5a72-42b8-954a-a9765c13c341";

            public const string OnPrintEvent = "175618b0-424f-4ca7-9179-7dca93ce7631";

            public const string OnNewDocumentEvent = "4451c0dc-a806-41a2-b8ae-90890edcb8fe";

            public const string SaveAsEvent = "e1f5f58e-d7e4-493a-876a-88fac0efef56";

            public const string CustomIcons = "271fd22c-7544-44a3-a73e-e17ce740b340";

            public const string NewMessageEvent = "ae8c3a16-ce96-4538-8ff9-fde547d63fca";

            public const string ClassificationChangeEvent = "aaf4d9ee-21f7-4bd8-a135-01bae4f61ce4";

            public const string CheckPolicyEvent = "d880931c-cd7a-4a28-b847-a7598023cd6e";

            public const string UserOptInProperty = "36d651c1-2185-4097-b7fb-763411335920";

            public const string BrandingKit = "74009829-e172-49ba-a0a4-d9fd6740d873";

            public const string MetadataPluginAds = "61a90261-cb2b-44d7-a207-8f4ce63a4ea9";

            public const string MetadataPluginOffice2003 = "5cd8d01b-11cd-4528-b171-155fea0476fa";

            public const string MetadataPluginOffice2003Properties = "589b9a9a-95f0-4318-a231-4e9e0e413677";

            public const string MetadataPluginOpc = "fd7fe78c-8192-426e-9870-f5b493928e63";

            public const string MetadataPluginOpcProperties = "c6b82909-7b7d-4d9a-8429-a9bf9264f442";

            public const string MetadataPluginPdf = "cee6f7c2-5964-4954-9f60-2b14850a52cf";

            public const string MetadataPluginPdfProperties = "861a6d35-25ca-4fab-93c1-bd349a703756";

            public const string MultimediaEmbeddedMetadataPlugin = "4c4d2e87-e51f-4f4e-a39e-de161560ed38";

            public const string ImagingEmbeddedMetadataPlugin = "09C96557-009F-497D-A315-BCCA60EE1F74";

            public const string MetadataPluginMsg = "2517a3f5-c5ae-432a-ba2b-573f197ee8bd";

            public const string MetadataPluginDigitalGuardianClassification = "c1fec620-817d-437c-87ac-067b188ae419";

            public const string MetadataPluginDigitalGuardianUserClassification = "4a0e0d64-065e-4d57-8928-7271e81ed4cd";

            public const string MetadataPluginFCI = "bee62ec9-391f-4026-b6c6-a04365b38242";

            public const string MetadataPluginMcAfee = "7a09d190-3aab-492e-9086-396af32797ac";

            public const string FieldAppearanceType = "0ae3bbc9-019c-4dcc-ba8b-b56eea0500f5";

            public const string SchemaMapping = "525ad21b-112b-444e-ab13-7489fce68a21";

            /// <summary>
            /// Declared here before SetDocumentServerProperties but registered after it, because
            /// registry order follows the field declarations, not this class.
            /// </summary>
            public const string UserProperties = "98785B24-98B3-4804-AF8C-D4B1C22C6D08";

            public const string SetDocumentServerProperties = "0a036ed8-7ec0-4add-906e-5fa43560a472";

            public const string GuidedClassificationControlsFifteen = "07179ca9-6e5f-4a83-91f0-ef4cd81b3c8f";

            /// <summary>
            /// Paired with the SystemNotification field, which registers it as a custom feature.
            /// </summary>
            public const string SystemNotification = "e5673639-6964-4793-b165-981ef6262955";
        #endregion Public Structs
        }
    }
}
