using System;
using FoxSDK;
using System.Windows.Forms;

namespace App.Burning
{
	/// <summary>
	/// Plain field bag with no checks; callers keep counts, sizes and arrays consistent.
	/// </summary>
	internal class BurnParameters
	{
		    public string	VolumeName;
		    public int		FirstTrack;
		    public int		LastTrack;
		    public int		SectorCount;
            public int[]    TrackSizes;
		    public int		WriteSpeed;
		    public int		BufferSize;
		    public int		Retries;
		    public int[]    SectorOffsets;
			    public int		Flags;
			    public int		Mode;
		    public int		Timeout;
		    public double	ElapsedSeconds;
		    public double	TotalSeconds;

		    /// <summary>
		    /// Takes the path of the listed file; it is kept in VolumeName.
		    /// </summary>
		    public void SetSourcePath(string path)
		    {
		        VolumeName = path;
		    }
	}
}
