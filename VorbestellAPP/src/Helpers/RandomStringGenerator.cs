using System.Security.Cryptography;

namespace VorbestellAPP.Helpers;

public class RandomStringGenerator
{
    /// <summary>
    /// Liefert eine zufaellig generierter längeren STRING zurueck
    /// </summary>
    /// <param name="length"></param>
    /// <returns></returns>
    public static string GenerateRandomString(int length)
    {
        // length is the number of random bytes. Base64 makes the text longer: 4*ceil(n/3)
        // characters, so 16 bytes give 24 characters. 0 gives an empty string, and a negative
        // value throws.
        var randomBytes = new byte[length];
        using (var rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(randomBytes);
            return Convert.ToBase64String(randomBytes);
        }
    }
}
