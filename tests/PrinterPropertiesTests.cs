/*
 * Runs the built program as a child process against a temporary tab-separated printer list named
 * by WINSPOOL_PRINTERS, then checks the exit code and the file's contents afterwards. Each run
 * writes a fresh copy of the list and deletes it afterwards, so tests do not share state.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CreatePrinters.Tests
{
    public class PrinterPropertiesTests
    {
        private const string Printers = "Office Laser\tLPT1:\t48\t15000\t45000\nLabel Printer\tUSB001\t0\t1000\t2000\n";

        private static (int ExitCode, string Printers) Run(params string[] args)
        {
            string printersFile = Path.GetTempFileName();
            File.WriteAllText(printersFile, Printers);
            var start = new ProcessStartInfo("dotnet") { RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "CreatePrinters.dll"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            start.Environment["WINSPOOL_PRINTERS"] = printersFile;
            using Process process = Process.Start(start)!;
            // Standard error is drained before waiting so a full pipe cannot block the child and
            // leave WaitForExit hanging.
            process.StandardError.ReadToEnd();
            process.WaitForExit();
            string printers = File.ReadAllText(printersFile);
            File.Delete(printersFile);
            return (process.ExitCode, printers);
        }

        [Fact]
        public void NamedPrinterGainsCompleteFirstAndKeepsTheRest()
        {
            var (exitCode, printers) = Run("Office Laser", "Some Driver");

            Assert.Equal(0, exitCode);
            // Only the first row's third field changes, from 48 to 248, which is 0x48 with the
            // 0x200 complete-first bit set when read as hex; the second row stays as it was.
            Assert.Equal("Office Laser\tLPT1:\t248\t15000\t45000\nLabel Printer\tUSB001\t0\t1000\t2000\n", printers);
        }

        [Fact]
        public void UnknownPrinterLeavesTheFileUnchanged()
        {
            var (exitCode, printers) = Run("No Such Printer");

            Assert.Equal(0, exitCode);
            Assert.Equal(Printers, printers);
        }

        [Fact]
        public void NoPrinterNameIsAUsageError()
        {
            Assert.Equal(1, Run().ExitCode);
        }
    }
}
