using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LogoQuiz3DAndroid
{
    /// <summary>
    /// Encrypts what is sent to the stats service with AES (CBC, PKCS7) under the game's own key
    /// and IV; the service decrypts with the same two values.
    /// </summary>
    public static class AESEncryption
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("3DLogoQuizStatsServiceKey2013!#%");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("LogoQuizStatsIV1");

        public static byte[] Encrypt(string text)
        {
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(Key, IV))
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                return encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
            }
        }
    }
}
