using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace TagIt
{
    /// <summary>
    /// Blowfish in ECB mode over BouncyCastle's engine
    /// </summary>
    internal class Blowfish
    {
        private BlowfishEngine engine = new BlowfishEngine();

        internal Blowfish(byte[] key)
        {
            engine.Init(false, new KeyParameter(key));
        }

        internal void Decrypt(byte[] src, byte[] dst, int src_off, int dst_off, int count)
        {
            for (int i = 0; i < count; i += 8)
                engine.ProcessBlock(src, src_off + i, dst, dst_off + i);
        }
    }
}
