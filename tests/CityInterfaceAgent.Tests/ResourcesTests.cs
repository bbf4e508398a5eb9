using TaldaLor.CityInterfaceAgent.Properties;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void ImagesAndConfigLoad()
        {
            Assert.Equal(1024, Resources.CompressTest.Width);
            Assert.Contains("<configuration>", System.Text.Encoding.UTF8.GetString(Resources.SupportDotNet20));
            Assert.False(string.IsNullOrEmpty(Resources.ServiceName));
        }
    }
}
