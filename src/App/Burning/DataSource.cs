/*
 * File source that also carries a Label string, which starts as StringTable.GetString9.
 */
namespace App.Burning
{

    public class DataSource : FileSource
    {
        public string Label = StringTable.GetString9();
    }
}
