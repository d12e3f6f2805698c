/*
 * Wraps a native DVD and BD helper library for managed callers through one lazily created
 * instance. On first use, the private constructor registers the same two strings with the
 * library's four registration entry points. It then installs static forwarding delegates as the
 * library's message, progress and completion callbacks. Callers swap in their own handlers with
 * the Set methods, and each forwarding delegate reads the matching handler field at the moment it
 * is called. Start and stop operations run their native calls on the thread pool and return the
 * native int through a Task, while BD stream details are copied from fixed-width native buffers
 * into ConnectionInfo objects.
 */
using App;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


using System.Threading.Tasks;

namespace App.Burning
{
    /// <summary>
    /// All state is static, and the constructor is what performs native registration and callback
    /// installation. Reach instance methods through GetInstance so that this setup has already run
    /// before any native operation is started.
    /// </summary>
    internal class DvdHelper
    {
        /// <summary>
        /// Marshaled with the ANSI character set, so the native side passes a narrow,
        /// null-terminated string that is converted to a managed string before the handler runs.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public delegate void MessageCallback(string msg);

        /// <summary>
        /// Receives a percentage plus done and total counts as 64-bit values. The Unicode character
        /// set has no effect on this signature because no string is passed.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public delegate void ProgressCallback(int percent, long done, long total);

        /// <summary>
        /// Receives one int code when a native operation ends. The forwarding methods pass it on
        /// unchanged, so its meaning is whatever the library assigns.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public delegate void CompleteCallback(int error);

        /// <summary>
        /// Null until the first GetInstance call, and assigned only inside that method's locked
        /// branch.
        /// </summary>
        private static DvdHelper m_instance = null;

        /// <summary>
        /// Used only by GetInstance, so that two threads cannot both run the constructor and
        /// register with the native library twice.
        /// </summary>
        private static object m_objLocker = new object();

        /// <summary>
        /// message
        /// </summary>
        private static MessageCallback m_callbackOnMessageMPlex = null;

        /// <summary>
        /// progress
        /// </summary>
        private static ProgressCallback m_callbackOnProgressMPlex = null;

        /// <summary>
        /// end
        /// </summary>
        private static CompleteCallback m_callbackOnCompleteMPlex = null;

        /// <summary>
        /// message
        /// </summary>
        private static MessageCallback m_callbackOnMessageMakeDVDISO = null;

        /// <summary>
        /// progress
        /// </summary>
        private static ProgressCallback m_callbackOnProgressMakeDVDISO = null;

        /// <summary>
        /// end
        /// </summary>
        private static CompleteCallback m_callbackOnCompleteMakeDVDISO = null;

        /// <summary>
        /// message
        /// </summary>
        private static MessageCallback m_callbackOnMessageMakeDVD = null;

        /// <summary>
        /// progress
        /// </summary>
        private static ProgressCallback m_callbackOnProgressMakeDVD = null;

        /// <summary>
        /// end
        /// </summary>
        private static CompleteCallback m_callbackOnCompleteMakeDVD = null;

        /// <summary>
        /// message
        /// </summary>
        private static MessageCallback m_callbackOnMessageMakeBD = null;

        /// <summary>
        /// progress
        /// </summary>
        private static ProgressCallback m_callbackOnProgressMakeBD = null;

        /// <summary>
        /// end
        /// </summary>
        private static CompleteCallback m_callbackOnCompleteMakeBD = null;

        /// <summary>
        /// These static delegates are the ones handed to the native setters in the constructor. The
        /// library keeps a function pointer generated from each delegate, so each delegate must
        /// stay reachable for as long as the library may call it, and static fields tie that
        /// lifetime to the type. Each delegate forwards to a Raise method, which reads the
        /// replaceable handler field, so user handlers can change without calling the native
        /// setters again.
        /// </summary>
        private static MessageCallback m_callbackStatic_MPlexMessage = new MessageCallback(RaiseMPlexMessage);
        private static ProgressCallback m_callbackStatic_MPlexProgress = new ProgressCallback(RaiseMPlexProgress);
        private static CompleteCallback m_callbackStatic_MPlexComplete = new CompleteCallback(RaiseMPlexComplete);

        /// <summary>
        /// Same pattern for the MakeDVD component; these delegates are installed through the
        /// MakeDVD callback setters.
        /// </summary>
        private static MessageCallback m_callbackStatic_MakeDVDMessage = new MessageCallback(RaiseMakeDvdMessage);
        private static ProgressCallback m_callbackStatic_MakeDVDProgress = new ProgressCallback(RaiseMakeDvdProgress);
        private static CompleteCallback m_callbackStatic_MakeDVDComplete = new CompleteCallback(RaiseMakeDvdComplete);

