using AutoMapper;
using log4net;
using GlobalConfigContainer = Nordato.Domain.Client.Entities.GlobalConfigContainer;
using Nordato.Domain.Client.Entities;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Client.AutoMapper
{
    /// <summary>
    ///   Defines mappings from data entities to their DTO counterparts using AutoMapper
    /// </summary>
    public static class AutoMapperConfig
    {
        #region Fields and Properties

        private static readonly ILog Logger = LogManager.GetLogger(typeof(AutoMapperConfig));
        private static bool isInit = false;

        #endregion

        /// <summary>
        ///   Defines mappings between data entities and their DTO counterparts to be used by AutoMapper
        /// </summary>
        public static void CreateMappings()
        {
            Logger.Debug("Create AutoMapper Mappings");
            // The flag is read and set without a lock, so two threads calling this at once could
            // both register the mappings.
            if (isInit)
                return;
            isInit = true;

            // Every mapping below is registered on the static Mapper, so each must be created only
            // once per process; the flag above makes repeat calls return early.
            // AutoMapper 8 takes the maps inside Initialize; its parameter keeps the name the calls use.
            Mapper.Initialize(Mapper =>
            {
            Mapper.CreateMap<GlobalConfigContainer, ClientGlobalConfigContainer>()
                .ForMember(dto => dto.SerializedGlobalConfigParts, options => options.Ignore())
                .AfterMap<ClientGlobalConfigContainerAfterMapToLicense>();


            Mapper.CreateMap<ConfigContainer, ConfigContainerSummary>()
                .AfterMap<ClientConfigContainerSummaryAfterMapToLicense>();

            Mapper.CreateMap<ConfigContainer, ClientConfigContainer>()
                .ForMember(dto => dto.SerializedConfigParts, options => options.Ignore())
                .AfterMap<ClientConfigContainerAfterMapToLicense>();


            // ProductConfiguration is ignored because the entity has no such member; it has to be
            // built from XmlPart or JsonPart elsewhere.
            Mapper.CreateMap<Entities.SerializedGlobalConfigPart, Types.Api.SerializedGlobalConfigPart>()
                .ForMember(dto => dto.ProductConfiguration, options => options.Ignore());

            Mapper.CreateMap<Entities.SerializedConfigPart, Types.Api.SerializedConfigPart>()
                .ForMember(dto => dto.ProductConfiguration, options => options.Ignore());

            Mapper.CreateMap<Entities.Group, Types.Group>();

            Mapper.CreateMap<Entities.User, Types.User>();

            Mapper.CreateMap<License, Nordato.Domain.Types.Licensing.License>();

            Mapper.CreateMap<Entities.Icon, Types.Api.Icon>();
            });

            Logger.Debug("Finished creating AutoMapper mappings");
        }
    }
}
