// Stand-in for XXTEA: a pass-through, no cipher and no decoder. Encrypt and Decrypt return their input unchanged,
// so configs ship and saves are stored as plain text.
namespace GameLib
{
    public static class XXTEA
    {
        public static string Encrypt(string data, string key) => data;

        public static string Decrypt(string data, string key) => data;
    }
}
