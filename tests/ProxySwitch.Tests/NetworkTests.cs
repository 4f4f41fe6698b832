/*
 * Calls Network directly. A bypass already ending in <local> is stored unchanged. An empty address
 * only clears ProxyEnable and leaves the server and bypass values as they were. A setting whose
 * network text does not parse is passed over for the next one.
 */
using NUnit.Framework;

namespace ProxySwitch.Tests
{
    [TestFixture]
    public class NetworkTests : Fixture
    {
        [Test]
        public void LocalNamesAreAddedOnceAndAnEmptyAddressDisablesTheProxy()
        {
            Network.SetProxy(new ProxySetting("proxy-a:8080", null, "*.corp;<local>"));
            AssertProxy(1, "proxy-a:8080", "*.corp;<local>");
            Assert.That(Network.ProxyEnabled, Is.True);
            Assert.That(Network.SystemProxy.Address, Is.EqualTo("proxy-a:8080"));

            Network.SetProxy(new ProxySetting("", null, ""));
            AssertProxy(0, "proxy-a:8080", "*.corp;<local>");
            Assert.That(Network.ProxyEnabled, Is.False);
        }

        [Test]
        public void SettingsWithoutAValidNetworkAreSkipped()
        {
            Assert.That(Network.SetProxyForCurrentNetwork(new[] { new ProxySetting("proxy-x:1", "proxy", ""), Current }), Is.True);
            AssertProxy(1, "proxy-a:8080", "*.corp;<local>");
        }
    }
}
