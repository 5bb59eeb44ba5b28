// Stand-in for the cloud sign-in and file storage service: the program's own request and answer encoding (src/cloud.cs).
static class ProgramEncoding
{
    static readonly cloud encoder = new cloud();

    public static string Crypt(string text)
    {
        string crypted = "";
        lock (encoder)
            encoder.CryptString(text, ref crypted);
        return crypted;
    }

    public static bool Decrypt(string crypted, ref string text) => cloud.DecryptString(crypted, ref text);
}
