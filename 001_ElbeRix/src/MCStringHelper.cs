/*
 * Encodes a string as UTF-8 bytes preceded by the UTF-8 byte order mark.
 */
using System;
using System.Text;
using System.IO;

public static class MCStringHelper
{
    public static Byte[] ToUTF8WithBOMBytes(this string str)
    {
        Byte[] result = null;
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                // preambleは BOM にもなっていて、「UTF8エンコードで始まった」ことを識別させることが可能
                // https://docs.microsoft.com/en-us/dotnet/api/system.text.encoding.getpreamble
                writer.Write(Encoding.UTF8.GetPreamble());
                writer.Write(Encoding.UTF8.GetBytes(str));
            }
            // ToArray runs after the writer is disposed and its bytes flushed; the array holds the
            // preamble bytes followed by the text's bytes.
            result = stream.ToArray();
        }
        return result;
    }
}
