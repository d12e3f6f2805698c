/*
 * Wraps a native video-editing library behind one process-wide object that is reached through
 * GetInstance. Creating that object registers with the library using two strings and installs one
 * static message thunk, which forwards native messages to whatever managed callback
 * SetMessageCallback stores later. The query methods read stream counts, duration and per-stream
 * details, and ReadStreamInfos copies the per-stream results into MediumDetails objects. A
 * conversion or split job uses a handle that is created, given a mode and an aspect ratio, started
 * on a thread-pool task, optionally stopped, and then released. The sample methods at the end
 * follow that order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;

namespace App.Burning
{
	/// <summary>
	/// The constructor is private, so the only way to get an instance is GetInstance, and
	/// registration with the native library happens once per process.
	/// </summary>
	public class VideoEditor
	{
        // call back define
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void ProgressCallback(int percent, Int64 currentTime, Int64 totalTime);

        /// <summary>
        /// The meaning of each status value is decided by the native side. This wrapper only passes
        /// the delegate through.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void StatusCallback(int status);

		/// <summary>
		/// With CharSet.Unicode the native text arrives as UTF-16 and is marshaled into a managed
		/// string before RaiseMessage sees it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public delegate void MessageCallback(string message);

        /// <summary>
        /// Bytes reserved for each stream's label in the unmanaged buffer. ReadStreamInfos reads
        /// label i at offset i * 512, so the third stream's label starts at byte 1024.
        /// </summary>
        private const int StreamLabelSize = 512;

		// 编码通用接口
		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int RegisterGT(string key, int keyLength, string code, int codeLength);

		/// <summary>
		/// Accepts a single callback pointer. The constructor always passes the static messageThunk
		/// here, and later subscribers are switched through the messageCallback field instead.
		/// </summary>
		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetCallbackOnMessage(MessageCallback callback);

        /// <summary>
        /// The three counts come back through ref parameters. ReadStreamInfos adds them together to
        /// size its arrays.
        /// </summary>
        [DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetStreamCount(string path, ref int videoCount, ref int audioCount, ref int subtitleCount);

        [DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern double GetDuration(string path);

        /// <summary>
        /// Every array argument must hold at least count elements, and element i of each array
        /// describes the same stream. labels is a raw pointer to count fixed-size slots of
        /// StreamLabelSize bytes each.
        /// </summary>
        [DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetStreamInfo(string path, int count,
                                                int[] streamIndexes, int[] streamTypes, int[] firstTrackNumbers, IntPtr labels, double[] frameRates, double[] bitRates,
                                                int[] widths, int[] heights, UInt64[] totalBytes, int[] channelCounts, int[] sampleRates);

        // turbo 转换器
        [DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern IntPtr NewVideoConverterInstance();

		/// <summary>
		/// Releases a handle returned by NewVideoConverterInstance. Splitter handles have their own
		/// release call.
		/// </summary>
		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int FreeVideoConverterInstance(IntPtr handle);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int SetVideoConverterTransformMode(IntPtr handle, int mode);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int SetVideoConverterAspectRadio(IntPtr handle, int width, int height);

		/// <summary>
		/// The Start and Stop entry points take the handle as their first argument. The Start calls
		/// also receive the progress and status delegates for the job.
		/// </summary>
		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StartConvertToVCDMpeg(IntPtr handle, string inputPath, int inputIndex, string outputPath, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StopConvertToVCDMpeg(IntPtr handle);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StartConvertToSVCDMpeg(IntPtr handle, string inputPath, int inputIndex, string outputPath, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StopConvertToSVCDMpeg(IntPtr handle);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StartConvertToDVDMpeg(IntPtr handle, string inputPath, int inputIndex, string outputPath, int videoStandard, int aspectMode, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StopConvertToDVDMpeg(IntPtr handle);

		// turbo 切割器
		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr NewVideoSpliterInstance();

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int FreeVideoSpliterInstance(IntPtr handle);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int SetVideoSpliterTransformMode(IntPtr handle, int mode);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int SetVideoSpliterAspectRadio(IntPtr handle, int width, int height);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StartSplitToDVDStream(IntPtr handle, string inputPath, int inputIndex, string outputDirectory, string outputName, int videoStandard, int aspectMode, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StopSplitToDVDStream(IntPtr handle);

		/// <summary>
		/// Unlike StartSplitToDVDStream, the BD entry points take no inputIndex argument.
		/// </summary>
		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StartSplitToBD1080PStream(IntPtr handle, string inputPath, string outputDirectory, string outputName, int videoStandard, int aspectMode, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StopSplitToBD1080PStream(IntPtr handle);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StartSplitToBD4KStream(IntPtr handle, string inputPath, string outputDirectory, string outputName, int videoStandard, int aspectMode, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status);

		[DllImport("GTVideoEditorDll_x64.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		private static extern int StopSplitToBD4KStream(IntPtr handle);

        // ***** 静态变量和静态函数定义 ***** //
        public static int ModeDefault = 0;
        /// <summary>
        /// ModeDefault and ModeLetterbox share the value 0. By the mode list on SetConverterMode,
        /// the default is black-bar letterboxing, and ModeCrop (1) fills the frame instead.
        /// </summary>
        public static int ModeLetterbox = 0;
        public static int ModeCrop = 1;

        // ***** 静态变量和静态函数定义 ***** //
        static private VideoEditor instance = null;
		/// <summary>
		/// Lock object used only by GetInstance to serialize the first construction.
		/// </summary>
		static private readonly object syncRoot = new object();

		/// <summary>
		/// Managed subscriber for native messages. It stays null until SetMessageCallback is
		/// called, and there is only one at a time.
		/// </summary>
		static private MessageCallback messageCallback = null;
        /// <summary>
        /// Created once by the static initializer and handed to the native side in the constructor.
        /// Because a static field keeps it reachable, the native function pointer built from it
        /// stays valid for the life of the process.
        /// </summary>
        static private MessageCallback messageThunk = new MessageCallback(RaiseMessage);

        /// <summary>
        /// The native library calls this through messageThunk. With no subscriber set, the
        /// null-conditional call drops the message.
        /// </summary>
        public static void RaiseMessage(string message)
        {
            messageCallback?.Invoke(message);
        }

		/// <summary>
		/// Runs exactly once through GetInstance. The return codes of RegisterGT and
		/// SetCallbackOnMessage are ignored, so a failed registration is not reported here.
		/// </summary>
		private VideoEditor()
		{
			// The lengths passed next are key.Length and code.Length, which count UTF-16
			// characters, not bytes.
			string key = StringTable.GetString84();
			string code = StringTable.GetString103();

            // 注册
			RegisterGT(key, key.Length, code, code.Length);
			// 设置回调函数
			SetCallbackOnMessage(messageThunk);
			// 防止被垃圾回收机制释放
			GC.KeepAlive(messageThunk);
		}

		/// <summary>
		/// Uses double-checked locking. The outer test skips the lock once the instance exists. The
		/// inner test stops a second thread that also saw null from constructing, and so
		/// registering, again.
		/// </summary>
		public static VideoEditor GetInstance()
		{
			if (instance == null)
			{
				lock (syncRoot)
				{
					if (instance == null)
					{
						instance = new VideoEditor();
					}
				}
			}
			return instance;
		}

        //获取视频的视频流、音频流、字幕流的个数，结果保存除 pVideoStreamCount、pAudioStreamCount、pSubtitleStreamCount 数组中
        // @data:       希望查询的视频文件路径字符串
        // @pVideoStreamCount       指向返回的视频流个数
        // @pAudioStreamCount       指向返回的音频流个数
        // @pSubtitleStreamCount    指向返回的字幕流个数
        // 返回获取是否成功，ERR_NONE：成功 其他失败：GTVideoEditorErrorDef
        public int ReadStreamCounts(string path, ref int videoCount, ref int audioCount, ref int subtitleCount)
        {
            // Passes the native return code back unchanged. Per the comment above, 0 means
            // success.
            return GetStreamCount(path, ref videoCount, ref audioCount, ref subtitleCount);
        }

        /// <summary>
        /// Replaces any earlier subscriber rather than adding to it, and passing null silences
        /// messages. The method always returns 0, and the native registration made in the
        /// constructor does not change.
        /// </summary>
        public int SetMessageCallback(MessageCallback callback)
        {
            messageCallback = callback;
            return 0;
        }

        // 取得视频时长
        // @path:            希望查询的视频文件路径字符串 
        // 返回获取视频时长，单位秒
        public double ReadDuration(string path)
        {
            return GetDuration(path);
        }


        // 取得流信息列表
        // @path:           希望查询的视频文件中流的名称路径字符串
        // @streamItemList: 流的信息列表，返回的流信息数据保存在该指针指向的数组中
        // 返回获取是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public int ReadStreamInfos(string path, System.Collections.Generic.List<MediumDetails> streamItemList)
        {
            int videoCount = 0;
            int audioCount = 0;
            int subtitleCount = 0;
            int streamCount = 0;

            // The list is emptied before any native call. Callers that get a nonzero result
            // therefore see an empty list rather than stale entries.
            streamItemList.Clear();

            // 获取视频文件的信息
            int result = 0;
            result = ReadStreamCounts(path, ref videoCount, ref audioCount, ref subtitleCount);
            // If counting fails, the method stops here with that error code before anything is
            // allocated.
            if (result != 0)
            {
                return result;
            }

            // For example, 1 video, 2 audio and 1 subtitle stream give streamCount 4. That yields
            // eleven arrays of length 4 and a 2048-byte label buffer.
            streamCount = videoCount + audioCount + subtitleCount;

            int[] streamIndexes = new int[streamCount];
            int[] streamTypes = new int[streamCount];
            int[] firstTrackNumbers = new int[streamCount];
            // Labels are fixed-size slots written by native code, so they go into raw unmanaged
            // memory rather than a managed array. This block must be paired with the FreeHGlobal
            // call below.
            IntPtr labelBuffer = Marshal.AllocHGlobal(StreamLabelSize * streamCount);
            double[] frameRates = new double[streamCount];
            double[] bitRates = new double[streamCount];
            int[] widths = new int[streamCount];
            int[] heights = new int[streamCount];
            UInt64[] totalBytes = new UInt64[streamCount];
            int[] channelCounts = new int[streamCount];
            int[] sampleRates = new int[streamCount];

            // The same streamCount that sized the arrays is passed as count, so the native side
            // knows how many entries it may fill.
            result = GetStreamInfo(path, streamCount, streamIndexes, streamTypes, firstTrackNumbers, labelBuffer, frameRates, bitRates, widths, heights, totalBytes, channelCounts, sampleRates);
            if (result == 0)
            {
                // The address is held as a 64-bit integer so it can be advanced by StreamLabelSize
                // after each stream.
                var labelAddress = labelBuffer.ToInt64();
                for (int index = 0; index < streamCount; index++)
                {
                    MediumDetails item = new MediumDetails();
                    item.StreamIndex = streamIndexes[index];
                    item.StreamType = streamTypes[index];
                    item.FirstTrackNumber = firstTrackNumbers[index];
                    // Reads an ANSI, null-terminated string starting at the current slot. The text
                    // is stored as Language, which is the only place the label goes.
                    String label = Marshal.PtrToStringAnsi(new IntPtr(labelAddress));
                    item.Language = label;
                    item.FrameRate = frameRates[index];
                    item.BitRate = bitRates[index];
                    item.Width = widths[index];
                    item.Height = heights[index];
                    item.TotalBytes = totalBytes[index];
                    item.Channels = channelCounts[index];
                    item.SampleRate = sampleRates[index];

                    streamItemList.Add(item);
                    // Moves to the next slot, so the loop index and the label offset stay in step.
                    labelAddress += StreamLabelSize;
                }
            }

            // The buffer is released whether GetStreamInfo succeeded or not.
            Marshal.FreeHGlobal(labelBuffer);

            // Returns GetStreamInfo's code. When that code is nonzero, no items were added.
            return result;
        }


        // 取得视频的尺寸
        // @path:           希望查询的视频文件中流的名称路径字符串
        // @pWidth:         指向保存视频宽度的数组
        // @pHeight:       指向保存视频高度的数组
        // 返回获取是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public int ReadVideoSize(string path, ref int width, ref int height)
        {
            // The outputs are reset first, so when ReadStreamInfos fails the caller sees 0 x 0
            // along with the error code.
            width = 0;
            height = 0;
            int foundWidth = 0;
            int foundHeight = 0;
            int result = 0;

            System.Collections.Generic.List<MediumDetails> items = new System.Collections.Generic.List<MediumDetails>();

            result = ReadStreamInfos(path, items);
            if (result != 0)
            {
                // Forwards the error from ReadStreamInfos, either from counting or from reading
                // stream info.
                return result;
            }

            // The first entry whose StreamType is 1 supplies the size. When no entry matches, the
            // call still returns 0 with a size of 0 x 0.
            foreach (MediumDetails item in items)
            {
                if (item.StreamType == 1)
                {
                    foundWidth = item.Width;
                    foundHeight = item.Height;
                    break;
                }
            }

            width = foundWidth;
            height = foundHeight;
            return 0;
        }

        // 新建一个转换器
        // 返回转换器的句柄
        public IntPtr CreateConverter()
        {
            // The caller owns the returned handle and must pass it to ReleaseConverter when done.
            // The result is not checked for IntPtr.Zero here.
            return NewVideoConverterInstance();
        }

        // 释放一个转换器
        // @param:      希望释放的转换器句柄
        // 返回释放是否成功
        public int ReleaseConverter(IntPtr handle)
        {
            // Pairs with CreateConverter. The sample methods call it after the awaited job
            // returns, whatever the result.
            return FreeVideoConverterInstance(handle);
        }

        // 设置视频转换输出的转换模式
        // @p0:      希望设置输出转换模式的转换器句柄
        // @p1:      希望转换模式
        //           0: 黑边，将源视频进行转换，输出的视频将会在最大保留长宽比的情况下将源视频放入输出视频中，视频未占满部分将用黑色填充
        //           1: 切割，将原视频进行转换，输出的视频将会填满输出视频区域，会出现视频部分截断的情况
        // 返回设置是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public int SetConverterMode(IntPtr handle, int mode)
        {
            // The mode values 0 and 1 listed above match the ModeLetterbox and ModeCrop fields.
            return SetVideoConverterTransformMode(handle, mode);
        }

        // 设置视频转换输出的长宽比例
        // @param:      希望设置输出长宽比例的转换器句柄
        // @param:      希望设置的视频输出长宽比例的长
        // @param:      希望设置的视频输出长宽比例的宽
        // 返回设置是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public int SetConverterAspectRatio(IntPtr handle, int width, int height)
        {
            // The width and height form a ratio, not pixel dimensions. The samples pass 4 and 3,
            // or 16 and 9.
            return SetVideoConverterAspectRadio(handle, width, height);
        }

        // 开始进行视频文件的转换
        // @param:      希望开始转换的转换器句柄
        // @param:      输入视频的文件路径字符串 
        // @param:      视频流序号，-1：将遍历整个视频中最大的视频流进行转换 其他：表示视频在视频流列表中的序号
        // @param:      输出视频的文件路径字符串
        // @param:      字幕流序号信息， NULL：不使用字幕流；其他：第一个整型表示总个数，后续每个元素是字幕流的序号
        // @param:      输出的音频流序号信息，为NULL，表示已有的里面有最大音频（已经有的中最大音频最大）；  第一个整型表示总个数，后续每个元素是音频流的序号（如果没有音频流）
        // @param:      进度条信息，
        // @param:      用户自定义数据，与进度条信息一一对应
        public async Task<int> ConvertToVcdAsync(IntPtr handle, string inputPath, int inputIndex, string outputPath, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status)
        {
            // Task.Run moves the native start call onto a thread-pool thread so the caller's
            // thread is not held while it runs. The task's result is the native return code once
            // the call comes back.
            return await Task.Run(() => StartConvertToVCDMpeg(handle, inputPath, inputIndex, outputPath, streamIndices, streamCount, progress, status));
        }

        // 停止正在进行的转换操作
        // @param:      希望停止转换的转换器句柄
        // 返回停止是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public async Task<int> StopVcdConvertAsync(IntPtr handle)
        {
            // Also runs on the thread pool, so it can be awaited while the start task for the same
            // handle is still pending.
            return await Task.Run(() => StopConvertToVCDMpeg(handle));
        }

        // 开始进行视频文件到 SVCD-MPEG 的转换
        // @param:      希望开始转换的转换器句柄
        // @param:      输入视频的文件路径字符串 
        // @param:      视频流序号，-1：将遍历整个视频中最大的视频流进行转换 其他：表示视频在视频流列表中的序号
        // @param:      输出视频的文件路径字符串
        // @param:      字幕流序号信息， NULL：不使用字幕流；其他：第一个整型表示总个数，后续每个元素是字幕流的序号
        // @param:      输出的音频流序号信息，为NULL，表示已有的里面有最大音频（已经有的中最大音频最大）；  第一个整型表示总个数，后续每个元素是音频流的序号（如果没有音频流）
        // @param:      进度条信息，
        // @param:      用户自定义数据，与进度条信息一一对应
        public async Task<int> ConvertToSvcdAsync(IntPtr handle, string inputPath, int inputIndex, string outputPath, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status)
        {
            // Takes the same arguments as the VCD conversion and differs only in the native entry
            // point it calls.
            return await Task.Run(() => StartConvertToSVCDMpeg(handle, inputPath, inputIndex, outputPath, streamIndices, streamCount, progress, status));
        }

        // 停止正在进行的转换操作
        // @param:      希望停止转换的转换器句柄
        // 返回停止是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public async Task<int> StopSvcdConvertAsync(IntPtr handle)
        {
            // Must be given the handle of the SVCD job that was started, since each stop call
            // matches its own start call.
            return await Task.Run(() => StopConvertToSVCDMpeg(handle));
        }

        // 开始进行视频文件的到 DVD-MPEG 的转换
        // @param:      希望开始转换的转换器句柄
        // @param:      输入视频的文件路径字符串 
        // @param:      视频流序号，-1：将遍历整个视频中最大的视频流进行转换 其他：表示视频在视频流列表中的序号
        // @param:      输出视频的文件路径字符串
        // @param:      输出视频的文件格式，1：PAL（包括 SECAM）模式 2：NTSC 模式
        // @param:      输出视频的文件长宽比，1：4:3 模式 2：16:9模式
        // @param:      字幕流序号信息， NULL：不使用字幕流；其他：第一个整型表示总个数，后续每个元素是字幕流的序号
        // @param:      输出的音频流序号信息，为NULL，表示已有的里面有最大音频（已经有的中最大音频最大）；  第一个整型表示总个数，后续每个元素是音频流的序号（如果没有音频流）
        // @param:      进度条信息，
        // @param:      用户自定义数据，与进度条信息一一对应
        public async Task<int> ConvertToDvdAsync(IntPtr handle, string inputPath, int inputIndex, string outputPath, int videoStandard, int aspectMode, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status)
        {
            // Adds videoStandard and aspectMode to the VCD and SVCD arguments. Per the comment
            // above, these are 1 or 2 each.
            return await Task.Run(() => StartConvertToDVDMpeg(handle, inputPath, inputIndex, outputPath, videoStandard, aspectMode, streamIndices, streamCount, progress, status));
        }

        // 停止正在进行的转换操作
        // @param:      希望停止转换的转换器句柄
        // 返回停止是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public async Task<int> StopDvdConvertAsync(IntPtr handle)
        {
            // Stops the DVD conversion started through ConvertToDvdAsync on the same converter
            // handle.
            return await Task.Run(() => StopConvertToDVDMpeg(handle));
        }

        // 新建一个取流器
        // 返回转换器的句柄
        public IntPtr CreateSplitter()
        {
            // Returns a splitter handle owned by the caller. It must be released with
            // ReleaseSplitter, not ReleaseConverter.
            return NewVideoSpliterInstance();
        }

        // 释放一个取流器
        // @param:      希望释放的取流器句柄
        // 返回释放是否成功
        public int ReleaseSplitter(IntPtr handle)
        {
            // Pairs with CreateSplitter. Each sample calls it after its split task has finished.
            return FreeVideoSpliterInstance(handle);
        }

        // 设置视频取流输出的转换模式
        // @param:      希望设置输出转换模式的取流器句柄
        // @param:      希望转换模式
        // 返回设置是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public int SetSplitterMode(IntPtr handle, int mode)
        {
            // Mode values follow the same 0/1 convention as SetConverterMode, as the samples use
            // ModeLetterbox and ModeDefault here.
            return SetVideoSpliterTransformMode(handle, mode);
        }

        // 设置视频取流输出的长宽比例
        // @param:      希望设置输出长宽比例的转换器句柄
        // @param:      希望设置的视频输出长宽比例的长
        // @param:      希望设置的视频输出长宽比例的宽
        // 返回设置是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public int SetSplitterAspectRatio(IntPtr handle, int width, int height)
        {
            // Sets the splitter's aspect ratio. The samples pass 4 and 3, or 16 and 9.
            return SetVideoSpliterAspectRadio(handle, width, height);
        }

        // 开始进行视频文件的到 DVD-STREAM 的取流
        // @param:      希望开始转换的转换器句柄
        // @param:      输入视频的文件路径字符串 
        // @param:      视频流序号，-1：将遍历整个视频中最大的视频流进行转换 其他：表示视频在视频流列表中的序号
        // @param:      输出视频文件夹
        // @param:      输出视频的文件名，不需要后缀名
        // @param:      输出视频的文件格式，1：PAL（包括 SECAM）模式 2：NTSC 模式
        // @param:      输出视频的文件长宽比，1：4:3 模式 2：16:9模式
        // @param:      字幕流序号信息， NULL：不使用字幕流；其他：第一个整型表示总个数，后续每个元素是字幕流的序号
        // @param:      输出的音频流序号信息，为NULL，表示已有的里面有最大音频（已经有的中最大音频最大）；  第一个整型表示总个数，后续每个元素是音频流的序号（如果没有音频流）
        // @param:      进度条信息，
        // @param:      用户自定义数据，与进度条信息一一对应
        public async Task<int> SplitToDvdStreamAsync(IntPtr handle, string inputPath, int inputIndex, string outputDirectory, string outputName, int videoStandard, int aspectMode, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status)
        {
            // Takes an output directory plus a base file name instead of one output path. The
            // native library adds the extension.
            return await Task.Run(() => StartSplitToDVDStream(handle, inputPath, inputIndex, outputDirectory, outputName, videoStandard, aspectMode, streamIndices, streamCount, progress, status));
        }

        // 停止正在进行的转换操作
        // @param:      希望停止转换的转换器句柄
        // 返回停止是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public async Task<int> StopSplitToDvdStreamAsync(IntPtr handle)
        {
            // Stops the DVD split started through SplitToDvdStreamAsync on the same splitter
            // handle.
            return await Task.Run(() => StopSplitToDVDStream(handle));
        }

        // 开始进行视频文件的到 BD 1080P STREAM 的取流
        // @param:      希望开始转换的转换器句柄
        // @param:      输入视频的文件路径字符串 
        // @param:      输出视频文件夹
        // @param:      输出视频的文件名，不需要后缀名
        // @param:      输出视频的文件格式，1：PAL（包括 SECAM）模式 2：NTSC 模式
        // @param:      输出视频的文件长宽比，1：4:3 模式 2：16:9模式
        // @param:      字幕流序号信息， NULL：不使用字幕流；其他：第一个整型表示总个数，后续每个元素是字幕流的序号
        // @param:      输出的音频流序号信息，为NULL，表示已有的里面有最大音频（已经有的中最大音频最大）；  第一个整型表示总个数，后续每个元素是音频流的序号（如果没有音频流）
        // @param:      进度条信息，
        // @param:      用户自定义数据，与进度条信息一一对应
        public async Task<int> SplitToBd1080pStreamAsync(IntPtr handle, string inputPath, string outputDirectory, string outputName, int videoStandard, int aspectMode, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status)
        {
            // Has no inputIndex argument, so the video stream cannot be chosen by index here.
            return await Task.Run(() => StartSplitToBD1080PStream(handle, inputPath, outputDirectory, outputName, videoStandard, aspectMode, streamIndices, streamCount, progress, status));
        }

        // 停止正在进行的转换操作
        // @param:      希望停止转换的转换器句柄
        // 返回停止是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public async Task<int> StopSplitToBd1080pStreamAsync(IntPtr handle)
        {
            // Stops the BD 1080P split started through SplitToBd1080pStreamAsync on the same
            // splitter handle.
            return await Task.Run(() => StopSplitToBD1080PStream(handle));
        }

        // 开始进行视频文件的到 BD 4K STREAM 的取流
        // @param:      希望开始转换的转换器句柄
        // @param:      输入视频的文件路径字符串 
        // @param:      输出视频文件夹
        // @param:      输出视频的文件名，不需要后缀名
        // @param:      输出视频的文件格式，1：PAL（包括 SECAM）模式 2：NTSC 模式
        // @param:      输出视频的文件长宽比，1：4:3 模式 2：16:9模式
        // @param:      字幕流序号信息， NULL：不使用字幕流；其他：第一个整型表示总个数，后续每个元素是字幕流的序号
        // @param:      输出的音频流序号信息，为NULL，表示已有的里面有最大音频（已经有的中最大音频最大）；  第一个整型表示总个数，后续每个元素是音频流的序号（如果没有音频流）
        // @param:      进度条信息，
        // @param:      用户自定义数据，与进度条信息一一对应
        public async Task<int> SplitToBd4kStreamAsync(IntPtr handle, string inputPath, string outputDirectory, string outputName, int videoStandard, int aspectMode, int[] streamIndices, int streamCount, ProgressCallback progress, StatusCallback status)
        {
            // Mirrors the 1080P split in its arguments and differs only in the native entry point.
            return await Task.Run(() => StartSplitToBD4KStream(handle, inputPath, outputDirectory, outputName, videoStandard, aspectMode, streamIndices, streamCount, progress, status));
        }

        // 停止正在进行的转换操作
        // @param:      希望停止转换的转换器句柄
        // 返回停止是否成功，ERR_NONE：成功 其他失败：VideoConvertor_Error
        public async Task<int> StopSplitToBd4kStreamAsync(IntPtr handle)
        {
            // Stops the BD 4K split started through SplitToBd4kStreamAsync on the same splitter
            // handle.
            return await Task.Run(() => StopSplitToBD4KStream(handle));
        }

        // 获取流个数示例
        public void PrintStreamCounts()
        {
            // Uses fixed strings from StringTable for the path and the messages. Only success or
            // failure is printed, not the counts.
            string path = StringTable.GetString104();
            int videoCount = 0;
            int audioCount = 0;
            int subtitleCount = 0;
            // Goes through GetInstance even though this is already an instance method. Both refer
            // to the same singleton.
            int result = GetInstance().ReadStreamCounts(path, ref videoCount, ref audioCount, ref subtitleCount);
            if (result == 0)
            {
                Console.WriteLine(StringTable.GetString105());
            }
            else
            {
                Console.WriteLine(StringTable.GetString106());
            }
        }

        // VCD 转换示例
        public async void RunVcdSampleAsync(ProgressCallback progress, StatusCallback status)
        {
            // Because the method is async void, callers cannot await its completion or see its
            // result. The outcome appears only on the console.
            string inputPath = StringTable.GetString608();
            string outputPath = StringTable.GetString609();
            // 用户想要进行的转换/分流格式
            int mode = ModeDefault;

            // Follows the converter order: create, set the mode, set the aspect ratio, start, then
            // release after the awaited result.
            IntPtr handle = GetInstance().CreateConverter();
            GetInstance().SetConverterMode(handle, mode);
            GetInstance().SetConverterAspectRatio(handle, 4, 3);

            // Builds a stream list of indices 0 and 1. The size 2 passed as streamCount matches
            // the array length.
            int size = 2;
            int[] streams = new int[size];
            streams[0] = 0;
            streams[1] = 1;

            var result = await GetInstance().ConvertToVcdAsync(handle, inputPath, AppDefaults.InputIndex, outputPath, streams, size, progress, status);

            // 如果返回错误 则失败
            if (result == 0)
            {
                Console.WriteLine(StringTable.GetString610());
            }
            else
                Console.WriteLine(StringTable.GetString611());

            // The handle is released only after the conversion task completes, whatever code it
            // returned.
            GetInstance().ReleaseConverter(handle);
        }

        // 异步执行的示例
        public async void RunBd1080pSampleAsync(ProgressCallback progress, StatusCallback status)
        {
            string inputPath = StringTable.GetString604();
            string outputPath = StringTable.GetString605();
            // 用户想要进行的转换/分流格式
            int mode = ModeDefault;

            // Same lifecycle as the VCD sample but with a splitter handle, so creation, setup and
            // release all use the splitter calls.
            IntPtr handle = GetInstance().CreateSplitter();
            GetInstance().SetSplitterMode(handle, mode);
            GetInstance().SetSplitterAspectRatio(handle, 4, 3);

            int videoCount = 0;
            int audioCount = 0;
            int subtitleCount = 0;
            ReadStreamCounts(inputPath, ref videoCount, ref audioCount, ref subtitleCount);

            // No stream list is passed (null with a count of 0), so the library takes the largest
            // video and audio streams.
            var result = await GetInstance().SplitToBd1080pStreamAsync(handle, inputPath, System.IO.Path.GetDirectoryName(outputPath), System.IO.Path.GetFileNameWithoutExtension(outputPath), 2, 1, null, 0, progress, status);

            if (result == 0)
            {
                Console.WriteLine(StringTable.GetString606());
            }
            else
                Console.WriteLine(StringTable.GetString607());

            // The splitter is released after the split task finishes, whether it succeeded or
            // failed.
            GetInstance().ReleaseSplitter(handle);
        }

        // 异步执行的示例
        public async Task<int> RunDvdSampleAsync(ProgressCallback progress, StatusCallback status)
        {
            string inputPath = StringTable.GetString616();
            string outputDirectory = StringTable.GetString612();
            string outputName = StringTable.GetString613();

            // Requests streams 0, 1 and 3. The index 2 is skipped, and size keeps the count equal
            // to the array length.
            int size = 3;
            int[] streams = new int[size];
            streams[0] = 0;
            streams[1] = 1;
            streams[2] = 3;

            // ModeLetterbox has the same value, 0, as the ModeDefault used by the other samples.
            int mode = ModeLetterbox;

            IntPtr handle = GetInstance().CreateSplitter();

            GetInstance().SetSplitterMode(handle, mode);
            GetInstance().SetSplitterAspectRatio(handle, 4, 3);

            // Passes video standard 2 (NTSC) with aspect mode 1 (4:3), and sends all three stream
            // indices in the list.
            int result = await GetInstance().SplitToDvdStreamAsync(handle, inputPath, AppDefaults.InputIndex, outputDirectory, outputName, 2, 1, streams, size, progress, status);

            if (result == 0)
            {
                Console.WriteLine(StringTable.GetString619());
            }
            else
                Console.WriteLine(StringTable.GetString620());

            // Released before returning the result, so the caller receives a code but no live
            // handle.
            GetInstance().ReleaseSplitter(handle);

            return result;
        }

        /// <summary>
        /// Reuses the DVD sample's input path and output strings. Both samples write to the same
        /// output directory and name.
        /// </summary>
        public async void RunBd4kSampleAsync(ProgressCallback progress, StatusCallback status)
        {
            string inputPath = StringTable.GetString616();
            string outputDirectory = StringTable.GetString612();
            string outputName = StringTable.GetString613();

            int[] streams = new int[3];
            streams[0] = 0;
            streams[1] = 1;
            streams[2] = 3;

            int mode = ModeLetterbox;
            IntPtr handle = GetInstance().CreateSplitter();
            // 用户想要进行的转换/分流格式
            GetInstance().SetSplitterMode(handle, mode);
            // Uses a 16:9 ratio here, matching aspectMode 2, which the parameter comments list as
            // 16:9. Video standard 2 is the NTSC value.
            GetInstance().SetSplitterAspectRatio(handle, 16, 9);

            // Passing streams.Length keeps the count tied to the array rather than to a separate
            // literal.
            var result = await GetInstance().SplitToBd4kStreamAsync(handle, inputPath, outputDirectory, outputName, 2, 2, streams, streams.Length, progress, status);

            if (result == 0)
            {
                Console.WriteLine(StringTable.GetString617());
            }
            else
                Console.WriteLine(StringTable.GetString618());

            // The handle is released once the 4K split task completes, whatever code it returned.
            GetInstance().ReleaseSplitter(handle);
        }
    }
}
