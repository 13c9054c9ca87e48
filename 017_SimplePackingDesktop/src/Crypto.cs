/*
 * Turns a machine UID into an activation request code. RequestCode hashes the UTF-8 bytes with MD5
 * and forces the top three bits of the first byte to 1. It then overwrites the last two bytes with
 * a CRC-16 of the first fourteen. ToCode renders the 16 bytes as 25 symbols from a 32-character
 * alphabet, grouped by hyphens.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SimplePackingDesktop
{
    /// <summary>Кодирует коды активации</summary>
    public static class Crypto
    {
        private static Dictionary<string, string> alphabet = new Dictionary<string, string>() {
            {"2", "00001"}, {"00001", "2"},
            {"3", "00010"}, {"00010", "3"},
            {"4", "00011"}, {"00011", "4"},
            {"5", "00100"}, {"00100", "5"},
            {"6", "00101"}, {"00101", "6"},
            {"7", "00110"}, {"00110", "7"},
            {"8", "00111"}, {"00111", "8"},
            {"9", "01000"}, {"01000", "9"},
            {"A", "01001"}, {"01001", "A"},
            {"B", "01010"}, {"01010", "B"},
            {"C", "01011"}, {"01011", "C"},
            {"D", "01100"}, {"01100", "D"},
            {"E", "01101"}, {"01101", "E"},
            {"F", "01110"}, {"01110", "F"},
            {"G", "01111"}, {"01111", "G"},
            {"H", "10000"}, {"10000", "H"},
            {"J", "10001"}, {"10001", "J"},
            {"K", "10010"}, {"10010", "K"},
            {"L", "10011"}, {"10011", "L"},
            {"M", "10100"}, {"10100", "M"},
            {"N", "10101"}, {"10101", "N"},
            {"P", "10110"}, {"10110", "P"},
            {"Q", "10111"}, {"10111", "Q"},
            {"R", "11000"}, {"11000", "R"},
            {"S", "11001"}, {"11001", "S"},
            {"T", "11010"}, {"11010", "T"},
            {"U", "11011"}, {"11011", "U"},
            {"V", "11100"}, {"11100", "V"},
            {"W", "11101"}, {"11101", "W"},
            {"X", "11110"}, {"11110", "X"},
            {"Y", "11111"}, {"11111", "Y"},
            {"Z", "00000"}, {"00000", "Z"}
        };

        /// <summary>Таблица CRC-16 </summary>
        private static readonly ushort[] crc16Table = new ushort[] {
                0, 49600, 33217, 16385, 451, 49155, 32770, 16834, 454, 49158, 32775, 16839,
                5, 49605, 33220, 16388, 460, 49164, 32781, 16845, 15, 49615, 33230, 16398,
                10, 49610, 33227, 16395, 457, 49161, 32776, 16840, 472, 49176, 32793, 16857,
                27, 49627, 33242, 16410, 30, 49630, 33247, 16415, 477, 49181, 32796, 16860,
                20, 49620, 33237, 16405, 471, 49175, 32790, 16854, 466, 49170, 32787, 16851,
                17, 49617, 33232, 16400, 496, 49200, 32817, 16881, 51, 49651, 33266, 16434,
                54, 49654, 33271, 16439, 501, 49205, 32820, 16884, 60, 49660, 33277, 16445,
                511, 49215, 32830, 16894, 506, 49210, 32827, 16891, 57, 49657, 33272, 16440,
                40, 49640, 33257, 16425, 491, 49195, 32810, 16874, 494, 49198, 32815, 16879,
                45, 49645, 33260, 16428, 484, 49188, 32805, 16869, 39, 49639, 33254, 16422,
                34, 49634, 33251, 16419, 481, 49185, 32800, 16864, 416, 49248, 32865, 16801,
                99, 49571, 33186, 16482, 102, 49574, 33191, 16487, 421, 49253, 32868, 16804,
                108, 49580, 33197, 16493, 431, 49263, 32878, 16814, 426, 49258, 32875, 16811,
                105, 49577, 33192, 16488, 120, 49592, 33209, 16505, 443, 49275, 32890, 16826,
                446, 49278, 32895, 16831, 125, 49597, 33212, 16508, 436, 49268, 32885, 16821,
                119, 49591, 33206, 16502, 114, 49586, 33203, 16499, 433, 49265, 32880, 16816,
                80, 49552, 33169, 16465, 403, 49235, 32850, 16786, 406, 49238, 32855, 16791,
                85, 49557, 33172, 16468, 412, 49244, 32861, 16797, 95, 49567, 33182, 16478,
                90, 49562, 33179, 16475, 409, 49241, 32856, 16792, 392, 49224, 32841, 16777,
                75, 49547, 33162, 16458, 78, 49550, 33167, 16463, 397, 49229, 32844, 16780,
                68, 49540, 33157, 16453, 391, 49223, 32838, 16774, 386, 49218, 32835, 16771,
                65, 49537, 33152, 16448
        };

        /// <summary>Перевод из двоичного представления в буквенно-цифровое</summary>
        public static string ToCode(byte[] bytes)
        {
            // Writes each byte as eight '0'/'1' characters, most significant bit first.
            var bits = new StringBuilder(bytes.Length * 8);
            foreach (byte b in bytes)
            {
                byte k = 0x80; // 10000000
                for (int i = 0; i < 8; i++, k >>= 1)
                    bits.Append((byte)(b & k) == 0 ? '0' : '1');
            }

            string _base32 = bits.ToString();
            // Drops the first three bits. For 16 bytes this leaves 125 bits, exactly 25 five-bit
            // groups. RequestCode has set those three bits to 1, so no hash bits are lost.
            _base32 = _base32.Remove(0, 3);
            // For other input lengths, integer division means leftover bits that do not fill a
            // group of five are ignored.
            var count = _base32.Length / 5;
            bits = new StringBuilder(count);
            for (int i = 0; i < count; i++)
            {
                // Inserts a hyphen before every fifth symbol after the first, so 25 symbols come
                // out as five groups of five.
                if (i % 5 == 0 && i != 0) bits.Append('-');
                bits.Append(alphabet[_base32.Substring(i * 5, 5)]);
            }

            return bits.ToString();
        }

        /// <remarks>
        /// http://stackoverflow.com/questions/25791332/c-sharp-crc-16-implementation-not-returning-the-correct-crc-value?lq=1
        /// </remarks>
        private static int CRC16(byte[] bytes)
        {
            // Table-driven CRC-16 with initial value 0xFFFF; the ushort cast keeps crc within 16
            // bits, so the table index stays within 0..255.
            int crc = 0xFFFF;
            for (int i = 0; i < bytes.Length; ++i)
                crc = (ushort)((crc << 8) ^ crc16Table[(crc >> 8) ^ bytes[i]]);
            return crc;
        }

        /// <summary>Производит расчет кода активации по UID машины</summary>
        public static string RequestCode(string uid)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(uid);
            var ctx = new MD5CryptoServiceProvider();
            bytes = ctx.ComputeHash(bytes);
            // These three bits are the ones ToCode discards.
            bytes[0] |= 0b11100000;

            // добавление контрольной суммы
            int crc = CRC16((from x in bytes.Take(14) select x).ToArray());
            // Stores the CRC big-endian over the last two MD5 bytes; for crc 0x1234, bytes[14] is
            // 0x12 and bytes[15] is 0x34.
            bytes[14] = (byte)((crc & 0xff00) >> 8);
            bytes[15] = (byte)(crc & 0xff);

            return ToCode(bytes);
        }
    }
}
