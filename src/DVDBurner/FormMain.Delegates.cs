/*
 * Declares three private delegate types for the main form: one takes no parameters, and the other
 * two match the video scanner's progress and scan-done event signatures.
 */
using FoxSDK;
using GTCommonLib2;
using System.Windows.Forms;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        delegate void ProcessTasksDelegate();
        delegate void ScannerDelegate(object sender, VideoScannerEventArgs e);
        delegate void ScanDoneDelegate(object sender, VideoScanDoneEventArgs e);
    }
}
