/*
 * Decides what this installation may do under its license and contacts a remote activation
 * endpoint. LicenseManager is a lazily created singleton whose methods read state through members
 * on that instance. It derives a license mode from either a verified key and code pair or a
 * numeric type, then gates features and purchase prompts on that mode. Trial checks add na days,
 * counted as 24*60*60 units each, to a stored start value and compare the sum with q.jz().
 * ActivationClient is a second singleton that builds a query URL, sends it, and reports only
 * whether sending threw.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Security.Policy;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

using GTCommonLib2;
using GTCommonLib2.GTBurnEngine;

using __nabfbd10daf8965c8860b3582;

namespace App.Burning
{
    internal enum ActivationMode
    {
        Manual = 0,
        Automatic = 1,
        /// <summary>
        /// Idle shares the value 0 with Manual, so the two cannot be told apart at run time.
        /// </summary>
        Idle = Manual,
        Erasing = 2,
    }

    public enum ValidationResult
    {
        Valid = 0,
        Invalid = 1,
        /// <summary>
        /// Ok and Drive alias Valid, and NoDevice and Image alias Invalid, so this enum holds only
        /// two distinct values.
        /// </summary>
        Ok = Valid,
        Drive = Valid,
        NoDevice = Invalid,
        Image = Invalid,
    }

    public enum LicenseType
    {
        Unlicensed = 0,
        Trial = 1,
        Standard = 2,
        Professional = 3,
        Enterprise = 4,
        Basic = 5,
        Ultimate = 6,
        /// <summary>
        /// Every name from here down reuses one of the values 1 to 6; BluRay, de_From_Disc and
        /// Hybrid are all 3, so a switch cannot tell them apart.
        /// </summary>
        FileFormat = Trial,
        Udf = Basic,
        ISO_UDF = Standard,
        Hybrid = Professional,
        Iso = Ultimate,
        de_From_Directory1 = FileFormat,
        de_From_Directory2 = Udf,
        de_From_Directory3 = ISO_UDF,
        de_From_Disc = Hybrid,
        de_From_ISO = Iso,
        BluRay = Hybrid,
        Avchd = Iso,
        Video = ISO_UDF,
    }

    internal enum ErrorCode
    {
        None = 0,
        Invalid = 1,
        Expired = 2,
        Network = 3,
        Timeout = 4,
        Corrupt = 5,
        Revoked = 6,
        Mismatch = 7,
        Unknown = 8,
        CdStandard = 9,
        CdShort = 10,
        Dvd = 11,
        BdSingle = 12,
        BdDual = 13,
        BdTriple = 14,
        BdSingleLong = 15,
        BdDualLong = 16,
        BdTripleLong = 17,
        /// <summary>
        /// These names alias the Bd members, so BluRay25 equals BdSingle (12), up to
        /// BluRay100Compact equalling BdTripleLong (17).
        /// </summary>
        BluRay25 = BdSingle,
        BluRay50 = BdDual,
        BluRay100 = BdTriple,
        BluRay25Compact = BdSingleLong,
        BluRay50Compact = BdDualLong,
        BluRay100Compact = BdTripleLong,
    }

    internal enum ProductEdition
    {
        Basic = 0,
        Standard = 1,
        Plus = 2,
        Pro = 3,
        Premium = 4,
        Ultimate = 5,
        Custom = 6,
        /// <summary>
        /// Idle aliases Basic (0), while Burning and Complete carry on after Custom with 7 and 8.
        /// </summary>
        Idle = Basic,
        Burning = 7,
        Complete = 8,
    }

    internal partial class LicenseManager : LicenseBase
    {
        /// <summary>
        /// Double-checked locking on nt, which the static constructor creates. The outer test skips
        /// the lock once ns is set, and the inner test stops two threads that both passed the outer
        /// test from creating two instances.
        /// </summary>
        public static LicenseManager Instance()
        {
            if (ns == null)
            {
                lock (nt)
                {
                    if (ns == null)
                    {
                        ns = new LicenseManager();
                    }
                }
            }
            return ns;
        }

        public override string GetStatusMessage()
        {
            // A null from the underlying member becomes an empty string, so callers can display or
            // concatenate the result without a null check.
            string str = Instance().__n078c3b9187bba22ee73714f0();
            if (str == null)
            {
                return "";
            }
            return str;
        }

        public override string GetDetailMessage()
        {
            string str = Instance().__nebbaeff94ac306615f1cc71a();
            if (str == null)
            {
                return "";
            }
            return str;
        }

        public bool IsRegistered()
        {
            // Returns the static flag mt, which the static constructor initialises to false.
            return mt;
        }

        // 获取资源信息。
        public string GetResourceString(string str)
        {
            // A new ResourceManager for base name "UILanguage" is built on every call, and a key
            // that is not found yields "" instead of null.
            return new System.Resources.ResourceManager("UILanguage"
                    , typeof(DVDBurner.FormMain).Assembly).GetString(str)
                    ?? ""; ;
        }

        // 获取消息框显示标题。
        public string GetProductName()
        {
            return nx("NoticeBoxTitle");
        }

        public bool IsTrialExpired()
        {
            // When this check returns true, the trial counts as expired at once, whatever the
            // dates say.
            if (Instance().__n3d83813f5056a2fed5984f66())
            {
                return true;
            }
            long expireTime = Instance().__n4fc050ef1d0f70e6d67e7dff() + na * 24 * 60 * 60;
            long now = q.jz();
            long remain = expireTime - now;
            // remain must lie within [0, na days], which is [0, 604800] with na = 7. For example,
            // start 1000 and now 701000 give 605000 - 701000 = -96000, so the trial has expired; a
            // start value later than now makes remain exceed 604800, which also counts as expired.
            if (remain >= 0 && remain <= na * 24 * 60 * 60)
            {
                return false;
            }
            // Only the out-of-range path reaches this call, just before it reports expiry.
            Instance().__n1bcfb6d09f222b7017c613ae();
            return true;
        }

        // 获取剩余试用天数。
        public long GetRemainingTrialDays()
        {
            // The result is in the same units as the 24*60*60 day factor, not a count of days;
            // 86400 remaining returns 86400.
            long expireTime = Instance().__n4fc050ef1d0f70e6d67e7dff() + na * 24 * 60 * 60;
            long now = q.jz();
            long remain = expireTime - now;
            if (remain < 0)
            {
                remain = 0;
            }
            // Anything above 15 days, which is 1,296,000, is reported as 0, the same as an expired
            // trial.
            if (remain > 15 * 24 * 60 * 60)
            {
                remain = 0;
            }
            return remain;
        }

        public bool HasLicenseKey()
        {
            // of() is tested before og(), the same order GetLicenseMode uses, so when both hold
            // the key path wins.
            if (Instance().of())
            {
                return true;
            }
            if (Instance().og())
            {
                return true;
            }
            return false;
        }

        // 检查授权码是否为预设。
        public bool IsAllowedKey(string str)
        {
            // Three exact strings and one prefix are refused. A null str passes the equality
            // tests, then throws at StartsWith.
            if (str == StringTable.GetString54())
            {
                return false;
            }
            if (str == StringTable.GetString55())
            {
                return false;
            }
            if (str == StringTable.GetString56())
            {
                return false;
            }
            if (str.StartsWith(StringTable.GetString57()))
            {
                return false;
            }
            return true;
        }

        public bool IsBuildAllowed()
        {
            string key = Instance().GetPassword();
            if (key.StartsWith(StringTable.GetString58()))
            {
                // Substring(9) throws ArgumentOutOfRangeException when the key is shorter than 9
                // characters. The rest of the key must parse as an int no greater than 5106; for
                // example, 5000 passes and 5107 fails, and negative numbers parse and pass.
                string numText = key.Substring(9);
                int number = 0;
                if (int.TryParse(numText, out number) && number <= 5106)
                {
                    return true;
                }
            }
            return false;
        }

        // 获取授权范围。
        public int GetLicenseMode()
        {
            // Modes are mw = 0, mx = 1, my = 2 and mz = 3, all set in the static constructor. With
            // no key at all the result is 0.
            if (!HasLicenseKey())
            {
                return mw;
            }

            if (Instance().of())
            {
                string key = Instance().GetPassword();
                string code = Instance().GetReleaseTo();
                int mode = mw;
                // If KeyVerifier.Verify rejects the key and code pair, the result falls back to mw (0) rather
                // than the mode it may have written.
                if (!KeyVerifier.Verify(key, code, out mode))
                {
                    return mw;
                }
                return mode;
            }
            else if (Instance().og())
            {
                int type = Instance().__n30bff196e7dcd18be6333129();
                // The numeric type maps 35 to 1, 36 to 2 and 37 to 3; any other value gives 0.
                if (type == 35)
                {
                    return mx;
                }
                else if (type == 36)
                {
                    return my;
                }
                else if (type == 37)
                {
                    return mz;
                }
                return mw;
            }

            return mw;
        }

        // 显示告知类消息。
        public void ShowMessage(string str)
        {
            string title = Instance().GetProductName();
            // Shows a modal information box titled with the product name, blocking the calling
            // thread until it is dismissed.
            MessageBox.Show(str
                , title
                , MessageBoxButtons.OK
                , MessageBoxIcon.Information);
        }

        public bool IsLicensedMode()
        {
            int mode = Instance().GetLicenseMode();
            // Modes 2 and 3 always count as licensed, mode 1 counts only when IsBuildAllowed
            // passes, and mode 0 never counts.
            if (mode == my)
            {
                return true;
            }
            else if (mode == mz)
            {
                return true;
            }
            else if (mode == mx)
            {
                if (Instance().IsBuildAllowed())
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsExpired()
        {
            // Mode 3 counts here as well as in IsLicensedMode, so a mode-3 install is both
            // licensed and expired.
            if (Instance().GetLicenseMode() == mz)
            {
                return true;
            }
            return false;
        }

        // 询问是否前往购买点数。
        public void PromptActivate()
        {
            string title = Instance().GetProductName();
            // The three prompt methods differ only in their resource key. Yes opens the purchase
            // page, and any other answer just returns.
            DialogResult result = MessageBox.Show(Instance().GetResourceString("DlgAskIsBuyMorePoint")
                , title
                , MessageBoxButtons.YesNo
                , MessageBoxIcon.Question);
            if (result == DialogResult.Yes)// 如果用户愿意购买点数。
            {
                Instance().OpenPurchase();
            }
            return;
        }

        // 询问是否前往购买基础先进版。
        public void PromptPurchase()
        {
            string title = Instance().GetProductName();
            DialogResult result = MessageBox.Show(Instance().GetResourceString("DlgAskIsBuyPro")
                , title
                , MessageBoxButtons.YesNo
                , MessageBoxIcon.Question);
            if (result == DialogResult.Yes)// 如果用户愿意购买。
            {
                Instance().OpenPurchase();
            }
            return;
        }

        // 询问是否前往购买标准先进版。
        public void PromptRenew()
        {
            string title = Instance().GetProductName();
            DialogResult result = MessageBox.Show(Instance().GetResourceString("DlgAskIsBuyPro2")
                , title
                , MessageBoxButtons.YesNo
                , MessageBoxIcon.Question);
            if (result == DialogResult.Yes)// 如果用户愿意购买。
            {
                Instance().OpenPurchase();
            }
            return;
        }

        /// <summary>
        /// Results come back only through min and max; the return value is always 0. Modes 1, 2 and
        /// 3 give 4/3, 16/9 and 16/10, and any other mode gives 0/0.
        /// </summary>
        public int GetModeValues(int mode, ref int min, ref int max)
        {
            if (mode == 0)
            {
                min = 0;
                max = 0;
            }
            else if (mode == 1)
            {
                min = 4;
                max = 3;
            }
            else if (mode == 2)
            {
                min = 16;
                max = 9;
            }
            else if (mode == 3)
            {
                min = 16;
                max = 10;
            }
            else
            {
                min = 0;
                max = 0;
            }
            return 0;
        }

        public int GetModeValues(ref int min, ref int max)
        {
            // The mode comes from oz() on the instance instead of from a caller.
            int prt = Instance().oz();
            return Instance().GetModeValues(prt, ref min, ref max);
        }

        /// <summary>
        /// 0 and 1 pass through unchanged, and every other value, including negatives, becomes 2.
        /// </summary>
        public int NormalizeMode(int prt_typ)
        {
            if (prt_typ == 0)
            {
                return 0;
            }
            else if (prt_typ == 1)
            {
                return 1;
            }
            return 2;
        }

        public int GetNormalizedMode()
        {
            int prt_typ = Instance().pa();
            return Instance().NormalizeMode(prt_typ);
        }

        /// <summary>
        /// All five formatters use the same format string, with pg() as argument {0}; this method
        /// and FormatProductKeyLine produce identical output.
        /// </summary>
        public string FormatProductAndKey()
        {
            string inch = Instance().po();
            string cm = Instance().pg();
            return string.Format(StringTable.GetString62(), cm, inch);
        }

        public string FormatProductKeyLine()
        {
            string inch = Instance().po();
            string cm = Instance().pg();
            return string.Format(StringTable.GetString62(), cm, inch);
        }

        public string FormatProductAndMachine()
        {
            string cm = Instance().pg();
            string width = Instance().pm();
            return string.Format(StringTable.GetString62(), cm, width);
        }

        public string FormatProductAndKeyAlt()
        {
            string cm = Instance().pg();
            string range = Instance().po();
            return string.Format(StringTable.GetString62(), cm, range);
        }

        public string FormatProductAndDate()
        {
            string cm = Instance().pg();
            string range = Instance().pq();
            return string.Format(StringTable.GetString62(), cm, range);
        }

        /// <summary>
        /// Being async void, this method cannot be awaited, and an exception from ValidateAsync
        /// does not reach the caller. BeginInvoke posts the update to the thread that owns the
        /// form's handle, whichever thread the await resumed on; the IsDisposed test keeps a closed
        /// form from receiving the post.
        /// </summary>
        public async void ShowPromptAsync()
        {
            await Instance().ValidateAsync();

            // 更新界面显示。
            if (App.Burning.ng.Instance != null && !App.Burning.ng.Instance.IsDisposed)
            {
                App.Burning.ng.Instance.BeginInvoke(() => {
                    App.Burning.ng.Instance.UpdateRegistrationState();
                });
            }
        }

        public async Task ValidateAsync()
        {
            await Instance().RefreshAsync();
        }

        public async Task RefreshAsync()
        {
            // The serial lookup runs only when aeu.nz() returns 0. An empty result from reading
            // DVDVCDCutDelete.txt under abf() falls back to the password.
            if (aeu.nz() == 0)
            {
                string key = Instance().GetPassword();
                string sn = aew(abf() + "DVDVCDCutDelete.txt");
                if (sn == "")
                {
                    sn = key;
                }
                // Exceptions from nai are caught and dropped, so the CheckResult.txt step below
                // still runs.
                try
                {
                    await nai(key, sn);
                }
                catch (Exception ex)
                {
                }
            }
            // Runs on every call, whether or not the serial step ran.
            await nal(agj + "CheckResult.txt", Instance().nm());
        }

        /// <summary>
        /// The constructor is public, so Instance is not the only way to create one.
        /// </summary>
        public LicenseManager()
        {
            mu = StringTable.GetString74();
            mv = StringTable.GetString75();
        }

        static LicenseManager()
        {
            // The mode constants and na must be set before any instance method runs; the static
            // constructor guarantees this ordering for the first access. nt must also exist before
            // Instance locks on it.
            mt = false;
            mw = 0;
            mx = 1;
            my = 2;
            mz = 3;
            na = 7;
            nb = 15;
            nc = 4800;
            nd = StringTable.GetString76();
            ne = StringTable.GetString77();
            nf = StringTable.GetString78();
            ng = StringTable.GetString79();
            nh = StringTable.GetString80();
            ni = StringTable.GetString81();
            nj = StringTable.GetString82();
            nk = StringTable.GetString83();
            ns = null;
            nt = new object();
        }
    }

    internal class ActivationClient : ActivationBase
    {
        /// <summary>
        /// The private constructor leaves Instance as the only way to obtain an object.
        /// </summary>
        private ActivationClient()
        {

        }

        public static ActivationClient Instance()
        {
            if(instance == null)
            {
                lock(syncRoot)
                {
                    if(instance == null)
                    {
                        instance = new ActivationClient();
                    }
                }
            }
            return instance;
        }

        public override string GetStatusMessage()
        {
            return LicenseManager.Instance().__n16de91ec16b843f75f48de99();
        }

        public async Task<bool> ValidateKeyAsync(string str)
        {
            // Uses zh() as the length argument.
            return await ValidateKeyWithTimeoutAsync(str, zh());
        }

        public async Task<bool> ValidateKeyWithTimeoutAsync(string str, long len)
        {
            bool ok = false;
            try
            {
                // str and len are appended to the query string as they are.
                string url = zi + "?action=19"
                    + "&ID=user_" + zj()
                    + "&Password=ok"
                    + "&OBJID=" + zk() + "_" + zl() + "_" + LicenseManager.Instance().pqju()
                    + "&WidthOfSeatCenter=" + str
                    + "&WidthOfSeatCenterLen=" + len.ToString();
                // Any result of m.jg is discarded: true means only that the request completed, and
                // false means it threw and the exception was swallowed.
                await m.jg(url);
                ok = true;
            }
            catch (Exception ex) { }
            return ok;
        }
        
        private static ActivationClient instance;

        private static object syncRoot;
        static ActivationClient()
        {
            // The static constructor runs before any Instance call, so syncRoot exists before it
            // is used as a lock.
            instance = null;
            syncRoot = new object();
        }
    }
}
