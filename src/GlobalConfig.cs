/*
 * Holds application-wide settings in static fields that start with built-in defaults and can be
 * replaced from resources, and checks an eight-byte registration key. verifyKey turns the hex key
 * into bytes, decrypts them with a Blowfish key derived from the MD5 hash of the vendor key, tests
 * a checksum, then unpacks issue date, product, version and serial into a KeyData.
 */
using System;
using System.Text;

namespace TagIt
{
    /// <summary>
    /// Holds the global configuration for the application (semi-static class)
    /// </summary>
    public class GlobalConfig
    {

        public static string product_name = "TaguTagu";
        public static string product_version = "1.0";
        public static string product_copyright = "Copyright (c) 2007. Sample Author <author@mail.example>";

        public static string vendor_key = "VENDOR_KEY_PLACEHOLDER";
        public static bool is_registered = false;
        public static string registered_to = "";
        public static string serial_no = "";

        /// <summary>
        /// Initializes the config from the supplied resource manager
        /// </summary>
        /// <param name="res"></param>
        internal static void initConfig(System.Resources.ResourceManager res)
        {
            // Overwrites the defaults; ResourceManager.GetString returns null for a missing name,
            // so each field needs its resource entry.
            GlobalConfig.product_name = res.GetString("product_name");
            GlobalConfig.product_version = res.GetString("product_version");
            GlobalConfig.product_copyright = res.GetString("product_copyright");
        }

        private GlobalConfig()
        {

        }

        /// <summary>
        /// Check if the key matches the vendor key.
        /// </summary>
        /// <param name="str_key">The key (a string in format XX-XX-XX-XX-XX-XX-XX-XX)</param>
        /// <param name="vendor_key">The vendor key supplied</param>
        /// <returns>A valid KeyData object if the key matches the vendor key, or null</returns>
        internal static KeyData verifyKey(string str_key, string vendor_key)
        {
            byte[] enc_bytes = new byte[8];
            KeyData ret = new KeyData();

            // Only the first sixteen hex digits left after removing dashes are used; fewer digits
            // make Substring throw and non-hex text makes Convert.ToByte throw.
            str_key = str_key.Replace("-", "");
            for (int i = 0; i < enc_bytes.Length; i++)
                enc_bytes[i] = System.Convert.ToByte(str_key.Substring(i*2, 2), 16);
            
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            char[] vk = vendor_key.ToCharArray();
            byte[] _vk = new byte[vk.Length];
            for (int i = 0; i < vk.Length; i++)
            {
                // Each char is cut to its low byte, so characters above 255 lose their high bits
                // before hashing.
                _vk[i] = (byte)vk[i];
            }
            byte[] md5_vk = md5.ComputeHash(_vk);

            byte[] decipher_bytes = new byte[enc_bytes.Length];
            TagIt.Blowfish bf = new Blowfish(md5_vk);
            bf.Decrypt(enc_bytes, decipher_bytes, 0, 0, enc_bytes.Length);

            byte checksum = 0;
            // Byte 1 must hold the XOR of the seven other decrypted bytes, or the key is rejected.
            for (int i = 0; i < decipher_bytes.Length; i++)
                if (i != 1)
                    checksum ^= decipher_bytes[i];

            if (checksum != decipher_bytes[1])
                return null;

            ret.issued_day = decipher_bytes[2];
            // Byte 3 packs the month in its low nibble and the years after 2000 in its high
            // nibble, so 0x5A gives month 10 of 2005.
            ret.issued_month = (byte) (decipher_bytes[3] & 0x0F);
            ret.issued_year = (ushort) ((decipher_bytes[3] >> 4) + 2000);
            ret.product_id = decipher_bytes[4];
            ret.version_id = decipher_bytes[5];
            // The serial is little-endian: byte 6 = 0x34 and byte 7 = 0x12 give 0x1234, which is
            // 4660.
            ret.serial_no = (ushort) ((decipher_bytes[7] << 8) | decipher_bytes[6]);

            if (ret.serial_no == 0 || ret.issued_day > 31 || ret.issued_month > 12)
                return null;

            return ret;
        }
    }

    /// <summary>
    /// Decoded key fields, all zero until verifyKey fills them.
    /// </summary>
    internal class KeyData
    {
        internal byte issued_day = 0;
        internal byte issued_month = 0;
        internal UInt16 issued_year = 0;
        internal byte product_id = 0;
        internal byte version_id = 0;
        internal UInt16 serial_no = 0;
    }
}
