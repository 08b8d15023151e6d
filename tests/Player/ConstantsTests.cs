using System.Linq;
using RALMEFEN;
using RALMEFEN.Properties;
using RALMEFEN.Tabs;
using Xunit;

namespace Tests.Player
{
    [Collection("PlayerState")]
    public class ConstantsTests
    {
        [Fact]
        public void CueOptions_WithoutAndWithConfiguredOscPorts()
        {
            Settings.Default.OSCPorts = 8000;
            OSCcollection.Instance.initPort();
            Assert.Equal(new[] { "1 MIDI", "2 OSC", "3 LUA", "4 ONYX" }, Constants.GetSelect().Select(s => s.selectId + " " + s.TeamName));
            Assert.Equal(8000, Constants.GetOSCPORTbySELECTOPT(5));
            Assert.Equal("OSC", Constants.GetOSCPORTNamebySELECTOPT(5));

            OSCcollection.Instance.AddPort("Resolume", "127.0.0.1", 7000);
            OSCcollection.Instance.AddPort("Lights", "127.0.0.1", 9001);
            Assert.Equal(new[] { "5 Resolume 7000", "6 Lights 9001" }, Constants.GetSelect().Skip(4).Select(s => s.selectId + " " + s.TeamName + " " + s.Port));
            Assert.Equal(8000, Constants.GetOSCPORTbySELECTOPT(2));
            Assert.Equal(9001, Constants.GetOSCPORTbySELECTOPT(6));
            Assert.Equal("OSC", Constants.GetOSCPORTNamebySELECTOPT(2));
            Assert.Equal("Resolume", Constants.GetOSCPORTNamebySELECTOPT(5));
            Assert.Equal("OSC", Constants.GetOSCPORTNamebySELECTOPT(7));
            OSCcollection.Instance.initPort();
        }
    }
}
