// Stands in for the Sage 50c host program: starts the host window that loads the extender
using System;
using System.Threading;
using System.Windows.Forms;

namespace SageHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var index = Array.IndexOf(args, "--exit-after");
            if (index >= 0 && index + 1 < args.Length)
            {
                var seconds = int.Parse(args[index + 1]);
                new Thread(() =>
                {
                    Thread.Sleep(seconds * 1000);
                    Console.WriteLine("SageHost: closing after " + seconds + " s");
                    Environment.Exit(0);
                }) { IsBackground = true }.Start();
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new HostWindow());
            return 0;
        }
    }
}
