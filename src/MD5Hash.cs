using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 of a file as lowercase hex, as the patch info stores the bundles' hashes.
/// </summary>
public static class MD5Hash
{
    public static string GetMD5HashFromFile(string fileName)
    {
        using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(file);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
