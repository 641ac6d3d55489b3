/*
 * Byte constants of the serial protocol: the command code, the default listener address, the error
 * reply byte, and the start codes for requests and responses.
 */
namespace InternetTime.UI.Univess
{
    public static class Defines
    {
        public const byte GetInternetTimeCommand = 0xDD;
        public const byte UnivessPcAddress = 32;
        public const byte WebServiceDidNotRespondErrorCode = 5;
        public const byte UnivessStartCodeRequest = 108; //0x6C
        public const byte UnivessStartCodeResponse = 51; //0x33
    }
}
