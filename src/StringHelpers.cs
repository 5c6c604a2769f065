/*
 * Makes random strings by picking each character separately and evenly from a fixed alphabet, and
 * turns strings into raw bytes and back. All the generators share one Random created when the
 * class loads, so calls keep drawing from a single sequence.
 */
using System;
using System.Linq;

public  class StringHelpers
{
    private static readonly Random Random = new Random();
    /// <summary>
    /// Enumerable.Repeat yields the alphabet length times, and Select draws one index from each
    /// copy. A length of 0 gives an empty string, and a negative length throws.
    /// </summary>
    public static string GenerateRandomString(int length) =>
        new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()<>?{}" + "abcdefghijklmnopqrstuvwxyz", length)
            .Select(s => s[Random.Next(s.Length)])
            .ToArray());


    public static string GenerateRandomAlphanumericString(int length) =>
        new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789" + "abcdefghijklmnopqrstuvwxyz", length)
            .Select(s => s[Random.Next(s.Length)])
            .ToArray());

    public static string GenerateRandomAlphanumericStringWithIgnoreCase(int length) =>
        new string(Enumerable.Repeat("0123456789" + "abcdefghijklmnopqrstuvwxyz", length)
            .Select(s => s[Random.Next(s.Length)])
            .ToArray());

    public static string GenerateRandomNumericString(int length) =>
        new string(Enumerable.Repeat("0123456789", length)
            .Select(s => s[Random.Next(s.Length)])
            .ToArray());

    public static string GetString(byte[] bytes)
    {
        // Copies raw UTF-16 code units at two bytes per char, in machine byte order. An odd byte
        // count makes BlockCopy throw: for example, 5 bytes give a 2-char array, which can hold
        // only 4 of them.
        char[] chars = new char[bytes.Length / sizeof(char)];
        Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
        return new string(chars);
    }

    public static byte[] GetBytes(string str)
    {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }
}
