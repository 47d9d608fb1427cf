namespace telneza.security
{
    /// <summary>
    /// The platform's cipher, registered with DependencyService and used by Security.
    /// </summary>
    public interface ISecurity
    {
        // TripleDES (Security.isEncryptionTripleDES)
        string CriptografarString(string text);
        string DescriptografarString(string text);

        // Rijndael, optionally GZip compressed on the server side
        string DecryptMessage(string text, bool isCompressed);
        string EncryptMessage(byte[] text);
    }
}