        /// <summary>
        /// MakeDVDISO forwarding delegates, installed through the MakeDVDISO callback setters in
        /// the constructor.
        /// </summary>
        private static MessageCallback m_callbackStatic_MakeDVDISOMessage = new MessageCallback(RaiseMakeDvdIsoMessage);
        private static ProgressCallback m_callbackStatic_MakeDVDISOProgress = new ProgressCallback(RaiseMakeDvdIsoProgress);
        private static CompleteCallback m_callbackStatic_MakeDVDISOComplete = new CompleteCallback(RaiseMakeDvdIsoComplete);

        /// <summary>
        /// MakeBD forwarding delegates, installed through the MakeBD callback setters in the
        /// constructor.
        /// </summary>
        private static MessageCallback m_callbackStatic_MakeBDMessage = new MessageCallback(RaiseMakeBdMessage);
        private static ProgressCallback m_callbackStatic_MakeBDProgress = new ProgressCallback(RaiseMakeBdProgress);
        private static CompleteCallback m_callbackStatic_MakeBDComplete = new CompleteCallback(RaiseMakeBdComplete);

        /// <summary>
        /// Byte width of one entry in each of the four string buffers filled by
        /// GTBDGetFileStreamInfo. GetBdFileStreams allocates this many bytes per stream and steps
        /// by this amount to reach the next entry's string.
        /// </summary>
        private const int BD_sizeof_Struct = 512;

        /// <param name="szGenMPlexPath"></param>
        /// <param name="szAacEncPath"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private extern static int RegisterDll_MPlex([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szGenMPlexPath, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szAacEncPath);
        /// <param name="szRetainedFilesFolder"></param>
        /// <param name="szMakeDvdBase"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private extern static int RegisterDll_MakeDVDISO([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szRetainedFilesFolder, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szMakeDvdBase);
        /// <param name="szRetainedFilesFolder"></param>
        /// <param name="szMakeDvdBase"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private extern static int RegisterDll_DVDAuthor([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szRetainedFilesFolder, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szMakeDvdBase);
        /// <param name="szRetainedFilesFolder"></param>
        /// <param name="szMakeDvdBase"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private extern static int RegisterDll_BDAuthor([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szRetainedFilesFolder, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szMakeDvdBase);

        /// <summary>
        /// MPlex
        /// </summary>
        /// <param name="nCount"></param>
        /// <param name="szOutPutFile"></param>
        /// <param name="szSources"></param>
        /// <param name="nFLGSrc"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStartMPlex(int nCount, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szOutPutFile, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.LPWStr, SizeConst = 1)] string[] szSources, int nFLGSrc);

        /// <summary>
        /// MPlex
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStopMPlex();

        /// <summary>
        /// MakeDVDISO
        /// </summary>
        /// <param name="szRetainedFilesFolder"></param>
        /// <param name="szDstFile"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStartMakeDVDISO([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szRetainedFilesFolder, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szDstFile);

        /// <summary>
        /// MakeDVDISO
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStopMakeDVDISO();


        /// <summary>
        /// MakeDVD
        /// </summary>
        /// <param name="nCount"></param>
        /// <param name="szOutPutDir"></param>
        /// <param name="szSources"></param>
        /// <param name="nFLGSrc"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStartMakeDVD(int nCount, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szOutPutDir, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.LPWStr, SizeConst = 1)] string[] szSources, int nFLGSrc);

        /// <summary>
        /// MakeDVD
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStopMakeDVD();

        /// <summary>
        /// MakeBD
        /// </summary>
        /// <param name="szSources"></param>
        /// <param name="nSrcCount"></param>
        /// <param name="szBDMFName"></param>
        /// <param name="bIsVideoCD"></param>
        /// <param name="bMovFirstSec"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStartMakeBD([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.LPWStr, SizeConst = 1)] string[] szSources, int nSrcCount, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szBDMFName, bool bIsVideoCD, bool bMovFirstSec);

        /// <summary>
        /// MakeBD
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStopMakeBD();

        /// <param name="szInputFolder"></param>
        /// <param name="szOutPutFile"></param>
        /// <param name="pCallBackProgress"></param>
        /// <param name="pCallBackEnd"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStartBDMakeISOFromFolder([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szInputFolder, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szOutPutFile, ProgressCallback pCallBackProgress, CompleteCallback pCallBackEnd);

        /// <summary>
        /// Stops the folder-to-ISO operation. That operation has no callback setter of its own,
        /// because its progress and completion delegates are passed directly to
        /// GTStartBDMakeISOFromFolder.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTStopBDMakeISOFromFolder();

        /// <summary>
        /// MPlex
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private extern static IntPtr GTGetErrorMessageMPlex();

        /// <summary>
        /// MPlex message
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnMessageMPlex(MessageCallback pCallback);

        /// <summary>
        /// MPlex progress
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnProgressMPlex(ProgressCallback pCallback);

