/*
 * Appends timestamped lines to one log file per local day, kept in the user's application-data
 * folder. Each instance remembers the last message it wrote through LogOnce. LogOnce skips a
 * message equal to that one, while Log always writes and clears it.
 */
using System;
using System.IO;

class Logger
{
    private static readonly string pathAppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
    private static readonly string pathLogFolder = Path.Combine(pathAppData, @"TALTEFEN\LenelBridge\log");

    private string last;

    public Logger()
    {
        last = null;
    }

    public void Log(string message)
    {
        Write(message);
        last = null;
    }

    public void LogOnce(string message)
    {
        // Messages are compared by value, so the sequence A, A writes once, but A, B, A writes all
        // three.
        if (message == last)
        {
            return;
        }

        Write(message);
        last = message;
    }

    public static void Write(string message)
    {
        Directory.CreateDirectory(pathLogFolder);
        using (var sw = File.AppendText(Path.Combine(pathLogFolder, GenFilename())))
        {
            sw.WriteLine("{0}\t{1}" , GenTimestamp(), message);
        }
    }

    static string GenFilename()
    {
        return DateTime.Now.ToString("yyyy-MM-dd") + ".log";
    }

    static string GenTimestamp()
    {
        return DateTime.Now.ToString("HH:mm:ss.fff");
    }
}
