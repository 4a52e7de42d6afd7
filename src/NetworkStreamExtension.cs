using System.IO;
using System.Net.Sockets;
using System.Text;

internal static class NetworkStreamExtension
{

    /// <summary>
    /// No BOM, so the consumer receives plain UTF-8 lines.
    /// </summary>
    static readonly Encoding encoding = new UTF8Encoding(false);

    public static void WriteLine(this NetworkStream stream, string str)
    {
        // The writer is not disposed, since disposing would close the shared NetworkStream.
        // AutoFlush sends each line at once.
        var writer = new StreamWriter(stream, encoding) { NewLine = "\n", AutoFlush = true };
        writer.WriteLine(str);
    }

    public static string ReadLine(this NetworkStream stream)
    {
        // Reads byte by byte up to the newline and buffers nothing past it, so the next call
        // finds the following line still in the stream. Null at the end of the stream.
        var line = new MemoryStream();
        int b;
        while ((b = stream.ReadByte()) != -1 && b != '\n')
            line.WriteByte((byte)b);
        if (b == -1 && line.Length == 0)
            return null;
        return encoding.GetString(line.ToArray()).TrimEnd('\r');
    }

}
