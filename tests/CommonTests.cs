/*
 * Checks Common's machine code on this machine. GetListens must give two parts split by "|": a
 * disk model of letters and digits only, then the MAC of a non-loopback interface with an IPv4
 * address in PhysicalAddress.ToString form, or empty when there is none. GetListensCode must give
 * back System\data.acc, written in ISO-8859-1 with é, unchanged.
 */
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Ixmerix.SEO.FormViewUpdate;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void ListensIsTheDiskModelAndTheMacInLettersAndDigits()
        {
            string[] sides = Common.GetListens().Split('|');

            Assert.Equal(2, sides.Length);
            Assert.Matches("^[A-Za-z0-9]*$", sides[0]);
            Assert.Contains(sides[1], NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
                .Select(n => n.GetPhysicalAddress().ToString()).DefaultIfEmpty(""));
        }

        [Fact]
        public void ListensCodeIsWhatDataAccHolds()
        {
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "System"));
            File.WriteAllText(Path.Combine(Application.StartupPath, "System", "data.acc"), "code\u00e9", Encoding.GetEncoding("iso-8859-1"));

            Assert.Equal("code\u00e9", Common.GetListensCode());
        }
    }
}
