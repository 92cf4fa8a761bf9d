/*
 * Declares the COM contract for driving an InDesign Server application object from .NET: a
 * dispatch interface that exposes the application's export, place-preset and document collections,
 * plus enums whose integer values are passed to and returned from that server. Client code gets an
 * _Application reference and reads its properties to reach the other COM objects. Each enum is
 * tagged with the same scope GUID and its own full name, so the runtime treats it as equivalent to
 * the matching type elsewhere. The numeric values are part of the wire contract and must stay
 * exactly as they are.
 */
namespace InDesignServer
{
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// Calls go through IDispatch, so each member is bound by its DispId at run time rather than by
	/// vtable order; the interface GUID must match the server's type library.
	/// </summary>
	[Guid("ABD4CBB2-0CFE-11D1-801D-0060B03C02E4")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[DefaultMember("Name")]
	[TypeIdentifier]
	public interface _Application
	{
		// Properties
		JPEGExportPreference JPEGExportPreferences
		{
			// PreserveSig keeps the signature as declared, and MarshalAs(Interface) returns the
			// result as a COM interface pointer wrapped in a runtime callable wrapper. The DispId
			// is what picks the server member, so editing it silently reads a different property.
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(1886023760)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		PDFExportPreference PDFExportPreferences
		{
			// Same binding pattern as the JPEG getter; only the DispId and the returned interface
			// type differ.
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(1145466982)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		PDFPlacePreference PDFPlacePreferences
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(1145465190)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		PDFExportPresets PDFExportPresets
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(1346794355)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Documents is the entry point to open documents; other code reaches pages and exports
		/// through the object this returns.
		/// </summary>
		Documents Documents
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(1685021555)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}

	/// <summary>
	/// The server sees only the integer, never the enum name, so renaming a member is harmless but
	/// changing a value sends a different option.
	/// </summary>
	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idAnchorPoint")]
	public enum idAnchorPoint
	{
		// Fields
		idBottomCenterAnchor = 1095656035,
		idBottomLeftAnchor = 1095656044,
		idBottomRightAnchor = 1095656050,
		idCenterAnchor = 1095656308,
		idLeftCenterAnchor = 1095658595,
		idRightCenterAnchor = 1095660131,
		idTopCenterAnchor = 1095660643,
		idTopLeftAnchor = 1095660652,
		idTopRightAnchor = 1095660658,
	}

	/// <summary>
	/// Chooses which coordinate system a geometric value is read or written in; values are passed
	/// unchanged as integers.
	/// </summary>
	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idCoordinateSpaces")]
	public enum idCoordinateSpaces
	{
		// Fields
		idInnerCoordinates = 2021222766,
		idPageCoordinates = 2021224551,
		idParentCoordinates = 2021224545,
		idPasteboardCoordinates = 2021224546,
		idSpreadCoordinates = 2021225328,
	}

	/// <summary>
	/// Export format selectors; each integer must equal the value the server recognises for that
	/// format.
	/// </summary>
	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idExportFormat")]
	public enum idExportFormat
	{
		// Fields
		idEPSType = 1952400720,
		idEPUB = 1701868898,
		idHTML = 1213484364,
		idInCopyMarkup = 1768123756,
		idInDesignMarkup = 1768189292,
		idInDesignSnippet = 1936617588,
		idInteractivePDF = 1952409936,
		idJPG = 1246775072,
		idPackagedXFL = 1702389356,
		idPDFType = 1952403524,
		idPNGFormat = 1699761735,
		idRTF = 1381254688,
		idSWF = 1702066022,
		idTaggedText = 1416066168,
		idTextType = 1952412773,
		idXML = 1481460768,
	}

	/// <summary>
	/// Two-value switch between exporting every page and exporting a set range.
	/// </summary>
	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idExportRangeOrAllPages")]
	public enum idExportRangeOrAllPages
	{
		// Fields
		idExportAll = 1785742657,
		idExportRange = 1785742674,
	}

	/// <summary>
	/// Frame-fitting choices; the server rejects or misreads any integer outside its own set.
	/// </summary>
	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idFitOptions")]
	public enum idFitOptions
	{
		// Fields
		idApplyFrameFittingOptions = 1634100847,
		idCenterContent = 1667591779,
		idContentToFrame = 1668575078,
		idFillProportionally = 1718185072,
		idFrameToContent = 1718906723,
		idProportionally = 1668247152,
	}

	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idJPEGOptionsFormat")]
	public enum idJPEGOptionsFormat
	{
		// Fields
		idBaselineEncoding = 1785751394,
		idProgressiveEncoding = 1785751408,
	}

	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idJPEGOptionsQuality")]
	public enum idJPEGOptionsQuality
	{
		// Fields
		idHigh = 1701726313,
		idLow = 1701727351,
		idMaximum = 1701727608,
		idMedium = 1701727588,
	}

	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idJpegColorSpaceEnum")]
	public enum idJpegColorSpaceEnum
	{
		// Fields
		idCMYK = 1129142603,
		idGray = 1766290041,
		idRGB = 1666336578,
	}

	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idLocationOptions")]
	public enum idLocationOptions
	{
		// Fields
		idAfter = 1634104421,
		idAtBeginning = 1650945639,
		idAtEnd = 1701733408,
		idBefore = 1650812527,
		idUnknown = 1433299822,
	}

	/// <summary>
	/// Unit selectors for measurements; values must stay identical to the server's, including the
	/// two close inch variants.
	/// </summary>
	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idMeasurementUnits")]
	public enum idMeasurementUnits
	{
		// Fields
		idAgates = 2051106676,
		idAmericanPoints = 1514238068,
		idBai = 2051170665,
		idCentimeters = 2053336435,
		idCiceros = 2053335395,
		idCustom = 1131639917,
		idHa = 1516790048,
		idInches = 2053729891,
		idInchesDecimal = 2053729892,
		idMillimeters = 2053991795,
		idMils = 2051893612,
		idPicas = 2054187363,
		idPixels = 2054187384,
		idPoints = 2054188905,
		idQ = 2054255973,
		idU = 2051691808,
	}

	/// <summary>
	/// Crop modes for placed PDF content.
	/// </summary>
	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idPDFCrop")]
	public enum idPDFCrop
	{
		// Fields
		idCropArt = 1131573313,
		idCropBleed = 1131573314,
		idCropContentAllLayers = 1131561324,
		idCropContentVisibleLayers = 1131566703,
		idCropMedia = 1131573325,
		idCropPDF = 1131573328,
		idCropTrim = 1131573332,
	}

	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idPageRange")]
	public enum idPageRange
	{
		// Fields
		idAllPages = 1886547553,
		idSelectedItems = 1886547571,
	}

	/// <summary>
	/// Resize modes; the values are close together, so a one-digit edit lands on another valid mode
	/// instead of failing.
	/// </summary>
	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idResizeMethods")]
	public enum idResizeMethods
	{
		// Fields
		idAddingCurrentDimensionsTo = 1215264592,
		idMultiplyingCurrentDimensionsBy = 1215264589,
		idReplacingCurrentDimensionsWith = 1215264581,
		idReshapingAreaToRatio = 1215264577,
		idReshapingBorderToRatio = 1215264595,
	}

	/// <summary>
	/// Ruler origin choices, passed to the server as their integer values.
	/// </summary>
	[TypeIdentifier("a1c3f0a2-210d-473b-90ea-4f7e2f981994", "InDesignServer.idRulerOrigin")]
	public enum idRulerOrigin
	{
		// Fields
		idPageOrigin = 1380143215,
		idSpineOrigin = 1380143984,
		idSpreadOrigin = 1380143983,
	}
}
