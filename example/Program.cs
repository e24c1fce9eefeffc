using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino;

namespace Example
{
    public static class Program
    {
        private const string Usage = "usage: Example.exe [NAME [--units UNIT] [--in NICK=VALUE]... [--menu PATH]... [--text N=VALUE]... [--solutions N | --seconds S]]";

        public static int Main(string[] args)
        {
            // Invariant culture on this and every later thread, so "1.5" parses the same for
            // --seconds and typed values, and outputs print the same on any locale.
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // With no arguments it lists the library and places nothing.
                if (args.Length == 0)
                {
                    ListLibrary();
                    return 0;
                }
                Run(args);
                return 0;
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is System.IO.IOException || e is IndexOutOfRangeException)
            {
                // Only argument, format, I/O and index errors land here and exit with 2 after the
                // usage line; any other exception leaves Main.
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }
        }

        private static void ListLibrary()
        {
            GH_AssemblyInfo info = Host.Info;
            Console.WriteLine($"{info.Name}: {info.Description}");
            Console.WriteLine($"id {info.Id}, by {info.AuthorName} ({info.AuthorContact})");
            new Host();
            foreach (Type type in Host.ComponentTypes)
            {
                // Every listed type needs a public parameterless constructor and must derive from
                // GH_Component, or this line throws an exception that Main does not catch.
                var component = (GH_Component)Activator.CreateInstance(type);
                Console.WriteLine();
                Console.WriteLine($"{component.Name} ({component.NickName}): {component.Description}");
                Console.WriteLine($"  {component.Category} > {component.SubCategory}, id {component.ComponentGuid}");
                component.Params.Input.ForEach(p => Console.WriteLine($"  input {p.Name} ({p.NickName}, {p.Type.Name}{(p.Optional ? ", optional" : string.Empty)}): {p.Description}"));
                component.Params.Output.ForEach(p => Console.WriteLine($"  output {p.Name} ({p.NickName}, {p.Type.Name}): {p.Description}"));
            }
        }

        /// <summary>
        /// Value right after the first occurrence of name, or null if the name is absent or last;
        /// for example "--seconds 2" gives "2".
        /// </summary>
        private static string Option(string[] args, string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();

        private static void Run(string[] args)
        {
            string units = Option(args, "--units");
            // Unit names match UnitSystem ignoring case, so "millimeters" works; an unknown name
            // throws ArgumentException and prints the usage.
            var host = new Host(units == null ? UnitSystem.Meters : (UnitSystem)Enum.Parse(typeof(UnitSystem), units, true));
            GH_Component component = host.Place(args[0]);
            // Taken before any input is set, so the end can tell whether the run moved the camera.
            string camera = Host.FormatCamera();
            Console.WriteLine($"placed {component.Name}");
            // Options come in name/value pairs from index 1; a last name with no value after it is
            // never read.
            for (int i = 1; i < args.Length - 1; i += 2)
            {
                string value = args[i + 1], said = null;
                // -1 when the value holds no '='.
                int split = value.IndexOf('=');
                switch (args[i])
                {
                    case "--in":
                        // Without '=' the nickname looked for is empty and the value is the whole
                        // text; nicknames match ignoring case.
                        GH_Param input = component.Params.Input.FirstOrDefault(p => string.Equals(p.NickName, value.Substring(0, Math.Max(split, 0)), StringComparison.OrdinalIgnoreCase))
                            ?? throw new ArgumentException($"no input {value}; there: {string.Join(" ", component.Params.Input.Select(p => p.NickName))}");
                        host.SetInput(component, component.Params.Input.IndexOf(input), Host.ParseInput(input, value.Substring(split + 1)));
                        break;
                    case "--menu":
                        said = host.ClickMenu(component, value);
                        break;
                    case "--text":
                        // Without '=' Substring throws ArgumentOutOfRangeException, and a
                        // non-numeric index throws FormatException; both end in the usage.
                        said = host.TypeText(component, int.Parse(value.Substring(0, split)), value.Substring(split + 1));
                        break;
                    case "--units":
                    case "--solutions":
                    case "--seconds":
                        // Read through Option; continue also skips the echo below.
                        continue;
                    default:
                        throw new ArgumentException("unknown option " + args[i]);
                }
                Console.WriteLine($"{args[i]} {value}{(said == null ? string.Empty : ": " + said)}");
            }

            // With neither option, solutions is 0 and no solution runs; --seconds wins when both
            // are given.
            int solutions = int.Parse(Option(args, "--solutions") ?? "0");
            string seconds = Option(args, "--seconds");
            var clock = Stopwatch.StartNew();
            string last = Host.FormatOutputs(component);
            // Timed runs poll every 10 ms until the time is up; counted runs stop early once
            // nothing is scheduled.
            for (int solved = 0; seconds != null ? clock.Elapsed.TotalSeconds < double.Parse(seconds) : solved < solutions;)
            {
                if (!host.Document.RunScheduledSolution())
                {
                    if (seconds == null)
                    {
                        break;
                    }
                    Thread.Sleep(10);
                    continue;
                }
                solved++;
                string outputs = Host.FormatOutputs(component);
                // Only timed runs print intermediate outputs, and only when they changed.
                if (seconds != null && outputs != last)
                {
                    Console.Write($"[{clock.Elapsed.TotalSeconds:0.000} s, solution {solved}]\n{outputs}");
                    last = outputs;
                }
            }

            Console.WriteLine("after the last solution:");
            Console.Write(Host.FormatOutputs(component));
            Console.Write(Host.FormatState(component));
            if (Host.FormatCamera() != camera)
            {
                Console.WriteLine(Host.FormatCamera());
            }
            host.Document.RemoveObject(component, false);
        }
    }
}
