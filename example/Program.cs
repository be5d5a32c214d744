/*
 * Applies the optional platform and language options, builds one Host, then passes each line of
 * standard input to it until input ends or a line reads "quit". A command that throws is reported,
 * and the loop goes on.
 */
using System;
using UnityEngine;

public static class Program
{
    /// <summary>Options --platform NAME and --language NAME, then one command a line on standard input.</summary>
    public static void Main(string[] args)
    {
        // Arguments are read in pairs. Unknown option names are skipped together with their value,
        // and a lone trailing argument is ignored.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--platform")
            {
                Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1], true);
            }
            else if (args[i] == "--language")
            {
                Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1], true);
            }
        }
        var host = new Host();
        string line;
        // The line is trimmed first, so "quit" with spaces around it also ends the loop.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (Console.IsInputRedirected)
            {
                // Input is echoed only when it comes from a file or pipe, so the transcript shows
                // each command beside its output.
                Console.WriteLine("> " + line);
            }
            try
            {
                host.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("bad command: " + e.Message);
            }
        }
    }
}
