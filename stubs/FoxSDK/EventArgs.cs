// Stand-in for the FoxSDK burning SDK (a plain stand-in recorder), written from the program's
// callers (App/Burning/DiscBurner.cs, DVDBurner/FormEraseCDRW.cs, DVDBurner/FormMain*.cs).
// The event arguments; the fields are the ones the program's handlers read.

using System;

namespace FoxSDK
{
    /// <summary>
    /// m_strError is empty on success, the reason otherwise.
    /// </summary>
    public class BurnDoneEventArgs : EventArgs
    {
        public string m_strError;
    }

    /// <summary>
    /// m_strError is empty on success, the reason otherwise.
    /// </summary>
    public class EraseDoneEventArgs : EventArgs
    {
        public string m_strError;
    }

    /// <summary>
    /// The file whose data is being written.
    /// </summary>
    public class BurnFileEventArgs : EventArgs
    {
        public string m_strFileName;
    }

    /// <summary>
    /// Burn progress: percent written (0 to 100), bytes written and the image size in bytes.
    /// </summary>
    public class ProcessEventArgs : EventArgs
    {
        public float m_fPercent;
        public double m_dBytesWritten;
        public double m_dImageSize;
    }

    public class VideoScannerEventArgs : EventArgs
    {
        public float m_fPercent;
    }

    public class VideoScanDoneEventArgs : EventArgs
    {
    }

    public class VerifyFileEventArgs : EventArgs
    {
    }

    public class VerifyErrorEventArgs : EventArgs
    {
    }

    public class VerifyDoneEventArgs : EventArgs
    {
    }

    public class CompareFilesForArrangementEventArgs : EventArgs
    {
    }

    public class AddFileEventArgs : EventArgs
    {
    }
}
