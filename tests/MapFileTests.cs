/*
 * Writes map files with the writers of the sender, receive block and receiver header classes,
 * reads them back with Fileparser and compares every field. A third test runs a sender's
 * CheckValidity and reads its Validity and InfoText dictionaries by parameter name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace InterconnectMapper.Tests
{
    public class MapFileTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file; xUnit builds a new instance per test, so each
        /// test gets its own file, removed in Dispose.
        /// </summary>
        string file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void SendersWrittenByDataSenderAreReadBackWithTheirValues()
        {
            data_SENDER written = new data_SENDER();
            written.Address = new dataElement("12", "%RW%");
            written.Datatype = new dataElement("REAL", "%R%");
            written.Comment = new dataElement("two words", "%R%");
            // The title line yields no sender, since exactly two come back, one set and one
            // default.
            File.WriteAllLines(file, new[] { "##TITLE", written.Write(), new data_SENDER().Write() });

            data_header_SENDER header;
            List<data_SENDER> senders;
            Fileparser.parse_SENDER(file, out header, out senders);

            Assert.Equal(2, senders.Count);
            // Unset sender fields read back as BIG, 0/0 and ExampleSender; a comment with a space
            // survives intact.
            Assert.Equal(new[] { "12", "REAL", "BIG", "0/0", "ExampleSender", "two words" },
                new[] { senders[0].Address, senders[0].Datatype, senders[0].Endianness, senders[0].FactorOffset, senders[0].Source, senders[0].Comment }.Select(e => e.value));
            Assert.Equal("ExampleSender", senders[1].Source.value);
            Assert.Equal("", senders[1].Comment.value);
        }

        [Fact]
        public void ReceiveBlocksWrittenByReceiveBlockAreReadBackWithTheirValues()
        {
            data_RECEIVER receiver = new data_RECEIVER();
            receiver.Address = new dataElement("7", "uint8");
            receiver.ErrorValue = new dataElement("0x3F", "string");
            receiver.Comment = new dataElement("a comment", "string");
            Receive_block block = new Receive_block { _Id = 3, Timeout = 1.5, Timeoutflag = new dataElement("[LM]12345", "timeout") };
            block.Receivers.Add(receiver);
            Receive_block noTimeout = new Receive_block { _Id = 4, Timeoutflag = new dataElement("0: ****", "new_misc") };
            data_header_RECEIVER header = new data_header_RECEIVER { Guid = "g-1", Receiver = 2, Receivers = 2 };
            // Header lines come first, then each block's lines in order.
            File.WriteAllLines(file, header.write().Concat(block.Write()).Concat(noTimeout.Write()));

            data_header_RECEIVER readHeader;
            List<Receive_block> blocks;
            Fileparser.parse_RECEIVER(file, out readHeader, out blocks);

            Assert.Equal("g-1", readHeader.Guid);
            Assert.Equal(new[] { 3, 4 }, blocks.Select(b => b.Id));
            Assert.Equal(1.5, blocks[0].Timeout);
            Assert.Equal("[LM]12345", blocks[0].Timeoutflag.value);
            // The flag's type shortcut comes back as timeout, the shortcut it was written with.
            Assert.Equal("timeout", blocks[0].Timeoutflag.type_shortcut);
            Assert.Equal("0: ****", blocks[1].Timeoutflag.value);
            data_RECEIVER read = (data_RECEIVER)blocks[0].Receivers.Single();
            // Datatype, endianness, factor/offset and target were never set, so BYTE, INTEL,
            // 1.000000/0.000000 and loc_uiAEBTargetNr0 are receiver defaults, a different
            // factor/offset form from the sender's 0/0.
            Assert.Equal(new[] { "7", "BYTE", "INTEL", "1.000000/0.000000", "loc_uiAEBTargetNr0", "0x3F", "a comment" },
                new[] { read.Address, read.Datatype, read.Endianness, read.FactorOffset, read.Target, read.ErrorValue, read.Comment }.Select(e => e.value));
        }

        [Fact]
        public void SenderCheckRecordsTheKeysTheEditorReadsAndInfoTextNamesTheErrors()
        {
            data_SENDER sender = new data_SENDER();
            // Only the address is set, to text that is not a number; other keys stay valid with
            // empty info text.
            sender.Address = new dataElement("x1", "%RW%");

            sender.CheckValidity();

            Assert.True(sender.Validity["Datatype"]);
            Assert.True(sender.Validity["FactorOffset"]);
            Assert.False(sender.Validity["Address"]);
            Assert.Equal("", sender.InfoText["Datatype"]);
            Assert.Equal("ERROR in parameter Address: Invalid entry", sender.InfoText["Address"]);

            // A second CheckValidity replaces the earlier message: 300 is a number, but above 243,
            // so the error names the range.
            sender.Address = new dataElement("300", "%RW%");
            sender.CheckValidity();

            Assert.False(sender.Validity["Address"]);
            Assert.Equal("ERROR in parameter Address: value 300 is out of range (0 .. 243)", sender.InfoText["Address"]);
        }
    }
}
