using System.Security.Cryptography;
using System.Text;

public static class StringConvert
{
    public static bool equals(string a, string b) {
        return string.Equals(a, b);
    }

    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 text.
    /// </summary>
    public static string MD5(string text) {
        return hex(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)));
    }

    /// <summary>
    /// Lower-case hex SHA1 of the UTF-8 text.
    /// </summary>
    public static string SHA1(string text) {
        return hex(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)));
    }

    static string hex(byte[] bytes) {
        return System.Convert.ToHexString(bytes).ToLowerInvariant();
    }
}
