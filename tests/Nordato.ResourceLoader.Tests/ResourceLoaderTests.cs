using Nordato.ResourceLoader;
using Xunit;

namespace Nordato.ResourceLoader.Tests
{
    public class ResourceLoaderTests
    {
        [Fact]
        public void NamesComeFromTheEmbeddedResourceSet()
        {
            // Each test makes its own loader. The texts come from the embedded resource set.
            var loader = new ResourceLoader();

            Assert.Equal("NORDATO", loader.CompanyName);
            Assert.Equal("NORDATO Classification for Microsoft Word", loader.TcoWordDisplayName);
        }

        [Fact]
        public void ImagesAndIconsComeBack()
        {
            var loader = new ResourceLoader();

            // Only presence is checked, not image content.
            Assert.NotNull(loader.DialogLogo);
            Assert.NotNull(loader.Eye);
            Assert.NotNull(loader.EmptyIcon);
            Assert.NotNull(loader.CircleT);
        }
    }
}
