/*
 * Holds burn settings as public, mutable fields that callers set and read directly. SetSourcePath
 * is the only method, and it stores the given path in SourcePath unchanged, with no validation.
 */
using System;
using FoxSDK;
using System.Windows.Forms;

namespace App.Burning
{
	internal class BurnParameters
	{
		    public string	SourcePath;
		    public int		FirstTrack;
		    public int		LastTrack;
		    public int		SectorCount;
            public int[]    StreamIndexes;
		    public int		WriteSpeed;
		    public int		AudioCount;
		    public int		SubtitleCount;
		    public int[]    StreamPids;
			    public int		Flags;
			    public int		PidAudioCount;
		    public int		PidSubtitleCount;
		    public double	ElapsedSeconds;
		    public double	TotalSeconds;

		    /// <summary>
		    /// Takes the path of the listed file; it is kept in SourcePath.
		    /// </summary>
		    public void SetSourcePath(string path)
		    {
		        SourcePath = path;
		    }
	}
}
