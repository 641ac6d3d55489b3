namespace CoreLib.Interfaces
{
    /// <summary>
    /// Interface for process helper class(to enable being used by a unit test).
    /// </summary>
    public interface IProcessHelper
    {
        /// <summary>
        /// Starts the given process. It ensures that no other instances are running of the given process we can have several instances.
        /// Note: It won't work if the process is not waiting in IDLE status(otherwise it will later end the app!)
        /// </summary>
        /// <param name="exePath">Path of the program to start.</param>
        void Reboot(string exePath);
    }
}
