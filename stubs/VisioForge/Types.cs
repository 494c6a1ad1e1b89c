// Stands in for the enumerations of VisioForge.Types (commercial VisioForge Video Capture SDK,
// not served here) that CameraForm names: each with the members the form uses.

namespace VisioForge.Types
{
	public enum AFCamshiftMode
	{
		RGB
	}

	public enum AFMotionDetectorType
	{
		TwoFramesDifference
	}

	public enum AFMotionProcessorType
	{
		MotionAreaHighlighting
	}

	public enum AFObjectDetectorScalingMode
	{
		GreaterToSmaller
	}

	public enum AFObjectDetectorSearchMode
	{
		Single
	}

	public enum DecklinkAnalogOutput
	{
		XLR_Line_Level
	}

	public enum DecklinkBlackToDeckInCapture
	{
		BlackFollowingCapture
	}

	public enum DecklinkCaptureTimecodeSource
	{
		FromTimecodeTrack
	}

	public enum DecklinkDualLinkMode
	{
		Auto
	}

	public enum DecklinkHDTVPulldownOnOutput
	{
		None
	}

	public enum DecklinkInput
	{
		SDI
	}

	public enum DecklinkSingleFieldOutputForSynchronousFrames
	{
		Disable
	}

	public enum DecklinkVideoOutputDownConversionMode
	{
		Disable
	}

	public enum SpeexBitrateControl
	{
		Quality
	}

	public enum SpeexEncodeMode
	{
		Narrowband
	}

	public enum VFAACObject
	{
		ObjectLC
	}

	public enum VFAACOutput
	{
		Auto
	}

	public enum VFAACVersion
	{
		MPEG2
	}

	public enum VFAVIInterleaving
	{
		Fast
	}

	public enum VFBDAType
	{
		Unknown
	}

	public enum VFBarcodeType
	{
		None
	}

	public enum VFCUDAH264FieldEncoding
	{
		Frames
	}

	public enum VFCUDAH264LevelIDC
	{
		Auto
	}

	public enum VFCUDAH264MBEncoding
	{
		CABAC
	}

	public enum VFCUDAH264ProfileIDC
	{
		Auto
	}

	public enum VFCUDAH264RateControl
	{
		CBR
	}

	public enum VFCUDAVideoEncoder
	{
		H264
	}

	public enum VFChromaColor
	{
		Green
	}

	public enum VFDVVideoFormat
	{
		Auto
	}

	public enum VFDVVideoResolution
	{
		Full
	}

	public enum VFEncryptionFormat
	{
		None
	}

	public enum VFFFMPEGDLLOutputFormat
	{
		FFVideoWriter
	}

	public enum VFFFMPEGDLLTVSystem
	{
		FFTVSystemPAL
	}

	public enum VFFFMPEGEXEAudioEncoder
	{
		AAC
	}

	public enum VFFFMPEGEXEAudioMode
	{
		CBR
	}

	public enum VFFFMPEGEXEH264Level
	{
		VFFFMPEGEXEH264Level4_0
	}

	public enum VFFFMPEGEXEH264Mode
	{
		Quality
	}

	public enum VFFFMPEGEXEH264Preset
	{
		Normal
	}

	public enum VFFFMPEGEXEH264Profile
	{
		Main
	}

	public enum VFFFMPEGEXEOutputMuxer
	{
		MP4
	}

	public enum VFFFMPEGEXETVSystem
	{
		PAL
	}

	public enum VFFFMPEGEXEVideoEncoder
	{
		libx264
	}

	public enum VFFFMPEGEXEVideoMode
	{
		CBR
	}

	public enum VFFilterCategory
	{
		CaptureSource,
		DMO
	}

	public enum VFH264Level
	{
		Auto
	}

	public enum VFH264MBEncoding
	{
		CAVLC
	}

	public enum VFH264PictureType
	{
		Auto
	}

	public enum VFH264Profile
	{
		Main
	}

	public enum VFH264RateControl
	{
		CBR
	}

	public enum VFH264TargetUsage
	{
		Auto
	}

	public enum VFH264TimeType
	{
		Sequential
	}

	public enum VFIPSource
	{
		None
	}

	/// <summary>
	/// Only JPEG is defined in this stub; the SDK's image format enumeration also covers formats
	/// such as BMP and PNG.
	/// </summary>
	public enum VFImageFormat
	{
		vfif_JPEG
	}

	public enum VFLameChannelsMode
	{
		Stereo
	}

	public enum VFMotionCHLColor
	{
		Red
	}

	public enum VFNetworkStreamingFormat
	{
		WMV
	}

	public enum VFPIPMode
	{
		GlobalMixer
	}

	public enum VFResizeMode
	{
		Original
	}

	public enum VFRotateMode
	{
		NONE
	}

	public enum VFSBEOutputFormat
	{
		SBB
	}

	public enum VFScreenCaptureMode
	{
		FullScreen
	}

	public enum VFSeparateCaptureMode
	{
		Manual
	}

	public enum VFTVTunerVideoFormat
	{
		NTSC_M
	}

	public enum VFVideoCaptureMode
	{
		vcmVideoCapture,
		vcmVideoPreview
	}

	public enum VFVideoCaptureOutputFormat
	{
		None,
		vcofWMV
	}

	public enum VFVideoRenderer
	{
		/// <summary>
		/// This stub defines only VMR9, whereas the VisioForge SDK's renderer enumeration also
		/// lists other renderers such as EVR.
		/// </summary>
		VMR9
	}

	public enum VFVorbisMode
	{
		CBR
	}

	public enum VFWMVMode
	{
		Custom,
		vm_Internal_Profile
	}

	public enum VFWMVStreamMode
	{
		CBR
	}

	public enum VFWMVTVSystem
	{
		NTSC
	}

	public enum VP8EndUsageMode
	{
		Auto
	}

	public enum VP8KeyframeMode
	{
		Auto
	}

	public enum VP8QualityMode
	{
		Auto
	}

	public enum WebMVideoEncoder
	{
		VP8
	}
}
