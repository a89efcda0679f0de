// The start: builds the scene, then reads typed commands from stdin and prints what came out.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Session session;
        try
        {
            // Only an ArgumentException from building the session is caught: its message and the
            // usage line are printed and Main returns, while any other exception escapes.
            session = new Session(args);
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message + "\nusage: [--platform Android|IPhonePlayer|WindowsEditor] [--channel NAME] [--ads on|off] [--prefs FILE]");
            return;
        }
        session.Take().ForEach(Console.WriteLine);
        string line;
        while (!UnityEngine.Host.Quitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // With piped input each line read is echoed after "> ", so the output reads like a
            // transcript of the session.
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            session.Run(line).ForEach(Console.WriteLine);
        }
    }
}
