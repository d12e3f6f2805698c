using System;
using System.Threading.Tasks;

namespace GTCommonLib2
{
}

namespace GTCommonLib2.GTBurnEngine
{
}

namespace __nabfbd10daf8965c8860b3582
{
}

namespace App.Burning
{
    /// <summary>
    /// Base of LicenseManager: the two texts that describe the licence state.
    /// </summary>
    internal abstract class LicenseBase
    {
        public virtual string GetStatusMessage()
        {
            return "";
        }

        public virtual string GetDetailMessage()
        {
            return "";
        }
    }

    /// <summary>
    /// Base of ActivationClient: where the online check is sent and what identifies this copy.
    /// </summary>
    internal abstract class ActivationBase
    {
        protected string zi
        {
            get { throw new NotImplementedException("[licence]"); }
        }

        public virtual string GetStatusMessage()
        {
            return "";
        }

        protected long zh()
        {
            throw new NotImplementedException("[licence]");
        }

        protected string zj()
        {
            throw new NotImplementedException("[licence]");
        }

        protected string zk()
        {
            throw new NotImplementedException("[licence]");
        }

        protected string zl()
        {
            throw new NotImplementedException("[licence]");
        }
    }

    /// <summary>
    /// The clock the trial is measured by.
    /// </summary>
    internal static class q
    {
        public static long jz()
        {
            throw new NotImplementedException("[licence]");
        }
    }

    /// <summary>
    /// Sends the online check request.
    /// </summary>
    internal static class m
    {
        public static Task jg(string url)
        {
            throw new NotImplementedException("[licence]");
        }
    }

    /// <summary>
    /// Tells whether the stored key is checked online.
    /// </summary>
    internal static class aeu
    {
        public static int nz()
        {
            throw new NotImplementedException("[licence]");
        }
    }

    /// <summary>
    /// The window that shows the licence state and is refreshed after the online check.
    /// </summary>
    internal class ng : System.Windows.Forms.Form
    {
        public static ng Instance;

        public void __n16713cccc740ce2c94eb9186()
        {
            throw new NotImplementedException("[licence]");
        }
    }

    /// <summary>
    /// Checks a registration key against its code and gives the edition it unlocks.
    /// </summary>
    internal static class KeyVerifier
    {
        public static bool Verify(string keyWord, string serialNo, out int edition)
        {
            throw new NotImplementedException("[licence]");
        }
    }
}
