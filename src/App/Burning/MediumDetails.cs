namespace App.Burning
{

    /// <summary>
    /// One stream of a media file, as VideoEditor.ReadStreamInfos fills it in.
    /// </summary>
    public class MediumDetails
    {
        public int TrackCount;
        public int SessionCount;
        public int FirstTrackNumber;
        public string VolumeLabel;
        public double TotalSize;
        public double FreeSize;
        public int MaxSpeed;
        public int CurrentSpeed;
        public ulong TotalBytes;
        public int BlockSize;
        public int SectorCount;
    }
}
