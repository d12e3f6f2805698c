/*
 * Integer constants for four modes, numbered 0 through 3.
 */
namespace App.Burning
{

    public class ModeCodes
    {

        public const int ModeNone = 0;
        public const int ModeRead = 1;
        public const int ModeWrite = 2;
        public const int ModeVerify = 3;
    }
}
