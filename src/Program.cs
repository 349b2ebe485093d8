/*
 * Entry point that takes a printer name and an optional driver name, applies default printer
 * properties, and exits 1 when arguments are missing, otherwise 0.
 */
using System;

namespace CreatePrinters
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: CreatePrinters <printer name> [<driver name>]");
                return 1;
            }
            PrinterProperties.SetDefaultPrinterProperties(args[0], args.Length > 1 ? args[1] : null);
            return 0;
        }
    }
}
