namespace App.Burning
{

    /// <summary>
    /// Holds one media file's display name and length as read by the video editor.
    /// </summary>
    public class FileSource
    {
        public string DisplayName = StringTable.GetString9();
        public int[] TrackIndexes = null;
        public int Minutes = 0;
        public int Seconds = 0;





        public int ParseSource(string strPath)
        {
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            // The first count is read but never stored; the second and third become Minutes and
            // Seconds.
            VideoEditor.GetInstance().ReadStreamCounts(strPath, ref num, ref num2, ref num3);
            DisplayName = strPath;
            TrackIndexes = null;
            Minutes = num2;
            Seconds = num3;
            return 0;
        }
    }
}
