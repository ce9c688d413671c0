/*
 * Encrypts a string under a password with AES and authenticates the result with HMAC-SHA256, and
 * reverses the process. Encrypt draws a fresh salt and IV and derives one 32-byte key from the
 * password and salt with PBKDF2 (Rfc2898DeriveBytes). It returns Base64 of the salt, the IV, the
 * ciphertext and a 32-byte HMAC over those three. Decrypt splits the same layout, derives the key
 * again from the stored salt and checks the HMAC before it decrypts anything. The one derived key
 * serves both AES and the HMAC, so both methods must agree on every constant and on the byte
 * layout.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace CommonAPI
{
    public class CryptoService
    {
        private const int KeySize = 32;   // 256 bits
        private const int IvSize = 16;    // AES block size - 16 bytes
        private const int SaltSize = 16;  // 16 bytes
        /// <summary>
        /// Both methods must use the same iteration count, or no stored text will pass the HMAC
        /// check.
        /// </summary>
        private const int Iterations = 1000;

        public static string Encrypt(string plainText, string password)
        {
            byte[] salt = GenerateRandomBytes(SaltSize);
            byte[] iv = GenerateRandomBytes(IvSize);

            byte[] encryptedBytes;
            using (var keyDerivation = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                // This key is also the HMAC key below, and its 32 bytes select AES-256.
                byte[] key = keyDerivation.GetBytes(KeySize);

                using (var aes = Aes.Create())
                {
                    aes.Key = key;
                    aes.IV = iv;

                    using (var ms = new MemoryStream())
                    {
                        using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                        using (var writer = new StreamWriter(cs))
                        {
                            // StreamWriter writes UTF-8 by default, and the StreamReader in
                            // Decrypt reads UTF-8 back.
                            writer.Write(plainText);
                        }
                        // ToArray runs only after the writer and CryptoStream are disposed, which
                        // flushes the final padded block into ms.
                        encryptedBytes = ms.ToArray();
                    }
                }

                // The salt and IV are authenticated along with the ciphertext, so a change to
                // either one also fails the check in Decrypt.
                byte[] toAuthenticate = Combine(salt, iv, encryptedBytes);

                using (var hmac = new HMACSHA256(key))
                {
                    byte[] hash = hmac.ComputeHash(toAuthenticate);
                    // The layout is a 16-byte salt, a 16-byte IV, the ciphertext and a 32-byte
                    // HMAC. For example, a 5-character ASCII text pads to one 16-byte block,
                    // giving 80 bytes and 108 Base64 characters.
                    return Convert.ToBase64String(Combine(toAuthenticate, hash));
                }
            }
        }

        public static string Decrypt(string encryptedText, string password)
        {
            // Text that is not valid Base64 throws a FormatException here.
            byte[] fullData = Convert.FromBase64String(encryptedText);
            byte[] salt = SubArray(fullData, 0, SaltSize);
            byte[] iv = SubArray(fullData, SaltSize, IvSize);
            // HMAC-SHA256 produces 32 bytes, the same as KeySize, so KeySize also serves as the
            // tag length.
            byte[] hashActual = SubArray(fullData, fullData.Length - KeySize, KeySize);
            // The ciphertext is whatever lies between the 32-byte header and the tag. In the
            // 80-byte example that is 80-16-16-32 = 16 bytes. Input shorter than 64 bytes throws
            // here, before any key is derived.
            byte[] cipher = SubArray(fullData, SaltSize + IvSize, fullData.Length - SaltSize - IvSize - KeySize);

            using (var keyDerivation = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                byte[] key = keyDerivation.GetBytes(KeySize);

                // --- Validate HMAC ---
                byte[] toCheck = Combine(salt, iv, cipher);
                using (var hmac = new HMACSHA256(key))
                {
                    byte[] hash = hmac.ComputeHash(toCheck);
                    // The tag is checked before decryption, so a wrong password or an altered byte
                    // raises this exception instead of a padding error or garbled text.
                    if (!AreEqual(hashActual, hash))
                        throw new CryptographicException("Tampered data or wrong password.");
                }

                // --- Decrypt ---
                using (var aes = Aes.Create())
                {
                    aes.Key = key;
                    aes.IV = iv;

                    using (var ms = new MemoryStream(cipher))
                    using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                    using (var reader = new StreamReader(cs))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }

        private static byte[] GenerateRandomBytes(int length)
        {
            byte[] data = new byte[length];
            // Salt and IV come from the platform's cryptographic RNG, so two calls to Encrypt give
            // different output for the same input.
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(data);
            }
            return data;
        }

        /// <summary>
        /// Concatenates the arrays in argument order. A null element ends up in the catch and
        /// yields an empty array.
        /// </summary>
        private static byte[] Combine(params byte[][] arrays)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    foreach (var arr in arrays)
                        ms.Write(arr, 0, arr.Length);
                    return ms.ToArray();
                }
            }
            catch
            {
                return new byte[0];
            }
        }

        private static byte[] SubArray(byte[] data, int index, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }

        /// <summary>
        /// Unequal lengths return at once. Otherwise every byte is compared, whatever the position
        /// of the first difference, with the XOR differences collected in diff.
        /// </summary>
        private static bool AreEqual(byte[] a, byte[] b)
        {
            if (a.Length != b.Length) return false;
            int diff = 0;
            for (int i = 0; i < a.Length; i++)
                diff |= a[i] ^ b[i];
            return diff == 0;
        }
    }
}
