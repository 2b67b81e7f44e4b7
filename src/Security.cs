using System;

namespace PSTSplitter
{
    /// <summary>
    /// Class Security: reads the lines of the product's config file.
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// The config file's lines are the product's hidden licence data. They are not decoded
        /// here: Decrypt always throws, so ReadEntryFromConfigFile shows ErrorCode008 and reads
        /// any config file as the trial ("1"), like a missing one.
        /// </summary>
        /// <param name="cipherText">The line.</param>
        /// <param name="key">The key.</param>
        /// <returns>System.String.</returns>
        public static string Decrypt(string cipherText, string key)
        {
            throw new NotSupportedException("The config file is not decoded.");
        }
    }
}
