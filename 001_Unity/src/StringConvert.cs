public static class StringConvert
{
    public static bool equals(string a, string b) {
        return string.Equals(a, b);
    }
}
