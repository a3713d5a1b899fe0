using System;
using System.Reflection;

namespace Host
{
    /// <summary>
    /// Does the host program's part: one verb per plug-in, each in its own file as a static
    /// method of this class named after the verb.
    /// </summary>
    static partial class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            MethodInfo verb = args.Length == 0 ? null : typeof(Program).GetMethod(args[0],
                BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
            if (verb == null || verb.Name == nameof(Main))
            {
                Console.Error.WriteLine("usage: Host <toolstrip|csv|yahoo|dmg|olk|player> [arguments]");
                return 2;
            }
            string[] rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            return (int)verb.Invoke(null, new object[] { rest });
        }
    }
}
