namespace App.Burning
{

    /// <summary>
    /// Plain holder of medium figures; nothing here fills it, so every field keeps its zero or null
    /// default until a caller sets it.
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
