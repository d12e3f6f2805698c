/*
 * Integer error constants: a catch-all value of -999999 and eleven specific codes running from
 * -30000 down to -30010.
 */
namespace App.Burning
{

    public class ErrorCodes
    {
        public const int ErrorUnknown = -999999;



        public const int ErrorNoDisc = -30000;
        public const int ErrorNoDevice = -30001;
        public const int ErrorBusy = -30002;
        public const int ErrorCancelled = -30003;
        public const int ErrorWriteFailed = -30004;
        public const int ErrorReadFailed = -30005;
        public const int ErrorInvalidPath = -30006;
        public const int ErrorNoSpace = -30007;
        public const int ErrorUnsupported = -30008;
        public const int ErrorMediaFull = -30009;
        public const int ErrorTimeout = -30010;
    }
}
