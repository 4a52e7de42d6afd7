/*
 * Turns a management object into one line of JSON in which every value is a string, which Bridge
 * writes to the TCP consumer; the empty object is the consumer's heartbeat line.
 */
using System.Text;
using System.Management;

internal static class JSON
{

    /// <summary>
    /// Properties holds no system properties, so __CLASS is written once, ahead of the others.
    /// </summary>
    public static string Stringify(ManagementBaseObject obj)
    {
        var builder = new StringBuilder("{");

        builder.AppendFormat("\"{0}\":\"{1}\"", "__CLASS", Escape(obj["__CLASS"]));
        foreach (var entry in obj.Properties)
        {
            builder.AppendFormat(",\"{0}\":\"{1}\"", Escape(entry.Name), Escape(entry.Value));
        }

        builder.Append("}");
        return builder.ToString();
    }

    private static string Escape(object value)
    {
        if (value == null)
            return string.Empty;
        var text = value.ToString();
        var builder = new StringBuilder(text.Length);
        foreach (var ch in text)
        {
            switch (ch)
            {
                case '"': builder.Append("\\\""); break;
                case '\\': builder.Append("\\\\"); break;
                case '\n': builder.Append("\\n"); break;
                case '\r': builder.Append("\\r"); break;
                case '\t': builder.Append("\\t"); break;
                default:
                    if (ch < ' ')
                        builder.AppendFormat("\\u{0:x4}", (int)ch);
                    else
                        builder.Append(ch);
                    break;
            }
        }
        return builder.ToString();
    }

    public static string EmptyObject {
        get { return "{}"; }
    }
}
