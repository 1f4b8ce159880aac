/*
 * Checks the protocol at byte level: the layout of a request frame, the CRC that closes each
 * frame, how a reply is parsed or rejected, how the cipher keeps both ends in step across
 * exchanges, and where each response decoder reads its fields. The Reply helper builds reply
 * frames the way a panel would. Parsing tests can therefore start from a valid frame and spoil a
 * single byte.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TORDABEX.CalviLia.Communications.Protocol;
using TORDABEX.CalviLia.Communications.Protocol.ResponseEntities;
using TORDABEX.CalviLia.Cryptography.Managed;
using Xunit;

namespace TORDABEX.CalviLia.Tests
{
    /// <summary>
    /// Framing, the cipher and the decoders' byte positions.
    /// </summary>
    public class ProtocolTests
    {
        /// <summary>
        /// Builds STX (2), then the command, the data length and the data, then appends the CRC of
        /// every byte so far, low byte first. The second argument to CalculateCRC is the index of
        /// the last byte covered.
        /// </summary>
        private static byte[] Reply(byte command, params byte[] data)
        {
            var frame = new List<byte> { 2, command, (byte)data.Length };
            frame.AddRange(data);
            ushort crc = ProtocolMessage.CalculateCRC(frame, frame.Count - 1);
            frame.Add((byte)(crc & 0xFF));
            frame.Add((byte)(crc >> 8));
            return frame.ToArray();
        }

        [Fact]
        public void RequestFrameHoldsUserCodeCommandLengthDataAndCrc()
        {
            var request = new RequestMessage("1234", ProtocolCommandsForRequests.RequestForProgramStatus, new byte[] { 1, 0, 8, 0 });

            byte[] frame = request.FillRawData();

            // With a four-digit user code the frame holds STX, the digits 1 to 4 as byte values,
            // command 3, length 4 and the data. The CRC over bytes 0 to 10 follows, low byte
            // first, for 13 bytes in all. A six-digit code just adds two more digit bytes before
            // the command.
            Assert.Equal(new byte[] { 2, 1, 2, 3, 4, 3, 4, 1, 0, 8, 0 }, frame.Take(11));
            Assert.Equal(ProtocolMessage.CalculateCRC(frame.ToList(), 10), frame[11] | frame[12] << 8);
            Assert.Equal(13, frame.Length);
            Assert.Equal(new byte[] { 2, 1, 2, 3, 4, 5, 6, 8, 0 }, new RequestMessage("123456", ProtocolCommandsForRequests.RequestForClock, null).FillRawData().Take(9));
        }

        [Fact]
        public void CrcIsCcitt()
        {
            // The nine ASCII digits 1 to 9 are the usual check input for CRC-16/CCITT. The last
            // index, 8, covers all nine.
            Assert.Equal(0x29B1, ProtocolMessage.CalculateCRC(Encoding.ASCII.GetBytes("123456789").ToList(), 8));
        }

        [Fact]
        public void TryParseReadsAReplyAndIgnoresPadding()
        {
            // The five zero bytes after a complete frame are padding, and parsing must ignore
            // them.
            var response = new ResponseMessage(Reply(0x06, 7, 8, 9).Concat(new byte[5]).ToArray());

            Assert.True(response.TryParse(out string message), message);
            Assert.Equal(ProtocolCommandsForResponses.Ack, response.Command);
            Assert.Equal(new byte[] { 7, 8, 9 }, response.Data);
        }

        [Fact]
        public void TryParseRejectsBadStxLengthAndCrc()
        {
            byte[] badStx = Reply(0x06, 1);
            badStx[0] = 3;
            byte[] badCrc = Reply(0x15, 1, 2);
            // Index 4 is the second data byte, so flipping one bit there leaves the stored CRC
            // wrong.
            badCrc[4] ^= 1;

            Assert.False(new ResponseMessage(badStx).TryParse(out string message));
            Assert.Contains("STX", message);
            // Cutting the eight-byte frame to six leaves fewer data bytes than the length byte
            // announces.
            Assert.False(new ResponseMessage(Reply(0x06, 1, 2, 3).Take(6).ToArray()).TryParse(out message));
            Assert.Contains("length", message);
            Assert.False(new ResponseMessage(badCrc).TryParse(out message));
            Assert.Contains("CRC", message);
        }

        [Fact]
        public void CipherStaysInStepOverSeveralExchanges()
        {
            byte[] key = Encoding.UTF8.GetBytes("@ABCDEFGHIJKLMNO");
            byte[] iv = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            // Each end gets its own copy of the IV, so neither can change the array used by the
            // other or by the check at the end.
            var module = new CryptoManager_NetFramework(key, (byte[])iv.Clone());
            var panel = new CryptoManager_NetFramework(key, (byte[])iv.Clone());
            byte[] request = Reply(0x01, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14);
            var ciphers = new List<byte[]>();

            for (int exchange = 0; exchange < 3; exchange++)
            {
                byte[] cipher = module.Encrypt(request);
                // The ciphertext is as long as the plaintext, so no padding is added.
                Assert.Equal(request.Length, cipher.Length);
                Assert.Equal(request, panel.Decrypt(cipher));
                // The reply direction, five bytes from the panel, must also decrypt on the
                // module's side before the IVs are renewed.
                Assert.Equal(request.Take(5), module.Decrypt(panel.Encrypt(request.Take(5).ToArray())));
                ciphers.Add(cipher);
                // Both ends renew the IV together after each exchange, and that is what keeps them
                // in step.
                module.RecreateIV();
                panel.RecreateIV();
            }

            // Three different ciphertexts of the same request show the IV changes with each
            // exchange. A fresh manager holding the first IV can't read the second ciphertext.
            Assert.Equal(3, ciphers.Select(c => string.Join(",", c)).Distinct().Count());
            Assert.NotEqual(request, new CryptoManager_NetFramework(key, iv).Decrypt(ciphers[1]));
        }

        [Fact]
        public void GeneralStatusDecodesTypeIdAndFlags()
        {
            // Index 5 holds the type id 3. The flags asserted below come from the last three
            // bytes: 0x04, 0x92 and 0x01.
            var status = CommandResponseBase.Create<GeneralStatusResponse>(new byte[] { 0, 0, 0, 0, 0, 3, 0, 0, 0x04, 0x92, 0x01 });

            Assert.Equal(3, status.ControlPanelTypeId);
            Assert.True(status.GeneralLowBatteryStatus);
            Assert.False(status.GeneralPowerFailureStatus);
            Assert.True(status.PSTNTelephoneLineStatus);
            Assert.True(status.AccessDeniedStatusActive_ForFalseKeyAndCode);
            Assert.True(status.GSMStatus);
            Assert.True(status.GeneralTamperAlarm);
        }

        [Fact]
        public void ZoneSettingsDecodeProgramsTypeAndFlags()
        {
            var settings = CommandResponseBase.Create<ZoneSettingsResponse>(new byte[] { 0x05, 0, 0, 0x80, 2, 0x0A, 0, 0, 0, 0, 0, 0, 0xFF, 0x01, 0, 0 }).Settings;

            // The first four bytes are a 32-bit program mask, low byte first: 0x05 sets programs 0
            // and 2, and 0x80 in the fourth byte sets 31. Each zone takes eight bytes, and the
            // second zone's type byte, 0xFF at index 12, has no known meaning, so it gives
            // Unknown.
            Assert.Equal(new[] { 0, 2, 31 }, Enumerable.Range(0, 32).Where(i => settings[0].RelatedPrograms[i]));
            Assert.Equal(Common.Entities.ZoneStatusType.DelayedWithTimer1, settings[0].ZoneStatusType);
            Assert.False(settings[0].CommonZone);
            Assert.True(settings[0].CoincidingZone);
            Assert.False(settings[0].ZoneCanBePartset);
            Assert.True(settings[0].ZoneCannotBeExcluded);
            Assert.Equal(Common.Entities.ZoneStatusType.Unknown, settings[1].ZoneStatusType);
            Assert.True(settings[1].CommonZone);
        }

        [Fact]
        public void DetailedZoneStatusDecodesBothBytes()
        {
            var zone = (ZoneExtendedStatus)CommandResponseBase.Create<ZoneExtendedStatusResponse>(new byte[] { 0x85, 0x42 }).ZonesExtendedStatuses[0];

            // 0x85 sets bits 0, 2 and 7 of the first byte, and 0x42 sets bits 1 and 6 of the
            // second. Each group of eight flags is listed from bit 0 upward.
            Assert.Equal(new[] { true, false, true, false, false, false, false, true },
                new[] { zone.Isolation_IsActive, zone.InputAlarm_IsInAlarm, zone.ZoneTamperStatus_IsInAlarm, zone.ZoneTamperAlarm_IsInAlarm, zone.BatteryStatus_IsLow, zone.Supervision_IsInAlarm, zone.ActiveZone_IsActive, zone.LearnedZone_IsLearnt });
            Assert.Equal(new[] { false, true, false, false, false, false, true, false },
                new[] { zone.MASK_IsMasked, zone.FAIL_DetectorIsKO, zone.ALIM_Failure, zone.INPUT_10S_IsOpen, zone.PRE_ALARM_IsPrealarm, zone.ALARM_IsInAlarm, zone.ALARM_24H_IsInAlarm, zone.NOTUSED_Reserved });
        }

        [Fact]
        public void ProgramStatusDecodesStateAndAlarmFlags()
        {
            var program = CommandResponseBase.Create<ProgramStatusResponse>(new byte[] { 0x55 }).ProgramStatuses[0];

            Assert.Equal(ProgramStatuses.ProgramPartset, program.CurrentProgramStatus);
            Assert.True(program.PreAlarm);
            Assert.False(program.Alarm);
            Assert.True(program.AlarmMemory);
        }

        [Fact]
        public void EachInputExpansionReadsItsOwnSlot()
        {
            var expansions = CommandResponseBase.Create<InputExpansionStatusResponse>(new byte[] { 1, 0, 1, 0, 0, 2, 0, 2, 0, 0, 3, 0, 0, 0, 0, 9 }).InputExpansions;

            // Each expansion takes a five-byte slot with its presence value first: 1, 2 and 3 at
            // indices 0, 5 and 10.
            Assert.Equal("ModulePresentOnTheBus ModuleHasBeenLost NotRecognisedByTheBus", string.Join(" ", expansions.Select(e => e.PresenceStatus)));
        }
    }
}
