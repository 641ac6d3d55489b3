/*
 * Sends a received command byte to its handler, with one web-service client shared by every call.
 */
namespace InternetTime.UI.Univess
{
    public class ProcessCommands
    {
        private readonly IInternetTime _webservice;

        public ProcessCommands(IInternetTime webservice)
        {
            _webservice = webservice;
        }

        public byte[] ProcessCommand(byte command, byte[] data)
        {
            switch (command)
            {
                case Defines.GetInternetTimeCommand:
                    return GetInternetTimeCommand.ProcessCommand(data, _webservice);
                default:
                    // A null result makes the listener send no reply.
                    return null;
            }
        }
    }
}
