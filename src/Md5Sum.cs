using System.Security.Cryptography;
using System.Text;

public class Md5Sum
{
    /// <summary>
    /// The MD5 of the text's UTF-8 bytes, as 32 lowercase hex digits.
    /// </summary>
    public static string Encode(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder(32);
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
