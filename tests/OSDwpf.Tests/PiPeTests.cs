/*
 * Checks how PiPe.Msg_Split splits the driver's command format into magic, version and body.
 */
using System;
using OSDwpf;
using Xunit;

namespace OSDwpf.Tests
{
    public class PiPeTests
    {
        [Fact]
        public void Msg_Split_GivesMagicVersionAndBodyOfADriverCommand()
        {
            PiPe piPe = new PiPe();

            piPe.Msg_Split("{Magic:89ABCDEF,Version:_01_00,Body:649}");

            Assert.Equal("89ABCDEF", piPe.Get_Magic);
            Assert.Equal("_01_00", piPe.Get_Version);
            Assert.Equal("649", piPe.Get_Body);
        }

        [Fact]
        public void Msg_Split_ThrowsOnFewerThanThreeParts()
        {
            PiPe piPe = new PiPe();

            // With only two comma-separated parts there is no third element for the body.
            Assert.Throws<IndexOutOfRangeException>(() => piPe.Msg_Split("{Magic:89ABCDEF,Version:_01_00}"));
        }
    }
}
