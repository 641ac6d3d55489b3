using System;
using System.Runtime.InteropServices;

namespace CoreLib.Helpers
{
    /// <summary>
    /// These are direct native imports, and callers must check the returned codes themselves. Each
    /// timeBeginPeriod call should be paired with a timeEndPeriod call using the same period,
    /// because the raised timer resolution stays in effect until it is cleared. Beep takes a
    /// frequency in hertz and a duration in milliseconds, and it blocks the calling thread until
    /// the tone ends. All three need the named Windows libraries at run time.
    /// </summary>
    public class Win32
    {
        //UINT timeBeginPeriod(UINT uPeriod);
        //The timeBeginPeriod function sets the minimum timer resolution that an application or driver can use. 
        //Call this function immediately before using timer-resolution information. 
        //If the operating system is not a multimedia operating system, this function will always return TIMERR_NOERROR, because timer resolution is not applicable.
        //Parameters:
        //uPeriod [in]        -  Minimum timer resolution, in milliseconds, for the application or device driver. A lower value specifies a higher (more accurate) resolution. 
        //    If this value is outside the range supported by the system, an error is returned. Use the timeGetDevCaps function to obtain the range supported by the system.
        //Return Values
        //TIMERR_NOERROR - The minimum resolution is supported.
        //TIMERR_NOCANDO - The minimum resolution is outside the range (!!!) supported by the event or timer.
        [DllImport("winmm.dll")]
        public static extern UInt32 timeBeginPeriod(UInt32 period);

        //MMRESULT timeEndPeriod(UINT uPeriod);
        //The timeEndPeriod function clears a previously set minimum timer resolution by calling  
        //timeBeginPeriod immediately after you finish using the timer service. 
        //If the operating system is not a multimedia operating system, this function will always return TIMERR_NOERROR, because timer resolution is not applicable.
        //Parameters:
        //uPeriod [in]          -  Minimum timer resolution specified in the previous call to the timeBeginPeriod function. If this value is outside the range supported by the event or timer, an error is returned.
        //Return Values
        //TIMERR_NOERROR        -    Indicates a successful call.
        //TIMERR_NOCANDO        -    Indicates that an attempt was made to create or access a resource that already exists.
        [DllImport("winmm.dll")]
        public static extern UInt32 timeEndPeriod(UInt32 period);

        //FYI: http://social.msdn.microsoft.com/forums/en-US/netfxbcl/thread/7b5cda09-f8d7-480d-bd2f-c001e0da9e31/
        [DllImport("Kernel32.dll")]
        public static extern bool Beep(UInt32 dwFreq, UInt32 dwDuration);
    }
}
