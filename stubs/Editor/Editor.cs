// Stand-in for the layout editor (Editor.exe), which is not part of this project. It only
// records the command line it was started with, one line per start, in Editor.log beside it.
using System;
using System.IO;

namespace Editor
{
    static class Program
    {
        static int Main(string[] args)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Editor.log");
            File.AppendAllText(log, string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")) + Environment.NewLine);
            return 0;
        }
    }
}