        /// <summary>
        /// MPlex end
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnCompleteMPlex(CompleteCallback pCallback);

        /// <summary>
        /// MakeDVDISO
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private extern static IntPtr GTGetErrorMessageMakeDVDISO();

        /// <summary>
        /// MakeDVDISO message
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnMessageMakeDVDISO(MessageCallback pCallback);

        /// <summary>
        /// MakeDVDISO progress
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnProgressMakeDVDISO(ProgressCallback pCallback);


        /// <summary>
        /// MakeDVDISO end
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnCompleteMakeDVDISO(CompleteCallback pCallback);

        /// <summary>
        /// MakeDVD
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private extern static IntPtr GTGetErrorMessageMakeDVD();

        /// <summary>
        /// MakeDVD message
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnMessageMakeDVD(MessageCallback pCallback);

        /// <summary>
        /// MakeDVD progress
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnProgressMakeDVD(ProgressCallback pCallback);

        /// <summary>
        /// MakeDVD end
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnCompleteMakeDVD(CompleteCallback pCallback);

        /// <summary>
        /// MakeBD
        /// </summary>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private extern static IntPtr GTGetErrorMessageMakeBD();

        /// <summary>
        /// MakeBD message
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnMessageMakeBD(MessageCallback pCallback);

        /// <summary>
        /// MakeBD progress
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnProgressMakeBD(ProgressCallback pCallback);

        /// <summary>
        /// MakeBD end
        /// </summary>
        /// <param name="pCallback"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTSetCallbackOnCompleteMakeBD(CompleteCallback pCallback);

