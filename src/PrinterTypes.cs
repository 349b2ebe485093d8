/*
 * Declares managed copies of Win32 print spooler structures and an attribute flag, laid out
 * sequentially so native spooler calls can marshal them.
 */
using System;
using System.Runtime.InteropServices;

namespace CreatePrinters
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct PRINTER_DEFAULTS
    {
        public IntPtr pDatatype;
        public IntPtr pDevMode;
        public uint DesiredAccess;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct PRINTER_INFO_5
    {
        public IntPtr pPrinterName;
        public IntPtr pPortName;
        public PRINTER_ATTRIBUTES Attributes;
        public uint DeviceNotSelectedTimeout;
        public uint TransmissionRetryTimeout;
    }

    [Flags]
    internal enum PRINTER_ATTRIBUTES : uint
    {
        /// <summary>
        /// Marked as flags so this bit can be OR-ed into existing attribute values.
        /// </summary>
        PRINTER_ATTRIBUTE_DO_COMPLETE_FIRST = 0x00000200
    }
}
