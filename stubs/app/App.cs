// Stand-in for the application that the updater updates (ProductVersion's default AppFileName):
// it appends a line to started.log in its own folder and exits.
using System;
using System.IO;
using System.Reflection;

[assembly: AssemblyFileVersion("1.0.0.0")]

class App
{
    static void Main()
    {
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "started.log"), DateTime.Now + " started" + Environment.NewLine);
    }
}
