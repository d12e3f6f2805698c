/*
 * Holds a media file's path, its track indexes and its duration, which ParseSource fills from
 * VideoEditor.
 */
namespace App.Burning
{

    public class FileSource
    {
        public string DisplayName = StringTable.GetString9();
        public int[] TrackIndexes = null;
        public int Minutes = 0;
        public int Seconds = 0;





        public int ParseSource(string strPath)
        {
            double duration = VideoEditor.GetInstance().ReadDuration(strPath);
            DisplayName = strPath;
            TrackIndexes = null;
            // The cast applies to duration before dividing, so 125.7 seconds gives Minutes 2 and
            // Seconds 5.
            Minutes = (int)duration / 60;
            Seconds = (int)duration % 60;
            return 0;
        }
    }
}
