using System;
using System.Runtime.InteropServices;

namespace UPNPLib
{
	// Define the IUPnPDevice interface.  This interface represents a single
	// UPnP device that has been discovered by UPnP device finder.
	[ComImport,Guid("3D44D0D1-98C9-4889-ACD1-F9D674BF2221"),TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IUPnPDevice
	{
		string UniqueDeviceName {
			// The DispId values must stay exactly as the Windows UPnP type library defines them,
			// because late-bound calls resolve members by these IDs.
			[DispId(1610747814)] [return:MarshalAs(UnmanagedType.BStr)] get;
		}

		string FriendlyName {
			[DispId(1610747815)] [return:MarshalAs(UnmanagedType.BStr)] get;
		}
		
		string PresentationURL {
			[DispId(1610747817)] [return:MarshalAs(UnmanagedType.BStr)] get;
		}

		string ManufacturerName {
			[DispId(1610747818)] [return:MarshalAs(UnmanagedType.BStr)] get;
		}

		string ModelName {
			[DispId(1610747820)] [return:MarshalAs(UnmanagedType.BStr)] get;
		}

		string ModelNumber {
			[DispId(1610747821)] [return:MarshalAs(UnmanagedType.BStr)] get;
		}

		string Description {
			[DispId(1610747822)] [return:MarshalAs(UnmanagedType.BStr)] get;
		}

		string UPC {
			[DispId(1610747824)] [return:MarshalAs(UnmanagedType.BStr)] get;
		}

		string SerialNumber {
			[DispId(1610747825)] [return:MarshalAs(UnmanagedType.BStr)] get;
		}
		
		/// <summary>
		/// Asks the device for an icon matching the given encoding format, width, height and colour
		/// depth, and returns its URL.
		/// </summary>
		[DispId(1610747827)] [return:MarshalAs(UnmanagedType.BStr)]
		string IconURL(
			[In] [MarshalAs(UnmanagedType.BStr)] string bstrEncodingFormat,
			[In] int lSizeX,
			[In] int lSizeY,
			[In] int lBitDepth);
	}

	// Define the IUPnPDeviceFinder interface.  This interface is used to
	// asynchronously find UPnP devices on the network.  It provides methods
	// to create, start, and cancel an asynchronous find operation.  Asynchronous
	// find uses a callback (which must implement IUPnPDeviceFinderCallback)
	// to return information about devices that it has discovered.
	[ComImport,Guid("ADDA3D55-6F72-4319-BFF9-18600A539B10"),TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IUPnPDeviceFinder
	{
		/// <summary>
		/// The returned int is a handle that identifies this search. It must be passed to
		/// StartAsyncFind and later to CancelAsyncFind.
		/// </summary>
		[DispId(1610744812)]
		int CreateAsyncFind(
			[In] [MarshalAs(UnmanagedType.BStr)] string bstrTypeURI,
			[In] uint dwFlags,
			[In] [MarshalAs(UnmanagedType.IUnknown)] object punkDeviceFinderCallback);

		[DispId(1610744813)]
		void StartAsyncFind(
			[In] int lFindData);

		/// <summary>
		/// Stops the search identified by the handle from CreateAsyncFind, after which the callback
		/// should get no further results.
		/// </summary>
		[DispId(1610744814)]
		void CancelAsyncFind(
			[In] int lFindData);
	}

}
