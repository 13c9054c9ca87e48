/*
 * Checks whether a device code is well formed. The code must be five dash-separated groups of five
 * characters, and each character maps to five bits. These bits are packed after a fixed 111 prefix
 * into 16 bytes, and the last two bytes must equal a table-driven 16-bit CRC of the first 14.
 * IsValid does the parsing and comparison, while CRC16 and the two static tables serve only it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace SimplePacking.Presenter.Editor.LicenseManagement
{
    internal static class DeviceCodeValidator
    {
        public static bool IsValid(string deviceCode)
        {
            // Splitting keeps empty pieces, so a doubled or trailing dash yields a part of length
            // 0 and fails the checks below.
            var parts = deviceCode.Split('-');

            if (parts.Length != 5)
            {
                return false;
            }

            // Together with the count check this fixes the input at 25 characters, which makes the
            // bit string below exactly 128 bits long.
            if (!parts.All(x => x.Length == 5))
            {
                return false;
            }

            // The 3 prefix bits plus 25 × 5 = 125 character bits give 128 bits, i.e. 16 whole
            // bytes with no partial chunk.
            StringBuilder binStr = new StringBuilder("111");

            try
            {
                // A character missing from the alphabet throws KeyNotFoundException and makes the
                // code invalid. This includes any lowercase letter, since the lookup is
                // case-sensitive, and the digits 0 and 1.
                foreach (var ch in parts.SelectMany(x => x))
                {
                    binStr.Append(alphabet[ch]);
                }
            }
            catch (KeyNotFoundException)
            {
                return false;
            }

            byte[] bytes;

            try
            {
                // Chunk(8) cuts the string into 8-character groups from left to right, and each
                // group is parsed as a base-2 byte, so the first byte begins with the prefix bits
                // 111.
                bytes = binStr.ToString().Chunk(8)
                     .Select(x => Convert.ToByte(new string(x), 2)).ToArray();
            }
            catch (Exception)
            {
                return false;
            }

            var crcHigh = 0;
            // Bytes 14 and 15 are read big-endian as the stored checksum; for example, bytes 0x12
            // and 0x34 give 0x1234.
            crcHigh = bytes[14] << 8 | bytes[15];

            // Only the first 14 bytes are checksummed, so the prefix bits take part in the CRC as
            // well.
            if (CRC16(bytes.Take(14).ToArray()) != crcHigh)
            {
                return false;
            }

            return true;
        }

        static Dictionary<char, string> alphabet = new Dictionary<char, string>()
        {
            { '2', "00001" },
            { '3', "00010" },
            { '4', "00011" },
            { '5', "00100" },
            { '6', "00101" },
            { '7', "00110" },
            { '8', "00111" },
            { '9', "01000" },
            { 'A', "01001" },
            { 'B', "01010" },
            { 'C', "01011" },
            { 'D', "01100" },
            { 'E', "01101" },
            { 'F', "01110" },
            { 'G', "01111" },
            { 'H', "10000" },
            { 'J', "10001" },
            { 'K', "10010" },
            { 'L', "10011" },
            { 'M', "10100" },
            { 'N', "10101" },
            { 'P', "10110" },
            { 'Q', "10111" },
            { 'R', "11000" },
            { 'S', "11001" },
            { 'T', "11010" },
            { 'U', "11011" },
            { 'V', "11100" },
            { 'W', "11101" },
            { 'X', "11110" },
            { 'Y', "11111" },
            { 'Z', "00000" }
        };

        /// <summary>
        /// Holds 256 entries, one for every value of the byte index computed in CRC16, so a lookup
        /// never falls outside the array.
        /// </summary>
        readonly static ushort[] crc16Table = new ushort[] //crc table
        {
            0, 49600, 33217, 16385, 451, 49155, 32770, 16834,
            454, 49158, 32775, 16839, 5, 49605, 33220, 16388,
            460, 49164, 32781, 16845, 15, 49615, 33230, 16398,
            10, 49610, 33227, 16395, 457, 49161, 32776, 16840,
            472, 49176, 32793, 16857, 27, 49627, 33242, 16410,
            30, 49630, 33247, 16415, 477, 49181, 32796, 16860,
            20, 49620, 33237, 16405, 471, 49175, 32790, 16854,
            466, 49170, 32787, 16851, 17, 49617, 33232, 16400,
            496, 49200, 32817, 16881, 51, 49651, 33266, 16434,
            54, 49654, 33271, 16439, 501, 49205, 32820, 16884,
            60, 49660, 33277, 16445, 511, 49215, 32830, 16894,
            506, 49210, 32827, 16891, 57, 49657, 33272, 16440,
            40, 49640, 33257, 16425, 491, 49195, 32810, 16874,
            494, 49198, 32815, 16879, 45, 49645, 33260, 16428,
            484, 49188, 32805, 16869, 39, 49639, 33254, 16422,
            34, 49634, 33251, 16419, 481, 49185, 32800, 16864,
            416, 49248, 32865, 16801, 99, 49571, 33186, 16482,
            102, 49574, 33191, 16487, 421, 49253, 32868, 16804,
            108, 49580, 33197, 16493, 431, 49263, 32878, 16814,
            426, 49258, 32875, 16811, 105, 49577, 33192, 16488,
            120, 49592, 33209, 16505, 443, 49275, 32890, 16826,
            446, 49278, 32895, 16831, 125, 49597, 33212, 16508,
            436, 49268, 32885, 16821, 119, 49591, 33206, 16502,
            114, 49586, 33203, 16499, 433, 49265, 32880, 16816,
            80, 49552, 33169, 16465, 403, 49235, 32850, 16786,
            406, 49238, 32855, 16791, 85, 49557, 33172, 16468,
            412, 49244, 32861, 16797, 95, 49567, 33182, 16478,
            90, 49562, 33179, 16475, 409, 49241, 32856, 16792,
            392, 49224, 32841, 16777, 75, 49547, 33162, 16458,
            78, 49550, 33167, 16463, 397, 49229, 32844, 16780,
            68, 49540, 33157, 16453, 391, 49223, 32838, 16774,
            386, 49218, 32835, 16771, 65, 49537, 33152, 16448
        };

        /// <summary>
        /// Runs a table-driven CRC starting at 0xFFFF. For each byte, the high byte of the running
        /// value is XORed with the input byte to pick a table entry, and that entry is XORed into
        /// the value shifted left by 8.
        /// </summary>
        static int CRC16(byte[] bytes)
        {
            int crc16type = 0xFFFF;
            for (int i = 0; i < bytes.Length; i++)
            {
                byte tableIndex = (byte)(crc16type >> 8 ^ bytes[i]);
                // The ushort cast drops bits shifted past 16, keeping the result in 0–65535 so it
                // can match the two-byte value read in IsValid.
                crc16type = (ushort)((crc16type << 8) ^ crc16Table[tableIndex]);
            }

            return crc16type;
        }
    }
}
