namespace App.Burning
{

    /// <summary>
    /// One stream of a media file, as VideoEditor.ReadStreamInfos fills it in.
    /// </summary>
    public class MediumDetails
    {
        public int StreamIndex;
        public int StreamType;
        public int FirstTrackNumber;
        public string Language;
        public double FrameRate;
        public double BitRate;
        public int Width;
        public int Height;
        public ulong TotalBytes;
        public int Channels;
        public int SampleRate;
    }
}
