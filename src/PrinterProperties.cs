/*
 * Sets the spooler's complete-first attribute on a named printer through the Win32 spooler API.
 * Each public method opens the printer and asks GetPrinter for its level-5 data in two calls: one
 * to learn the size, one to fill a buffer. It copies that data into a managed structure and ORs
 * PRINTER_ATTRIBUTE_DO_COMPLETE_FIRST into the attributes. It then writes the structure to a
 * second buffer, passes it to SetPrinter and closes the handle. Both public methods run the same
 * steps on the printer named.
 */
using System;
using System.Runtime.InteropServices;

namespace CreatePrinters
    {
        /// <summary>
        /// Holds the spooler imports and the two methods that use them; it keeps no state between
        /// calls.
        /// </summary>
        internal class PrinterProperties
        {
            /// <summary>
            /// The ANSI entry points of winspool.drv; SetLastError lets Marshal.GetLastWin32Error
            /// read the spooler's error code after a call.
            /// </summary>
            [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            public static extern int OpenPrinter(string pPrinterName, out IntPtr phPrinter, ref PRINTER_DEFAULTS pDefault);
            [DllImport("winspool.drv", EntryPoint = "GetPrinterA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool GetPrinter(IntPtr hPrinter, uint dwLevel, IntPtr pPrinter, uint dwBuf, ref uint dwNeeded);
            [DllImport("winspool.drv", EntryPoint = "SetPrinterA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
            private static extern bool SetPrinter(IntPtr hPrinter, uint Level, IntPtr pPrinter, uint Command);
            [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
            private static extern int ClosePrinter(IntPtr hPrinter);

           
            /// <summary>
            /// Opens the printer by name and, when its level-5 data can be read, adds the
            /// complete-first flag while keeping every other attribute bit as read.
            /// </summary>
            public static void SetDefaultPrinterProperties(string PrinterName, string driverName)
                {
                    try
                    {
                        IntPtr hPrinter = new IntPtr();
                        PRINTER_DEFAULTS PrinterDefaults = new PRINTER_DEFAULTS();
                        PrinterDefaults.pDatatype = 0;
                        PrinterDefaults.pDevMode = 0;
                        PrinterDefaults.DesiredAccess = 0xF000C;
                        OpenPrinter(PrinterName, out hPrinter, ref PrinterDefaults);
                        uint needed = 0;
                        // The first call passes no buffer and zero size, so GetPrinter only
                        // reports in needed the byte count it wants; a count of zero leaves the
                        // printer untouched apart from closing the handle.
                        GetPrinter(hPrinter, 5, IntPtr.Zero, 0, ref needed);
                        if (needed == 0)
                        {
                        }
                        else
                        {
                            // The buffer is sized from the first call's count, and the second call
                            // fills it.
                            IntPtr buffer = Marshal.AllocHGlobal((int)needed);
                            bool gotPrinter = GetPrinter(hPrinter, 5, buffer, needed, ref needed);
                            if (!gotPrinter)
                            {
                            }
                            else
                            {
                                PRINTER_INFO_5 printerInfo = new PRINTER_INFO_5();
                                // Copies the unmanaged level-5 data into a managed structure so
                                // its attributes can be edited.
                                printerInfo = (PRINTER_INFO_5)Marshal.PtrToStructure(buffer, typeof(PRINTER_INFO_5));
                                PRINTER_ATTRIBUTES attributes = printerInfo.Attributes;
                                // The bitwise OR adds only the complete-first flag, so a printer
                                // that already has it keeps the same attributes; with this flag
                                // the spooler prints jobs that have finished spooling ahead of
                                // jobs still spooling.
                                attributes = attributes | PRINTER_ATTRIBUTES.PRINTER_ATTRIBUTE_DO_COMPLETE_FIRST;

                                printerInfo.Attributes = attributes;
                                // A fresh buffer of the same size receives the edited structure;
                                // false tells StructureToPtr there is no earlier structure in that
                                // memory to release.
                                IntPtr newBuffer = Marshal.AllocHGlobal((int)needed);
                                Marshal.StructureToPtr(printerInfo, newBuffer, false);
                                // Command 0 makes SetPrinter apply the passed level-5 data rather
                                // than perform a control action such as pausing the printer.
                                SetPrinter(hPrinter, 5, newBuffer, 0);
                                Marshal.FreeHGlobal(newBuffer);

                            }
                            Marshal.FreeHGlobal(buffer);
                        }
                        // The handle is closed whether or not the attributes were read or changed.
                        ClosePrinter(hPrinter);
                    }
                    catch (Exception ) { }
                }

            /// <summary>
            /// Runs the same open, read, OR, write and close steps as SetDefaultPrinterProperties,
            /// taking only the printer name.
            /// </summary>
            public static void SetDefaultPrinterProperties1(string PrinterName)
            {
                try
                {
                    IntPtr hPrinter = new IntPtr();
                    PRINTER_DEFAULTS PrinterDefaults = new PRINTER_DEFAULTS();
                    PrinterDefaults.pDatatype = 0;
                    PrinterDefaults.pDevMode = 0;
                    PrinterDefaults.DesiredAccess = 0xF000C;
                    OpenPrinter(PrinterName, out hPrinter, ref PrinterDefaults);
                    uint needed = 0;
                    GetPrinter(hPrinter, 5, IntPtr.Zero, 0, ref needed);
                    if (needed == 0)
                    {
                    }
                    else
                    {
                        IntPtr buffer = Marshal.AllocHGlobal((int)needed);
                        bool gotPrinter = GetPrinter(hPrinter, 5, buffer, needed, ref needed);
                        if (!gotPrinter)
                        {
                        }
                        else
                        {
                            PRINTER_INFO_5 printerInfo = new PRINTER_INFO_5();
                            printerInfo = (PRINTER_INFO_5)Marshal.PtrToStructure(buffer, typeof(PRINTER_INFO_5));
                            PRINTER_ATTRIBUTES attributes = printerInfo.Attributes;
                                attributes = attributes | PRINTER_ATTRIBUTES.PRINTER_ATTRIBUTE_DO_COMPLETE_FIRST;
                            printerInfo.Attributes = attributes;
                            IntPtr newBuffer = Marshal.AllocHGlobal((int)needed);
                            Marshal.StructureToPtr(printerInfo, newBuffer, false);
                            SetPrinter(hPrinter, 5, newBuffer, 0);
                            Marshal.FreeHGlobal(newBuffer);

                        }
                        Marshal.FreeHGlobal(buffer);
                    }
                    ClosePrinter(hPrinter);
                }
                catch (Exception ) { }
            }
        }
}
