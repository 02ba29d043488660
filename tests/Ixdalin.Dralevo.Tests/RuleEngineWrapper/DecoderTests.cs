/*
 * Feeds hand-built packets to Decoder.DecodePacket and checks that the tracked objects follow each
 * whole packet, while a truncated packet is refused and leaves them as they were.
 */
using System;
using System.Linq;
using Ixdalin.Dralevo.RuleEngineWrapper.Vcd;
using Xunit;

namespace Ixdalin.Dralevo.Tests.RuleEngineWrapper
{
    public class DecoderTests
    {
        // RTP header, then objects (id, box), counters and tracker mode in the stand-ins' payload.
        private static byte[] Packet(params uint[] objectIds)
        {
            var packet = new byte[12].Concat(new[] { (byte)objectIds.Length })
                .Concat(objectIds.SelectMany(id => BitConverter.GetBytes(id).Concat(new byte[] { 0, 0, 255, 255 })))
                .Concat(new byte[] { 0, 0 });
            return packet.ToArray();
        }

        [Fact]
        public void ObjectsThatLeaveTheFrameAreDroppedAndACutPacketChangesNothing()
        {
            using var decoder = new Decoder();

            Assert.True(decoder.DecodePacket(Packet(7, 9), true));
            Assert.True(decoder.DecodePacket(Packet(9), true));
            var cut = Packet(9, 11);
            // Packet(9, 11) has 12 + 1 + 2 × 8 + 2 = 31 bytes; keeping 27 of them cuts off the
            // closing two bytes and part of object 11's box, so decoding returns false and 11 is
            // never added.
            Assert.False(decoder.DecodePacket(new ArraySegment<byte>(cut, 0, cut.Length - 4), true));

            Assert.Equal(new uint[] { 9 }, decoder.Objects.Keys);
            Assert.Equal(1.0, decoder[9].BoundingBox.Value.Bottom);
        }
    }
}
