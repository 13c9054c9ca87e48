/*
 * Checks a device code of five dash-separated groups of five symbols by turning it into bits and
 * comparing a trailing checksum. IsValid checks the group count and lengths, then maps each symbol
 * through alphabet to five bits after a fixed "111" prefix. It packs the resulting 128 bits into
 * 16 bytes and runs CRC16 over the first 14 bytes against the last two. The only shared state is
 * the two static lookup tables, which are read and never changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SimplePacking.Utils
{
    internal static class DeviceCodeValidator
    {
        /// <summary>
        /// Maps each allowed symbol to its 5-bit group, written as a string of '0' and '1'. Keys
        /// are uppercase and case-sensitive, and I, O, 0 and 1 have no entry, so any code using
        /// them fails the lookup.
        /// </summary>
        private static Dictionary<char, string> alphabet = new Dictionary<char, string>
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
        /// Lookup table of 256 entries, indexed by a value from 0 to 255 and read by CRC16 once per
        /// input byte.
        /// </summary>
        private static readonly ushort[] crc16Table = new ushort[]
        {
            0, 49600, 33217, 16385, 451, 49155, 32770, 16834, 454, 49158, 32775, 16839, 5, 49605, 33220, 16388,
            460, 49164, 32781, 16845, 15, 49615, 33230, 16398, 10, 49610, 33227, 16395, 457, 49161, 32776, 16840,
            472, 49176, 32793, 16857, 27, 49627, 33242, 16410, 30, 49630, 33247, 16415, 477, 49181, 32796, 16860,
            20, 49620, 33237, 16405, 471, 49175, 32790, 16854, 466, 49170, 32787, 16851, 17, 49617, 33232, 16400,
            496, 49200, 32817, 16881, 51, 49651, 33266, 16434, 54, 49654, 33271, 16439, 501, 49205, 32820, 16884,
            60, 49660, 33277, 16445, 511, 49215, 32830, 16894, 506, 49210, 32827, 16891, 57, 49657, 33272, 16440,
            40, 49640, 33257, 16425, 491, 49195, 32810, 16874, 494, 49198, 32815, 16879, 45, 49645, 33260, 16428,
            484, 49188, 32805, 16869, 39, 49639, 33254, 16422, 34, 49634, 33251, 16419, 481, 49185, 32800, 16864,
            416, 49248, 32865, 16801, 99, 49571, 33186, 16482, 102, 49574, 33191, 16487, 421, 49253, 32868, 16804,
            108, 49580, 33197, 16493, 431, 49263, 32878, 16814, 426, 49258, 32875, 16811, 105, 49577, 33192, 16488,
            120, 49592, 33209, 16505, 443, 49275, 32890, 16826, 446, 49278, 32895, 16831, 125, 49597, 33212, 16508,
            436, 49268, 32885, 16821, 119, 49591, 33206, 16502, 114, 49586, 33203, 16499, 433, 49265, 32880, 16816,
            80, 49552, 33169, 16465, 403, 49235, 32850, 16786, 406, 49238, 32855, 16791, 85, 49557, 33172, 16468,
            412, 49244, 32861, 16797, 95, 49567, 33182, 16478, 90, 49562, 33179, 16475, 409, 49241, 32856, 16792,
            392, 49224, 32841, 16777, 75, 49547, 33162, 16458, 78, 49550, 33167, 16463, 397, 49229, 32844, 16780,
            68, 49540, 33157, 16453, 391, 49223, 32838, 16774, 386, 49218, 32835, 16771, 65, 49537, 33152, 16448
        };

        /// <summary>
        /// Table-driven 16-bit checksum starting from 0xFFFF. For each byte, the high byte of the
        /// running value is XORed with the input byte to pick a table entry, and that entry is
        /// XORed with the running value shifted left by eight.
        /// </summary>
        private static int CRC16(byte[] bytes)
        {
            int result = 0xFFFF;

            for (int i = 0; i < bytes.Length; ++i)
            {
                // The cast to ushort drops bits above 16, so result >> 8 stays in 0..255 and the
                // index never leaves the table.
                result = (ushort)((result << 8) ^ crc16Table[(result >> 8) ^ bytes[i]]);
            }

            return result;
        }

        public static bool IsValid(string deviceCode)
        {
            // deviceCode must not be null. An empty string splits into a single part and fails the
            // count check.
            var splittedDeviceCode = deviceCode.Split('-');

            //Длина кода 
            if (splittedDeviceCode.Length != 5)
                return false;

            //Длина сегментов
            if (!splittedDeviceCode.All(x => x.Length == 5))
                return false;

            //Выбранные символы в разрешённом алфавите
            StringBuilder sb = new StringBuilder("111");
            byte[] binaryCodeBytes;
            try
            {

                foreach (var c in splittedDeviceCode.SelectMany(x => x))
                {
                    // A symbol without an entry throws KeyNotFoundException, which the catch below
                    // turns into a false result.
                    sb.Append(alphabet[c]);
                }
            }
            catch (KeyNotFoundException)
            {
                return false;
            }

            //Получение двоичного кода
            try
            {
                // The bits total 3 + 25 × 5 = 128, which split into 16 chunks of eight characters;
                // each chunk is parsed as a base-2 byte, so the first byte always starts with the
                // bits 111.
                binaryCodeBytes = sb.ToString()
                    .Chunk(8)
                    .Select(x => Convert.ToByte(new string(x), 2))
                    .ToArray();
            }
            catch (Exception)
            {
                return false;
            }

            //Проверка CRC для числа
            ushort codeCrc = 0;
            // Bytes 14 and 15 hold the stored checksum, high byte first: bytes 0x12 and 0x34 give
            // 0x1234.
            codeCrc |= binaryCodeBytes[14];
            codeCrc <<= 8;
            codeCrc |= binaryCodeBytes[15];
            // The checksum covers bytes 0 to 13, which include the prefix bits.
            if (CRC16(binaryCodeBytes.Take(14).ToArray()) != codeCrc)
                return false;

            return true;
        }
    }
}