        /// <summary>
        /// Get duration of one BD file.
        /// </summary>
        /// <param name="szFilePath"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static double GTBDGetFileDuration([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szFilePath);
        /// <summary>
        /// Get stream count of one BD file
        /// </summary>
        /// <param name="szFilePath"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTBDGetFileStreamCount([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szFilePath);
        /// <summary>
        /// Get stream PID list, type list and attribute list
        /// </summary>
        /// <param name="szFilePath"></param>
        /// <param name="nCount"></param>
        /// <param name="pPIDs"></param>
        /// <param name="pTypes"></param>
        /// <param name="szAttributes"></param>
        /// <param name="szTypes"></param>
        /// <param name="szLanguage"></param>
        /// <param name="szCoding"></param>
        [System.Runtime.InteropServices.DllImport("GTDVDHelperDll_x64.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private extern static int GTBDGetFileStreamInfo([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string szFilePath, int nCount, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I4, SizeParamIndex = 1)] int[] pPIDs, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I4, SizeParamIndex = 1)] int[] pTypes, IntPtr szAttributes, IntPtr szTypes, IntPtr szLanguage, IntPtr szCoding);

        /// <summary>
        /// Called by the library through m_callbackStatic_MPlexMessage. The null-conditional reads
        /// the handler field once, so a handler cleared between the check and the call does not
        /// cause a null dereference here. When no handler is set, the message is dropped.
        /// </summary>
        public static void RaiseMPlexMessage(string msg)
        {
            m_callbackOnMessageMPlex?.Invoke(msg);
        }

        /// <summary>
        /// Forwards MPlex progress unchanged to the current handler, if one is set. The values are
        /// neither clamped nor validated here.
        /// </summary>
        public static void RaiseMPlexProgress(int percent, long done, long total)
        {
            m_callbackOnProgressMPlex?.Invoke(percent, done, total);
        }

        /// <summary>
        /// Forwards the MPlex completion code unchanged. Nothing here resets state or clears
        /// handlers afterwards, so a handler stays installed for the next run.
        /// </summary>
        public static void RaiseMPlexComplete(int error)
        {
            m_callbackOnCompleteMPlex?.Invoke(error);
        }

        /// <summary>
        /// MakeDVDISO counterpart of RaiseMPlexMessage: it forwards to the current handler, or
        /// drops the message when none is set.
        /// </summary>
        public static void RaiseMakeDvdIsoMessage(string msg)
        {
            m_callbackOnMessageMakeDVDISO?.Invoke(msg);
        }

        /// <summary>
        /// Forwards MakeDVDISO progress to the current handler, if one is set, with the values
        /// unchanged.
        /// </summary>
        public static void RaiseMakeDvdIsoProgress(int percent, long done, long total)
        {
            m_callbackOnProgressMakeDVDISO?.Invoke(percent, done, total);
        }

        /// <summary>
        /// Forwards the MakeDVDISO completion code to the current handler, if one is set.
        /// </summary>
        public static void RaiseMakeDvdIsoComplete(int error)
        {
            m_callbackOnCompleteMakeDVDISO?.Invoke(error);
        }

        /// <summary>
        /// Forwards MakeDVD messages to the current handler, or drops them when no handler is set.
        /// </summary>
        public static void RaiseMakeDvdMessage(string msg)
        {
            m_callbackOnMessageMakeDVD?.Invoke(msg);
        }

        /// <summary>
        /// Forwards MakeDVD progress to the current handler, if one is set, with the values
        /// unchanged.
        /// </summary>
        public static void RaiseMakeDvdProgress(int percent, long done, long total)
        {
            m_callbackOnProgressMakeDVD?.Invoke(percent, done, total);
        }

        /// <summary>
        /// Forwards the MakeDVD completion code to the current handler, if one is set.
        /// </summary>
        public static void RaiseMakeDvdComplete(int error)
        {
            m_callbackOnCompleteMakeDVD?.Invoke(error);
        }

        /// <summary>
        /// Forwards MakeBD messages to the current handler, or drops them when no handler is set.
        /// </summary>
        public static void RaiseMakeBdMessage(string msg)
        {
            m_callbackOnMessageMakeBD?.Invoke(msg);
        }

        /// <summary>
        /// Forwards MakeBD progress to the current handler, if one is set. Folder-to-ISO progress
        /// does not come through here, because that operation takes its delegates directly.
        /// </summary>
        public static void RaiseMakeBdProgress(int percent, long done, long total)
        {
            m_callbackOnProgressMakeBD?.Invoke(percent, done, total);
        }

        /// <summary>
        /// Forwards the MakeBD completion code to the current handler, if one is set.
        /// </summary>
        public static void RaiseMakeBdComplete(int error)
        {
            m_callbackOnCompleteMakeBD?.Invoke(error);
        }
        /// <summary>
        /// init
        /// </summary>
        private DvdHelper()
        {
            // Both strings come from the string table and are passed, in the same order, to each
            // of the four registration calls below.
            string dvdhelper = StringTable.GetString84();
            string aacenc = StringTable.GetString85();
            // Each component is registered with the same pair of strings before any callback is
            // installed for it. The int each registration returns is not kept.
            RegisterDll_MPlex(dvdhelper, aacenc);
            RegisterDll_MakeDVDISO(dvdhelper, aacenc);
            RegisterDll_DVDAuthor(dvdhelper, aacenc);
            RegisterDll_BDAuthor(dvdhelper, aacenc);

            // Installs the MPlex forwarding delegates. This runs once per process, because the
            // constructor runs only from GetInstance's guarded branch. Later handler changes go
            // through the Set methods, not through these native setters.
            GTSetCallbackOnMessageMPlex(m_callbackStatic_MPlexMessage);
            GTSetCallbackOnProgressMPlex(m_callbackStatic_MPlexProgress);
            GTSetCallbackOnCompleteMPlex(m_callbackStatic_MPlexComplete);

            // MakeDVD callbacks are installed the same way: message, then progress, then
            // completion.
            GTSetCallbackOnMessageMakeDVD(m_callbackStatic_MakeDVDMessage);
            GTSetCallbackOnProgressMakeDVD(m_callbackStatic_MakeDVDProgress);
            GTSetCallbackOnCompleteMakeDVD(m_callbackStatic_MakeDVDComplete);

            // MakeDVDISO callbacks are installed the same way: message, then progress, then
            // completion.
            GTSetCallbackOnMessageMakeDVDISO(m_callbackStatic_MakeDVDISOMessage);
            GTSetCallbackOnProgressMakeDVDISO(m_callbackStatic_MakeDVDISOProgress);
            GTSetCallbackOnCompleteMakeDVDISO(m_callbackStatic_MakeDVDISOComplete);

            // MakeBD callbacks are installed the same way: message, then progress, then
            // completion.
            GTSetCallbackOnMessageMakeBD(m_callbackStatic_MakeBDMessage);
            GTSetCallbackOnProgressMakeBD(m_callbackStatic_MakeBDProgress);
            GTSetCallbackOnCompleteMakeBD(m_callbackStatic_MakeBDComplete);
            // just to make sure
            GC.KeepAlive(m_callbackStatic_MPlexMessage);
            GC.KeepAlive(m_callbackStatic_MPlexProgress);
            GC.KeepAlive(m_callbackStatic_MPlexComplete);

            GC.KeepAlive(m_callbackStatic_MakeDVDMessage);
            GC.KeepAlive(m_callbackStatic_MakeDVDProgress);
            GC.KeepAlive(m_callbackStatic_MakeDVDComplete);

            GC.KeepAlive(m_callbackStatic_MakeDVDISOMessage);
            GC.KeepAlive(m_callbackStatic_MakeDVDISOProgress);
            GC.KeepAlive(m_callbackStatic_MakeDVDISOComplete);

            GC.KeepAlive(m_callbackStatic_MakeBDMessage);
            GC.KeepAlive(m_callbackStatic_MakeBDProgress);
            GC.KeepAlive(m_callbackStatic_MakeBDComplete);
        }

        /// <summary>
        /// instance
        /// </summary>
        public static DvdHelper GetInstance()
        {
            // Double-checked lock. The outer test skips the lock once the instance exists. The
            // inner test stops a thread that waited on the lock from constructing a second time,
            // which would register with the library and install callbacks again.
            if (m_instance == null)
            {
                lock (m_objLocker)
                {
                    if (m_instance == null)
                    {
                        // Construction runs every native registration and callback installation.
                        // The first call therefore does all the setup, and any exception from
                        // loading the DLL surfaces from this call.
                        m_instance = new DvdHelper();
                    }
                }
            }
            // Every later call returns the same object without taking the lock.
            return m_instance;
        }
        /// <summary>
        /// MPlex
        /// </summary>
        public string GetMPlexErrorMessage()
        {
            // The native call returns a pointer to an ANSI string, which is copied into a new
            // managed string. The pointer is not freed here, so the buffer stays owned by the
            // library, and a null pointer gives a null result.
            return Marshal.PtrToStringAnsi(GTGetErrorMessageMPlex());
        }

        /// <summary>
        /// MakeDVDISO
        /// </summary>
        public string GetMakeDvdIsoErrorMessage()
        {
            // Same copy-out for the MakeDVDISO error text: the native buffer is left to the
            // library, and a null pointer gives null.
            return Marshal.PtrToStringAnsi(GTGetErrorMessageMakeDVDISO());
        }

        /// <summary>
        /// MakeDVD
        /// </summary>
        public string GetMakeDvdErrorMessage()
        {
            // Same copy-out for the MakeDVD error text.
            return Marshal.PtrToStringAnsi(GTGetErrorMessageMakeDVD());
        }

        /// <summary>
        /// MakeBD
        /// </summary>
        public string GetMakeBdErrorMessage()
        {
            // Same copy-out for the MakeBD error text. Both RunMakeBdAsync and
            // RunBdIsoFromFolderAsync read it on a nonzero result.
            return Marshal.PtrToStringAnsi(GTGetErrorMessageMakeBD());
        }

        /// <summary>
        /// MPlex message
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMPlexMessageCallback(MessageCallback Callback)
        {
            // Replaces any earlier handler, and null stops forwarding of MPlex messages. The
            // library keeps calling the static forwarding delegate, so the change applies from the
            // next message onward. Always returns 0.
            m_callbackOnMessageMPlex = Callback;
            return 0;
        }

        /// <summary>
        /// MPlex progress
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMPlexProgressCallback(ProgressCallback Callback)
        {
            // Replaces the MPlex progress handler; null drops progress reports. Always returns 0.
            m_callbackOnProgressMPlex = Callback;
            return 0;
        }

        /// <summary>
        /// MPlex end
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMPlexCompleteCallback(CompleteCallback Callback)
        {
            // Replaces the MPlex completion handler; null drops the completion code. Always
            // returns 0.
            m_callbackOnCompleteMPlex = Callback;
            return 0;
        }

        /// <summary>
        /// MakeDVDISO Message
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMakeDvdIsoMessageCallback(MessageCallback Callback)
        {
            // Replaces the MakeDVDISO message handler, which takes effect from the next native
            // message. Always returns 0.
            m_callbackOnMessageMakeDVDISO = Callback;
            return 0;
        }

        /// <summary>
        /// MakeDVDISO progress
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMakeDvdIsoProgressCallback(ProgressCallback Callback)
        {
            // Replaces the MakeDVDISO progress handler; null drops reports. Always returns 0.
            m_callbackOnProgressMakeDVDISO = Callback;
            return 0;
        }

        /// <summary>
        /// MakeDVDISO end
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMakeDvdIsoCompleteCallback(CompleteCallback Callback)
        {
            // Replaces the MakeDVDISO completion handler; null drops the code. Always returns 0.
            m_callbackOnCompleteMakeDVDISO = Callback;
            return 0;
        }

        /// <summary>
        /// MakeDVD Message
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMakeDvdMessageCallback(MessageCallback Callback)
        {
            // Replaces the MakeDVD message handler, which takes effect from the next native
            // message. Always returns 0.
            m_callbackOnMessageMakeDVD = Callback;
            return 0;
        }

        /// <summary>
        /// MakeDVD progress
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMakeDvdProgressCallback(ProgressCallback Callback)
        {
            // Replaces the MakeDVD progress handler; null drops reports. Always returns 0.
            m_callbackOnProgressMakeDVD = Callback;
            return 0;
        }

        /// <summary>
        /// MakeDVD end
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMakeDvdCompleteCallback(CompleteCallback Callback)
        {
            // Replaces the MakeDVD completion handler; null drops the code. Always returns 0.
            m_callbackOnCompleteMakeDVD = Callback;
            return 0;
        }

        /// <summary>
        /// MakeBD Message
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMakeBdMessageCallback(MessageCallback Callback)
        {
            // Replaces the MakeBD message handler, which takes effect from the next native
            // message. Always returns 0.
            m_callbackOnMessageMakeBD = Callback;
            return 0;
        }

        /// <summary>
        /// MakeBD progress
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMakeBdProgressCallback(ProgressCallback Callback)
        {
            // Replaces the MakeBD progress handler. It does not affect folder-to-ISO progress,
            // which uses the delegate passed to StartBdIsoFromFolderAsync. Always returns 0.
            m_callbackOnProgressMakeBD = Callback;
            return 0;
        }

        /// <summary>
        /// MakeBD end
        /// </summary>
        /// <param name="Callback"></param>
        public int SetMakeBdCompleteCallback(CompleteCallback Callback)
        {
            // Replaces the MakeBD completion handler; null drops the code. Always returns 0.
            m_callbackOnCompleteMakeBD = Callback;
            return 0;
        }

        /// <param name="nCount"></param>
        /// <param name="szOutPutFile"></param>
        /// <param name="szSources"></param>
        /// <param name="nFLGSrc"></param>
        public async Task<int> StartMPlexAsync(int nCount, string szOutPutFile, string[] szSources, int nFLGSrc)
        {
            // The native start call may block, so it runs on a thread-pool thread, and its int
            // result becomes the task's result. Set the handlers before starting so that early
            // messages and progress are not dropped by the forwarding methods.
            return await Task.Run(() =>
            {
                return GTStartMPlex(nCount, szOutPutFile, szSources, nFLGSrc);
            });
        }

        /// <summary>
        /// stop mplex
        /// </summary>
        public async Task<int> StopMPlexAsync()
        {
            return await Task.Run(() =>
            {
                // Stop also runs on a thread-pool thread, so awaiting it does not block the
                // caller's thread. The native return code is passed through unchanged.
                return GTStopMPlex();
            });
        }

        /// <param name="szRetainedFilesFolder"></param>
        /// <param name="szDstFile"></param>
        public async Task<int> StartMakeDvdIsoAsync(string szRetainedFilesFolder, string szDstFile)
        {
            return await Task.Run(() =>
            {
                // The folder and the destination file are passed as wide strings. Progress arrives
                // through the MakeDVDISO handlers set beforehand.
                return GTStartMakeDVDISO(szRetainedFilesFolder, szDstFile);
            });
        }

        /// <summary>
        /// stop MakeDVDISO
        /// </summary>
        public async Task<int> StopMakeDvdIsoAsync()
        {
            return await Task.Run(() =>
            {
                // Runs the MakeDVDISO stop on the thread pool and returns the native code.
                return GTStopMakeDVDISO();
            });
        }

        /// <param name="nCount"></param>
        /// <param name="szOutPutDir"></param>
        /// <param name="szSources"></param>
        /// <param name="nFLGSrc"></param>
        public async Task<int> StartMakeDvdAsync(int nCount, string szOutPutDir, string[] szSources, int nFLGSrc)
        {
            return await Task.Run(() =>
            {
                // The sources are marshaled as an array of wide-string pointers. nCount is passed
                // exactly as given and is not derived from szSources.Length.
                return GTStartMakeDVD(nCount, szOutPutDir, szSources, nFLGSrc);
            });
        }

        /// <summary>
        /// stop MakeDVD
        /// </summary>
        public async Task<int> StopMakeDvdAsync()
        {
            return await Task.Run(() =>
            {
                // Runs the MakeDVD stop on the thread pool and returns the native code.
                return GTStopMakeDVD();
            });
        }

        /// <param name="szSources"></param>
        /// <param name="nSrcCount"></param>
        /// <param name="szBDMFName"></param>
        /// <param name="bIsVideoCD"></param>
        /// <param name="bMovFirstSec"></param>
        public async Task<int> StartMakeBdAsync(string[] szSources, int nSrcCount, string szBDMFName, bool bIsVideoCD, bool bMovFirstSec)
        {
            return await Task.Run(() =>
            {
                // The argument order differs from the other starts: the source array comes first,
                // then the count, the output name and the two flags. nSrcCount is passed as given.
                return GTStartMakeBD(szSources, nSrcCount, szBDMFName, bIsVideoCD, bMovFirstSec);
            });
        }

        /// <summary>
        /// cancel
        /// </summary>
        public async Task<int> StopMakeBdAsync()
        {
            return await Task.Run(() =>
            {
                // Runs the MakeBD stop on the thread pool and returns the native code.
                return GTStopMakeBD();
            });
        }

        /// <param name="szInputFolder"></param>
        /// <param name="szOutputFile"></param>
        /// <param name="pCallBackProgress"></param>
        /// <param name="pCallBackEnd"></param>
        public async Task<int> StartBdIsoFromFolderAsync(string szInputFolder, string szOutputFile, ProgressCallback pCallBackProgress, CompleteCallback pCallBackEnd)
        {
            return await Task.Run(() =>
            {
                // The two delegates go straight to the native call and are not stored in any field
                // here. The caller must keep them referenced for as long as the library may invoke
                // them. A null delegate is marshaled as a null function pointer.
                return GTStartBDMakeISOFromFolder(szInputFolder, szOutputFile, pCallBackProgress, pCallBackEnd);
            });
        }
        /// <summary>
        /// stop make bdiso
        /// </summary>
        public async Task<int> StopBdIsoFromFolderAsync()
        {
            return await Task.Run(() =>
            {
                // Runs the folder-to-ISO stop on the thread pool and returns the native code.
                return GTStopBDMakeISOFromFolder();
            });
        }

        /// <summary>
        /// Get duration of one BD file.
        /// </summary>
        /// <param name="szFilePath"></param>
        public double GetBdFileDuration(string szFilePath)
        {
            // Synchronous call whose double is returned exactly as the library gives it, with no
            // unit conversion here.
            return GTBDGetFileDuration(szFilePath);
        }

        /// <summary>
        /// Get stream count of one BD file
        /// </summary>
        /// <param name="szFilePath"></param>
        public int GetBdFileStreamCount(string szFilePath)
        {
            // Synchronous call. GetBdFileStreams uses this count to size its buffers and treats
            // zero or less as a failure.
            return GTBDGetFileStreamCount(szFilePath);
        }

        /// <summary>
        /// Get stream PID list, type list and attribute list
        /// </summary>
        /// <param name="szFilePath"></param>
        /// <param name="infos"></param>
        public int GetBdFileStreams(string szFilePath, List<ConnectionInfo> infos)
        {
            // The count comes from a separate native call, and the info call below is given the
            // same count. Every array and buffer is sized from it.
            int count = GetBdFileStreamCount(szFilePath);
            if (count <= 0)
            {
                // On a zero or negative count, the method returns -1 without touching infos, so
                // the caller's list keeps its earlier contents.
                return -1;
            }

            // The list is cleared only after a positive count is read, and filled only if the
            // native call succeeds. A nonzero nRet therefore leaves it empty.
            infos.Clear();
            // The int arrays are sized to count and marshaled as I4 arrays for the library to
            // fill. The PID and type for stream i end up at index i.
            int[] pPIDs = new int[count];
            int[] pTypes = new int[count];

            // Each string buffer holds count fixed slots of BD_sizeof_Struct bytes. For three
            // streams that is 3 × 512 = 1536 bytes per buffer, across four buffers.
            IntPtr szAttributes = Marshal.AllocHGlobal(BD_sizeof_Struct * count);
            IntPtr szTypes = Marshal.AllocHGlobal(BD_sizeof_Struct * count);
            IntPtr szLanguage = Marshal.AllocHGlobal(BD_sizeof_Struct * count);
            IntPtr szCoding = Marshal.AllocHGlobal(BD_sizeof_Struct * count);

            // Zero means success. Any other value skips parsing but still reaches the frees below,
            // and is then returned.
            int nRet = GTBDGetFileStreamInfo(szFilePath, count, pPIDs, pTypes, szAttributes, szTypes, szLanguage, szCoding);
            if (nRet == 0)
            {
                // The base addresses are kept as 64-bit integers so they can be advanced by the
                // slot width on each pass.
                long attributeAddress = szAttributes.ToInt64();
                long typeAddress = szTypes.ToInt64();
                long languageAddress = szLanguage.ToInt64();
                long codingAddress = szCoding.ToInt64();

                // Entry i's strings start at base + 512 × i. With a count of 3, the third entry is
                // read from offset 1024 in each buffer.
                for (int i = 0; i < count; i++)
                {
                    ConnectionInfo tempInfo = new ConnectionInfo();

                    // The PID, the type code and the four strings, in the order the library
                    // returns them.
                    tempInfo.Pid = pPIDs[i];
                    tempInfo.CodecType = pTypes[i];
                    // Each slot is read as a null-terminated ANSI string, so only the bytes before
                    // the first zero in that slot are used.
                    tempInfo.Attributes = Marshal.PtrToStringAnsi(new IntPtr(attributeAddress));
                    tempInfo.StreamType = Marshal.PtrToStringAnsi(new IntPtr(typeAddress));
                    tempInfo.Language = Marshal.PtrToStringAnsi(new IntPtr(languageAddress));
                    tempInfo.Coding = Marshal.PtrToStringAnsi(new IntPtr(codingAddress));
                    infos.Add(tempInfo);

                    // All four addresses advance together so that they keep the same index. Moving
                    // only one would pair strings from different streams.
                    attributeAddress += BD_sizeof_Struct;
                    typeAddress += BD_sizeof_Struct;
                    languageAddress += BD_sizeof_Struct;
                    codingAddress += BD_sizeof_Struct;
                }
            }

            // The four buffers are freed on both the success and the failure path. Setting the
            // locals to zero afterwards keeps the freed pointers from being reused later in this
            // method.
            Marshal.FreeHGlobal(szAttributes);
            szAttributes = IntPtr.Zero;
            Marshal.FreeHGlobal(szTypes);
            szTypes = IntPtr.Zero;
            Marshal.FreeHGlobal(szLanguage);
            szLanguage = IntPtr.Zero;
            Marshal.FreeHGlobal(szCoding);
            szCoding = IntPtr.Zero;

            // Returns the native code, where 0 means infos has been filled with one entry per
            // stream.
            return nRet;
        }

        /// <summary>
        /// 1:video, 2:audio, 3:subtitle, 0
        /// </summary>
        /// <param name="nType"></param>
        public static int GetStreamKind(int nType)
        {
            // Maps a codec type to 1 for video, 2 for audio and 3 for subtitles; any code not
            // listed, including 0 or negative values, gives 0.
            if (nType == 6)
            {
                return 1;
            }
            if (nType == 1)
            {
                return 1;
            }
            if (nType == 7)
            {
                return 1;
            }
            if (nType == 14)
            {
                return 1;
            }
            if (nType == 15)
            {
                return 1;
            }
            if (nType == 16)
            {
                return 1;
            }
            // Types 2, 3, 4, 5, 8, 9, 10 and 17 are audio.
            if (nType == 2)
            {
                return 2;
            }
            if (nType == 3)
            {
                return 2;
            }
            if (nType == 4)
            {
                return 2;
            }
            if (nType == 5)
            {
                return 2;
            }
            if (nType == 8)
            {
                return 2;
            }
            if (nType == 9)
            {
                return 2;
            }
            if (nType == 10)
            {
                return 2;
            }
            if (nType == 17)
            {
                return 2;
            }
            // Types 11, 12 and 13 are subtitles.
            if (nType == 11)
            {
                return 3;
            }
            if (nType == 12)
            {
                return 3;
            }
            if (nType == 13)
            {
                return 3;
            }
            // Worked through: 17 fails every video test, matches the audio check and gives 2. 18
            // matches nothing, reaches this line and gives 0.
            return 0;
        }

        /// <summary>
        /// make video
        /// </summary>
        public static async Task<int> RunMakeBdAsync()
        {
            // The three sources are all filled from the same string-table entry. The array's
            // length is then passed as the count, so the two always agree.
            string[] srcs = new string[3];
            srcs[0] = StringTable.GetString595();
            srcs[1] = StringTable.GetString595();
            srcs[2] = StringTable.GetString595();

            string szBDMFName = StringTable.GetString596();
            int nSrcCount = srcs.Length;
            // Both flags are false. GetInstance makes sure native setup has run, and the start
            // call runs on the thread pool through StartMakeBdAsync.
            int nErr = await DvdHelper.GetInstance().StartMakeBdAsync(srcs, nSrcCount, szBDMFName, false, false);
            if (nErr != 0)
            {
                // On a nonzero result the library's MakeBD error text is fetched, but this method
                // returns only the native code.
                DvdHelper.GetInstance().GetMakeBdErrorMessage();
            }

            // Returns 0 on success and the native error code otherwise.
            return nErr;
        }

        /// <summary>
        /// make iso
        /// </summary>
        public static async void RunBdIsoFromFolderAsync()
        {
            // The input folder and the output file both come from the string table.
            string szInputFolder = StringTable.GetString597();
            string szOutPutFile = StringTable.GetString598();
            // Null progress and completion delegates are passed, so this run reports nothing back
            // to managed code. Because the method is async void, callers cannot await it and
            // receive neither its result nor its exceptions through a Task.
            int nErr = await DvdHelper.GetInstance().StartBdIsoFromFolderAsync(szInputFolder, szOutPutFile, null, null);
            if (nErr != 0)
            {
                // A nonzero result leads to reading the text from the same MakeBD error getter
                // that RunMakeBdAsync uses.
                DvdHelper.GetInstance().GetMakeBdErrorMessage();
            }
        }

        /// <summary>
        /// Reads the stream list for one string-table path into a local list. Neither the list nor
        /// the returned code leaves this method.
        /// </summary>
        public static void ScanDefaultBdStreams()
        {
            string szPath = StringTable.GetString86();
            List<ConnectionInfo> infos = new List<ConnectionInfo>();

            // Goes through GetInstance, so calling this first also performs native registration.
            // GetBdFileStreams returns -1 when no streams are reported, and the native code
            // otherwise.
            GetInstance().GetBdFileStreams(szPath, infos);
        }
    }
}
