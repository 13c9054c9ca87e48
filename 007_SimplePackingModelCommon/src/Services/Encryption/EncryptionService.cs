/*
 * Encrypts short strings with AES, using fixed key and IV constants, and returns Base64; Decrypt
 * reverses this. The plaintext is written as a one-byte UTF-8 length followed by the bytes, then
 * padded with zeros to the AES block size. The length prefix is what lets Decrypt discard the
 * padding zeros. Decrypt turns exceptions raised inside the crypto stream into a failed Result.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using FluentResults;

namespace SimplePacking.Model.Common.Services.Encryption
{
    internal class EncryptionService : IEncryptionService
    {
        private const string PrivateKey = "fkEXhMxCghjAg1YG2u0YaUTimhjlCqyRCUi1MpkMZ74=";
        private const string IV = "3qL0gds1CKA52WzfHth/0w==";

        public string Encrypt(string data)
        {
            if (data is null)
                throw new ArgumentNullException(nameof(data));

            // The length has to fit in the single prefix byte, so 255 UTF-8 bytes is the limit;
            // 127 Cyrillic letters at two bytes each already take 254 of them.
            if (Encoding.UTF8.GetByteCount(data) > byte.MaxValue)
                throw new ArgumentException("leght must be <= byte.MaxValue");

            var aes = new AesManaged
            {
                Key = Convert.FromBase64String(PrivateKey),
                IV = Convert.FromBase64String(IV),
                Padding = PaddingMode.Zeros
            };

            using (var ms = new MemoryStream())
            {
                using (var encryptor = aes.CreateEncryptor())
                {
                    using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(data);

                        // Example: "abc" is written as the byte 3 followed by three data bytes, 4
                        // bytes in all, which zero padding fills out to one 16-byte block.
                        cs.WriteByte((byte)bytes.Length);
                        cs.Write(bytes, 0, bytes.Length);

                        // FlushFinalBlock pads and encrypts the last block; ms.ToArray must come
                        // after it, otherwise the final block is missing from the output.
                        cs.FlushFinalBlock();

                        return Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
        }

        public Result<string> Decrypt(string base64data)
        {
            // Invalid Base64 throws FormatException here, outside the try, so it is not turned
            // into a failed Result.
            var bytes = Convert.FromBase64String(base64data);

            var aes = new AesManaged
            {
                Key = Convert.FromBase64String(PrivateKey),
                IV = Convert.FromBase64String(IV),
                Padding = PaddingMode.Zeros
            };

            try
            {
                using (var ms = new MemoryStream(bytes))
                {
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                        {
                            // ReadByte returns -1 when no byte is left, and the check below
                            // catches that value.
                            int valueBytesCount = Math.Min(cs.ReadByte(), byte.MaxValue);

                            if (valueBytesCount < 0)
                                return default;

                            var dataBytes = new byte[valueBytesCount];

                            int offset = 0;
                            int read;
                            // Reading stops at the stored length, so the trailing padding zeros
                            // are never read; if the stream ends early, the rest of dataBytes
                            // stays zero.
                            while (offset < valueBytesCount && (read = cs.Read(dataBytes, offset, valueBytesCount - offset)) > 0)
                                offset += read;

                            return Result.Ok(Encoding.UTF8.GetString(dataBytes));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return Result.Fail(new ExceptionalError(ex));
            }
        }
    }
}
