/*
 * Integer constants for three states, numbered 0 through 2.
 */
namespace App.Burning
{

    public class StateCodes
    {
        public const int StateIdle = 0;
        public const int StateRunning = 1;
        public const int StateDone = 2;
    }
}
