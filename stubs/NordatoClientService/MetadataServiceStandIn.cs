// Stand-in for the Nordato client service: the metadata service. Value sets and providers are
// empty; RMS requests succeed leaving the file as it is.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;
using Nordato.Wcf.Dialects;
using Nordato.Wcf.ServiceContracts;
using Nordato.Wcf.ServiceContracts.Metadata;

namespace Nordato.ClientService.StandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class MetadataServiceStandIn : CoreService, IMetadataService, ICoreService
    {
        private readonly Action<string> log;

        public MetadataServiceStandIn(Action<string> log)
        {
            this.log = log;
        }

        protected override string ServiceNamespace
        {
            get { return Version1.ServiceContractNamespaces.MetadataNamespace; }
        }

        protected override Dictionary<string, string> CompatibleNamespaces
        {
            get { return new Dictionary<string, string> { { this.ServiceNamespace, this.ServiceNamespace } }; }
        }

        bool ICoreService.Ping()
        {
            return CorePing.Ping(this, this.log);
        }

        public void ClearCaches()
        {
            this.log("MetadataService: ClearCaches");
        }

        public MetadataValueSetResponse GetValueSet(MetadataValueSetRequest valueSetRequest)
        {
            this.log(string.Format("MetadataService: GetValueSet {0}", valueSetRequest.ProviderId));
            return new MetadataValueSetResponse { RequestId = valueSetRequest.RequestId, ValueSet = new ProviderValueSet() };
        }

        public AvailableValueProvidersResponse GetAvailableProviders(AvailableValueProvidersRequest valueProviderRequest)
        {
            return new AvailableValueProvidersResponse { RequestId = valueProviderRequest.RequestId, ValueProviders = new List<ValueSetProviderTemplate>() };
        }

        public EncryptFileResponse ApplyRms(ApplyRmsRequest request)
        {
            return new EncryptFileResponse { RequestId = request.RequestId, ResultCode = EncryptionResultCode.Success, EncryptedFilePath = request.FilePath };
        }

        public DecryptFileResponse RemoveRms(RemoveRmsRequest request)
        {
            return new DecryptFileResponse { RequestId = request.RequestId, ResultCode = DecryptionResultCode.Success, DecryptedFilePath = request.FilePath };
        }

        public Nordato.Wcf.ServiceContracts.Metadata.GetCompatibilityResponse GetCompatibility(Nordato.Wcf.ServiceContracts.Metadata.GetCompatibilityRequest request)
        {
            var response = new Nordato.Wcf.ServiceContracts.Metadata.GetCompatibilityResponse();
            this.PopulateCompatibility(request, response);
            return response;
        }

        public RmsFilePropertiesResponse GetRmsProtectionInfo(RmsFilePropertiesRequest request)
        {
            return new RmsFilePropertiesResponse { RequestId = request.RequestId, ResultCode = RmsFilePropertiesResultCode.Success, HasRmsProtection = false };
        }
    }
}
