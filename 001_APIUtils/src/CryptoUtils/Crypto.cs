/*
 * Reversibly scrambles a string and restores it; DatabaseSettings uses Decrypt on its settings.
 * Encrypt Base64-encodes the UTF-8 input, cuts it into four-character blocks, moves the first
 * block to the end, joins the blocks with an encoded delimiter and frames them with encoded
 * Unix-second timestamps, then Base64-encodes the whole. Decrypt undoes these steps in reverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace APIUtils.CryptoUtils
{
    public class Crypto
    {
        /// <summary>
        /// Only its Base64 form appears in the output, so Decrypt must split on that same encoded
        /// form.
        /// </summary>
        private const string Delimiter = "|";

        public static string Encrypt(string input)
        {
            var timestampStart = DateTime.UtcNow;
            // Start is taken before the work and end after, so Decrypt can require start not later
            // than end.
            var timestampStartBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(new DateTimeOffset(timestampStart).ToUnixTimeSeconds().ToString()));
            var delimiterBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(Delimiter));

            var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(input));

            // Keeps each index divisible by four as a block start; "hello" encodes to aGVsbG8= and
            // yields aGVs and bG8=.
            var separatedArray = base64.Select((c, i) => i % 4 == 0
                ? base64.Substring(i, Math.Min(4, base64.Length - i))
                : null).Where(w => w != null).ToArray();

            var list = new List<string>();
            // Rotates left by one block: aGVs, bG8= becomes bG8=, aGVs.
            list.AddRange(separatedArray.Skip(1)!);
            list.AddRange(separatedArray.Take(1)!);

            var arrayHead = list.ToArray();

            var timestampEnd = DateTime.UtcNow;
            var timestampEndBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(new DateTimeOffset(timestampEnd).ToUnixTimeSeconds().ToString()));

            var combination = $"{timestampStartBase64}{delimiterBase64}{String.Join(delimiterBase64, arrayHead)}{delimiterBase64}{timestampEndBase64}";
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(combination));
        }

        public static string Decrypt(string encrypted)
        {
            var delimiterBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(Delimiter));
            encrypted = Encoding.UTF8.GetString(Convert.FromBase64String(encrypted));

            // Fewer than three parts means no payload between the two timestamps.
            var separatedArray = encrypted.Split(delimiterBase64, StringSplitOptions.RemoveEmptyEntries);
            if (separatedArray.Length < 3) {
                throw new Exception("Formato inválido [1]!");
            }

            var timestampStartBase64 = separatedArray[0];
            var timestampStart = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(timestampStartBase64)))).UtcDateTime;

            var timestampEndBase64 = separatedArray[separatedArray.Length - 1];
            var timestampEnd = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(timestampEndBase64)))).UtcDateTime;

            if (timestampStart > timestampEnd) {
                throw new Exception("Formato inválido [2]!");
            }

            var arrayTail = separatedArray.Skip(1).Take(separatedArray.Length - 2).ToArray();

            var list = new List<string>();
            // Moves the last block back to the front: bG8=, aGVs becomes aGVs, bG8=, joined to
            // aGVsbG8= and decoded to hello.
            list.AddRange(arrayTail.Skip(arrayTail.Length - 1));
            list.AddRange(arrayTail.Take(arrayTail.Length - 1));

            var separatedArrayOk = list.ToArray();
            var separatedStringOk = String.Join("", separatedArrayOk);

            return Encoding.UTF8.GetString(Convert.FromBase64String(separatedStringOk));
        }
    }
}
