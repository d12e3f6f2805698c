/*
 * File source that also carries a Note string, which starts as StringTable.GetString9.
 */
namespace App.Burning
{

    public class AudioSource : FileSource
    {
        public string Note = StringTable.GetString9();
    }
}
