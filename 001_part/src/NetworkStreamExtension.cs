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
        // Each call builds a new reader, so bytes it buffered past the line are lost to the next
        // call.
        var reader = new StreamReader(stream, encoding);
        return reader.ReadLine();
    }

}
