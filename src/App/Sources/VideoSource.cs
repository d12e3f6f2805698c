/*
 * File source that also carries a Description string, which starts as StringTable.GetString9.
 */
namespace App.Sources
{

    public class VideoSource : App.Burning.FileSource
    {
        public string Description = App.StringTable.GetString9();
    }
}
