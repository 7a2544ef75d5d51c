using System.IO.Compression;
using System.Text;

namespace Server.System;

public class Crypto
{
    /// <summary>
    /// UTF-8 문자열을 gzip 으로 압축해 base64 로 반환
    /// </summary>
    public string Compress(string text)
    {
        var bytes = Encoding.UTF8.GetBytes(text);
        using var output = new MemoryStream();
        // Disposing gzip before ToArray writes its final block and trailer.
        using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
        {
            gzip.Write(bytes, 0, bytes.Length);
        }
        return Convert.ToBase64String(output.ToArray());
    }
}
