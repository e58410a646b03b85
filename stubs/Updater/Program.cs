// Stand-in for the program's Updater.exe: the real one downloads a new release, which this machine
// can't. It says what it is, appends a line to updater.log in the current folder, and exits.
using System;
using System.IO;

namespace Updater
{
    static class Program
    {
        static void Main()
        {
            Console.WriteLine("Updater stand-in: no update is downloaded.");
            File.AppendAllText("updater.log", DateTime.Now.ToString("s") + " Updater started" + Environment.NewLine);
        }
    }
}
