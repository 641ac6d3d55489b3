using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;

namespace CoreLib.Helpers
{
    public class VersionHelper
    {
        /// <summary>
        /// Mirrors the COFF header field by field so PtrToStructure can map the raw bytes. Only
        /// TimeDateStamp is read, but the two ushorts before it must stay so that it lands at
        /// offset 4.
        /// </summary>
        private struct ImageFileHeader
        {
            private ushort _machine;
            private ushort _numberOfSections;
            public uint TimeDateStamp;
            private uint _pointerToSymbolTable;
            private uint _numberOfSymbols;
            private ushort _sizeOfOptionalHeader;
            private ushort _characteristics;
        }

        /// <summary>
        /// Gets the Build Date as string with format "dd/MM/yyyy"
        /// </summary>
        public static string BuildDate
        {
            get { return GetBuildDateTime().ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Gets the Build Time as string with format "d/M/yyyy HH:mm"
        /// </summary>
        public static string BuildTime
        {
            get { return GetBuildDateTime().ToString("d/M/yyyy HH:mm"); }
        }

        /// <summary>
        /// Gets the copyright attribute of the entry assembly or an empty string
        /// </summary>
        public static string Copyright
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly();

                if (assembly != null)
                {
                    object[] attributes =
                        assembly.GetCustomAttributes(typeof (AssemblyCopyrightAttribute), false);

                    if (attributes.Length == 0)
                        return "";

                    return ((AssemblyCopyrightAttribute) attributes[0]).Copyright;
                }
                return "";
            }
        }

        private static DateTime GetBuildDateTime()
        {
            Assembly assembly = Assembly.GetEntryAssembly();

            if (assembly != null && System.IO.File.Exists(assembly.Location))
            {
                // The buffer is the 20-byte header size, and never less than 4, so it can also
                // take the offset and signature reads.
                var buffer = new byte[Math.Max(Marshal.SizeOf(typeof (ImageFileHeader)), 4)];
                using (var fileStream = new System.IO.FileStream(assembly.Location,
                    System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    // Offset 0x3C holds the file position of the PE signature. The 4 signature
                    // bytes are read and discarded, and the COFF header follows them directly.
                    fileStream.Position = 0x3C;
                    fileStream.Read(buffer, 0, 4);
                    fileStream.Position = BitConverter.ToUInt32(buffer, 0); // COFF header offset
                    fileStream.Read(buffer, 0, 4); // "PE\0\0"
                    fileStream.Read(buffer, 0, buffer.Length);
                }
                GCHandle pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                try
                {
                    var coffHeader = (ImageFileHeader) Marshal.PtrToStructure(pinnedBuffer.AddrOfPinnedObject(),
                                                                              typeof (ImageFileHeader));

                    // TimeDateStamp counts seconds since the Unix epoch in UTC. Multiplying by
                    // 10,000,000 turns seconds into ticks, so a stamp of 86400 adds exactly one
                    // day; the result is then shifted to local time.
                    return (TimeZone.CurrentTimeZone.ToLocalTime(
                        new DateTime(1970, 1, 1) + new TimeSpan(coffHeader.TimeDateStamp*10000000L)));
                }
                finally
                {
                    pinnedBuffer.Free();
                }
            }

            return new DateTime();
        }
    }
}
