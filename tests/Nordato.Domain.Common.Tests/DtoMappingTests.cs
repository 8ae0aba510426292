using System;
using AutoMapper;
using Xunit;

namespace Nordato.Domain.Common.Tests
{
    public class DtoMappingHelperTests
    {
        public class Source
        {
            public string Name { get; set; }
            public string Secret { get; set; }
            public string Code { get; set; }
        }

        public class Target
        {
            public string Name { get; set; }
            public string Secret { get; set; }
            public int Code { get; set; }
        }

        public class Outer
        {
            public Source Inner { get; set; }
        }

        public class OuterTarget
        {
            public Target Inner { get; set; }
        }

        /// <summary>
        /// Mapper.Initialize sets AutoMapper's static configuration, which DtoMappingHelper maps
        /// through. Calling it again would replace the maps for every test in the process.
        /// </summary>
        static DtoMappingHelperTests()
        {
            Mapper.Initialize(cfg =>
            {
                // Secret is ignored, so a value already on the target survives. Code goes through
                // int.Parse, so a non-number throws FormatException.
                cfg.CreateMap<Source, Target>()
                    .ForMember(t => t.Secret, o => o.Ignore())
                    .ForMember(t => t.Code, o => o.MapFrom(s => int.Parse(s.Code)));
                cfg.CreateMap<Outer, OuterTarget>();
            });
        }

        [Fact]
        public void MapsThroughTheStaticMapperAndReportsMappedProperties()
        {
            var target = new Target { Secret = "kept" };
            DtoMappingHelper.PerformAutoMapping(new Source { Name = "n", Secret = "s", Code = "42" }, target, typeof(Source), typeof(Target));

            Assert.Equal("n", target.Name);
            Assert.Equal("kept", target.Secret);
            Assert.Equal(42, target.Code);
            Assert.True(DtoMappingHelper.IsPropertyMappedAndNotIgnored(typeof(Source), typeof(Target), "Name"));
            Assert.False(DtoMappingHelper.IsPropertyMappedAndNotIgnored(typeof(Source), typeof(Target), "Secret"));
            // Maps are one-way: Target to Source has no map, so this is false.
            Assert.False(DtoMappingHelper.IsPropertyMappedAndNotIgnored(typeof(Target), typeof(Source), "Name"));
        }

        [Fact]
        public void MappingFailureSurfacesTheRealCause()
        {
            // AutoMapper reports a failing member inside its own mapping exception. The helper
            // must surface the inner FormatException instead.
            Assert.Throws<FormatException>(() => DtoMappingHelper.PerformAutoMapping(
                new Source { Code = "not a number" }, new Target(), typeof(Source), typeof(Target)));
        }

        [Fact]
        public void NestedMappingFailureSurfacesTheRealCause()
        {
            // Here the cause sits one mapping deeper, under the Inner member.
            Assert.Throws<FormatException>(() => DtoMappingHelper.PerformAutoMapping(
                new Outer { Inner = new Source { Code = "not a number" } }, new OuterTarget(), typeof(Outer), typeof(OuterTarget)));
        }
    }
}
