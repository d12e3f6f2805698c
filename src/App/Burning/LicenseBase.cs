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
        /// <summary>
        /// The address of the online check: a setting, this machine by default.
        /// </summary>
        internal string zi
        {
            get { return LicenseManager.Instance().GetCheckAddress(); }
        }

        public virtual string GetStatusMessage()
        {
            return "";
        }

        /// <summary>
        /// How long the check may take, in milliseconds.
        /// </summary>
        protected long zh()
        {
            return m.TimeoutMs;
        }

        protected string zj()
        {
            return Environment.UserName;
        }

        protected string zk()
        {
            return Environment.MachineName;
        }

        protected string zl()
        {
            return Environment.OSVersion.Platform.ToString();
        }
    }

    /// <summary>
    /// The clock the trial is measured by: seconds since 1970 (UTC).
    /// </summary>
    internal static class q
    {
        public static long jz()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }

    /// <summary>
    /// Sends the online check request and returns the answer.
    /// </summary>
    internal static class m
    {
        public const int TimeoutMs = 5000;

        public static async Task<string> jg(string url)
        {
            using (var client = new System.Net.Http.HttpClient())
            {
                client.Timeout = TimeSpan.FromMilliseconds(TimeoutMs);
                return await client.GetStringAsync(url);
            }
        }
    }

    /// <summary>
    /// Tells whether the stored key is checked online: 0 when a key is stored.
    /// </summary>
    internal static class aeu
    {
        public static int nz()
        {
            return LicenseManager.Instance().GetPassword() == "" ? 1 : 0;
        }
    }

    /// <summary>
    /// The registration window, refreshed after the online check.
    /// </summary>
    internal static class ng
    {
        public static DVDBurner.FormRegister Instance;
    }

    /// <summary>
    /// Checks a registration key against its name and gives the edition it unlocks. No key
    /// scheme is known here, so every key is refused.
    /// </summary>
    internal static class KeyVerifier
    {
        public static bool Verify(string keyWord, string serialNo, out int edition)
        {
            edition = 0;
            return false;
        }
    }
}
