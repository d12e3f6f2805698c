// Stand-in for the FoxSDK burning SDK (a plain stand-in recorder), written from the program's
// callers (App/Burning/DiscBurner.cs, DVDBurner/FormEraseCDRW.cs, DVDBurner/FormMain*.cs).
// The enums, the medium report, the speeds and the burn options.

namespace FoxSDK
{
    /// <summary>
    /// The project kinds DiscBurner.CreateProject asks for (3, 4, 5 and 8). DVD and BD projects
    /// get a UDF file system next to ISO 9660.
    /// </summary>
    public enum ProjectType
    {
        VideoCd = 3,
        SuperVideoCd = 4,
        DvdVideo = 5,
        BluRayVideo = 8,
    }

    /// <summary>
    /// Which files AddDir takes: a file is left out when it has an attribute (hidden, system) that
    /// the mask lacks; sub-folders are entered only with Directory. DiscBurner passes 127 (all).
    /// </summary>
    [System.Flags]
    public enum FileAttributes
    {
        ReadOnly = 1,
        Hidden = 2,
        System = 4,
        Directory = 8,
        Archive = 16,
        Normal = 32,
        Temporary = 64,
        All = 127,
    }

    /// <summary>
    /// Where AddDir puts the files under its destination folder: all side by side, at their path
    /// relative to the source folder, or under a folder named like the source folder (2, the value
    /// DiscBurner uses).
    /// </summary>
    public enum SavePathOption
    {
        NoPath = 0,
        RelativePath = 1,
        WithFolderName = 2,
    }

    /// <summary>
    /// 0 is blank (always writable for DiscBurner), 2 a closed disc (writable for DiscBurner only
    /// when rewritable), 1 a disc written without closing it.
    /// </summary>
    public enum MediumStatus
    {
        Empty = 0,
        Appendable = 1,
        Complete = 2,
        NoMedium = 3,
    }

    /// <summary>
    /// Medium type codes as DiscBurner reads them: IsCdMedium, IsDvdMedium and IsBdMedium give
    /// the kind, IsWritableMedium's list (writable when closed) gives the rewritable ones. Each
    /// name says the kind, write-once or rewritable, and the code.
    /// </summary>
    public enum MediumType
    {
        NoMedium = 0,
        DvdWriteOnce2 = 2,
        DvdRewritable3 = 3,
        CdWriteOnce5 = 5,
        CdWriteOnce6 = 6,
        CdRewritable7 = 7,
        CdRewritable8 = 8,
        CdRewritable9 = 9,
        CdRewritable10 = 10,
        CdWriteOnce11 = 11,
        DvdWriteOnce13 = 13,
        DvdRewritable14 = 14,
        CdWriteOnce15 = 15,
        CdRewritable16 = 16,
        CdWriteOnce17 = 17,
        BdWriteOnce18 = 18,
        BdRewritable19 = 19,
        BdWriteOnce21 = 21,
        CdWriteOnce22 = 22,
        CdRewritable23 = 23,
        CdWriteOnce25 = 25,
        CdWriteOnce26 = 26,
        CdRewritable27 = 27,
    }

    /// <summary>
    /// What is in the drive. Size is the capacity in bytes, UsedSize the bytes written on it;
    /// both are double so UsedSize / Size is a fraction.
    /// </summary>
    public class MediumInfo
    {
        internal MediumInfo(MediumType typeCode, MediumStatus status, double size, double usedSize)
        {
            TypeCode = typeCode;
            Status = status;
            Size = size;
            UsedSize = usedSize;
        }

        public MediumType TypeCode { get; }
        public MediumStatus Status { get; }
        public double Size { get; }
        public double UsedSize { get; }
    }

    /// <summary>
    /// One writing speed, as a multiple of the medium's 1x speed ("8x").
    /// </summary>
    public class Speed
    {
        private readonly int factor;

        internal Speed(int factor)
        {
            this.factor = factor;
        }

        public override string ToString()
        {
            return factor + "x";
        }
    }

    /// <summary>
    /// Options of BurnISO. The stand-in uses TestBurn (nothing is written and the medium is left
    /// as it was) and FinalizeDisk (the medium ends closed rather than appendable); the others
    /// are kept only.
    /// </summary>
    public class BurnIsoOptions
    {
        public int WriteMethod { get; set; }
        public bool FinalizeDisk { get; set; }
        public bool TestBurn { get; set; }
        public bool PerformOPC { get; set; }
        public int CacheSize { get; set; }
        public bool UnderrunProtection { get; set; }
        public bool EjectAfterBurn { get; set; }
        public bool AutoErase { get; set; }
    }

    /// <summary>
    /// Options of a project burn (Burner.Options): those of BurnISO, plus the file systems the
    /// image gets besides ISO 9660 (Joliet and Rock Ridge names).
    /// </summary>
    public class BurnOptions : BurnIsoOptions
    {
        public bool Joliet { get; set; }
        public bool RockRidge { get; set; }
    }
}
