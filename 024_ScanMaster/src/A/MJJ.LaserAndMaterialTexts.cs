/*
 * Exposes 133 read-only static string properties on MJJ, each returning one text fetched from
 * MJJ.ResourceManager through GetString. The name GetString receives comes from QOK.A, called with
 * a fixed number that differs for each property. Every getter runs the same steps: call QOK.A,
 * look up with that name and MJJ.eh, hold the answer as object, then cast it to string and return
 * it. A lookup that throws is handed to QPK.C and then rethrown unchanged, so no getter supplies
 * fallback text. Nothing is cached or written here, and each read repeats the lookup; the
 * properties appear in name order ignoring case, and their numbers rise with them from 62253 to
 * 70691.
 */
using System;

namespace A
{
	internal partial class MJJ
	{
		/// <summary>
		/// Trace of one read: QOK.A(62253) supplies the name, GetString returns the text for it,
		/// and the cast hands it back as string. If GetString throws, QPK.C sees the exception
		/// first and the caller then receives that same exception.
		/// </summary>
		internal static string LaserProperties_ModulationFrequency
		{
			get
			{
				// Declared before the try so it is still in scope at the return. The compiler
				// treats it as assigned after the try only because the catch always ends in throw;
				// a catch that fell through would leave it unassigned and fail to compile.
				object result;
				// Guards both the QOK.A call and the lookup, so a failure in either one lands in
				// the catch below.
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62253), MJJ.eh);
				}
				catch (Exception e)
				{
					// The clause names Exception, so QPK.C is called for any exception type before
					// the rethrow.
					QPK.C(e);
					// A bare throw rethrows the same exception object with its original stack
					// trace, rather than a new one. The cast and return below are then skipped.
					throw;
				}
				// Runs only after a lookup that did not throw. A null result passes through the
				// cast as null, so callers can receive null. A non-string object would make the
				// cast throw InvalidCastException here, outside the try, so QPK.C would not see
				// it.
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62324, the next above 62253. It is a separate lookup and does not depend on
		/// any other getter having run.
		/// </summary>
		internal static string LaserProperties_Overlap
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62324), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62371. PixelPeriod, PulsePeriod and WobblePeriod below each use their own
		/// number, so they read different entries.
		/// </summary>
		internal static string LaserProperties_Period
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62371), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62416. XFrequency at 63172 and YFrequency at 63315 are looked up apart from
		/// this one.
		/// </summary>
		internal static string LaserProperties_PixelFrequency
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62416), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62477. Each read calls QOK.A and GetString again, and nothing is kept from
		/// an earlier read.
		/// </summary>
		internal static string LaserProperties_PixelPeriod
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62477), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62532. If the lookup fails, the exception reaches the caller after QPK.C has
		/// seen it.
		/// </summary>
		internal static string LaserProperties_PolyDelay
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62532), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62583. The getter takes no arguments, so its result can change only through
		/// MJJ.ResourceManager or MJJ.eh.
		/// </summary>
		internal static string LaserProperties_Power
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62583), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62626. This is not the entry behind PulsePeriodInMicroSeconds near the end
		/// of the list, which uses 70591.
		/// </summary>
		internal static string LaserProperties_PulsePeriod
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62626), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62681. It can return null if the lookup yields null, because the cast does
		/// not reject it.
		/// </summary>
		internal static string LaserProperties_PulseWaveform
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62681), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62740. PulseWidth2 uses 62795 and PulseWidthInMicroSeconds uses 70642, so
		/// the three texts are fetched separately.
		/// </summary>
		internal static string LaserProperties_PulseWidth1
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62740), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62795, the second getter of the numbered PulseWidth pair.
		/// </summary>
		internal static string LaserProperties_PulseWidth2
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62795), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62850. It has the same guard and rethrow as every other getter in this list.
		/// </summary>
		internal static string LaserProperties_RepeatCount
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62850), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62905. The result is returned as fetched; this getter does not trim or
		/// format it.
		/// </summary>
		internal static string LaserProperties_SubType
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62905), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 62952. This is a fresh lookup on each read.
		/// </summary>
		internal static string LaserProperties_Thickness
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(62952), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63003. This is a separate entry from Overlap at 62324, although both names
		/// end in Overlap.
		/// </summary>
		internal static string LaserProperties_WobbleOverlap
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63003), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63062. It is independent of Period at 62371 and PulsePeriod at 62626.
		/// </summary>
		internal static string LaserProperties_WobblePeriod
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63062), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63119, the last of the three Wobble getters.
		/// </summary>
		internal static string LaserProperties_WobbleType
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63119), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63172. It is separate from PixelFrequency and YFrequency.
		/// </summary>
		internal static string LaserProperties_XFrequency
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63172), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63225. Failures surface to the caller after QPK.C has seen them.
		/// </summary>
		internal static string LaserProperties_XPhase
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63225), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63270. YWidth reads its own entry at 63368.
		/// </summary>
		internal static string LaserProperties_XWidth
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63270), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63315. Null from the lookup comes back as null.
		/// </summary>
		internal static string LaserProperties_YFrequency
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63315), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63368, the last of the 22 LaserProperties_ getters.
		/// </summary>
		internal static string LaserProperties_YWidth
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63368), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63413, the first of two LaserPropertyBinderService_ getters.
		/// </summary>
		internal static string LaserPropertyBinderService_CanAddLaserVariable
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63413), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63506. Its only shared state with the getter above is MJJ.ResourceManager
		/// and MJJ.eh.
		/// </summary>
		internal static string LaserPropertyBinderService_LaserVariableWithSameName
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63506), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63611. The identifier prefix is LaserPropeties_, so a search for
		/// LaserProperties_ misses this getter and DutyCycle2; references must use this exact
		/// spelling.
		/// </summary>
		internal static string LaserPropeties_DutyCycle1
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63611), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63662. It is separate from DutyCycle1 at 63611.
		/// </summary>
		internal static string LaserPropeties_DutyCycle2
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63662), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63713. ProjectScriptsPreference_LaserScanScriptFilter near the end is a
		/// different entry, at 70421.
		/// </summary>
		internal static string LaserScanScript
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63713), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63744, the first of nine LaserSettingsEditor_ getters, which run through
		/// Location.
		/// </summary>
		internal static string LaserSettingsEditor_AtLeastSingleLaserProfile
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63744), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63835. The lookup is repeated on every read.
		/// </summary>
		internal static string LaserSettingsEditor_CannotDeletedLaserProfile
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63835), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63926. A thrown lookup is rethrown unchanged after QPK.C.
		/// </summary>
		internal static string LaserSettingsEditor_CouldNotRename
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63926), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 63995. Null passes straight through to the caller.
		/// </summary>
		internal static string LaserSettingsEditor_DoYouWantToDelete
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(63995), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64070. It is independent of the neighbouring LaserSettingsEditor_ entries.
		/// </summary>
		internal static string LaserSettingsEditor_EnterValidName
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64070), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64139. It is a different entry from MaterialLibrary_DirectoryAlreadyExists
		/// and the other AlreadyExists getters.
		/// </summary>
		internal static string LaserSettingsEditor_FileAlreadyExists
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64139), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64214. The result is returned exactly as the lookup gives it.
		/// </summary>
		internal static string LaserSettingsEditor_InvalidBoundaryValues
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64214), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64297. It has the same guard and rethrow as the others.
		/// </summary>
		internal static string LaserSettingsEditor_LaserInUse
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64297), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64358, the last LaserSettingsEditor_ getter.
		/// </summary>
		internal static string LaserSettingsEditor_Location
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64358), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64415. The identifier is spelled LaserVaribleRenameDialog_, and callers must
		/// match that spelling exactly.
		/// </summary>
		internal static string LaserVaribleRenameDialog_LaserProfileNameEmpty
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64415), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64508. LILOEditAction_ChangeLILOProperties ends with the same words but uses
		/// 64571, so changing one entry leaves the other as it was.
		/// </summary>
		internal static string LILOAction_ChangeLILOProperties
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64508), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64571. It is independent of LILOAction_ChangeLILOProperties above.
		/// </summary>
		internal static string LILOEditAction_ChangeLILOProperties
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64571), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64642. A fresh lookup runs on each read.
		/// </summary>
		internal static string LILOEditAction_RemoveLILOExtensions
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64642), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64713. Any lookup failure is rethrown to the caller.
		/// </summary>
		internal static string LILOResultsUpdate
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64713), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64748, the first of two LogMessage_UserLogger_ getters.
		/// </summary>
		internal static string LogMessage_UserLogger_LoggerMessage
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64748), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64819. Null from the lookup reaches the caller unchanged.
		/// </summary>
		internal static string LogMessage_UserLogger_ScanMasterUserLoggingData
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64819), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64914, the first of two getters with the Mainframe_ prefix.
		/// </summary>
		internal static string Mainframe_CorruptedLaserSettingsFile
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64914), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 64987. It shares only MJJ.ResourceManager and MJJ.eh with the getter above.
		/// </summary>
		internal static string Mainframe_DeviceInterlockTriggeredMessage
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(64987), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65070. This name has a capital F, unlike the two Mainframe_ getters above;
		/// C# names are case-sensitive, so references must match the casing.
		/// </summary>
		internal static string MainFrame_LaserSettingsFileAlreadyLoaded
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65070), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65151, the first of two MarkingAreaProjectSettings_ getters.
		/// </summary>
		internal static string MarkingAreaProjectSettings_ErrorsInCorrectionFile
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65151), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65250. PolygonScanningProjectSettings_ParametersWereNotUpdated uses 69830,
		/// so the two texts are separate entries.
		/// </summary>
		internal static string MarkingAreaProjectSettings_ParametersWereNotUpdated
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65250), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65353, the first of four MarkingOrders_ getters.
		/// </summary>
		internal static string MarkingOrders_HatchBeforeOutline
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65353), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65418. It is independent of the other MarkingOrders_ entries.
		/// </summary>
		internal static string MarkingOrders_HatchOnly
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65418), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65465. It is a separate entry from HatchBeforeOutline, despite the mirrored
		/// name.
		/// </summary>
		internal static string MarkingOrders_OutlineBeforeHatch
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65465), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65530, the last MarkingOrders_ getter.
		/// </summary>
		internal static string MarkingOrders_OutlineOnly
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65530), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65581. It sits after MarkingOrders_ because the ordering ignores case.
		/// </summary>
		internal static string MarkSpeed
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65581), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65600, the first of 37 MaterialLibrary_ getters, which end with
		/// WindowsReservedFileName at 68028.
		/// </summary>
		internal static string MaterialLibrary_Add
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65600), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65639. It is separate from Add at 65600.
		/// </summary>
		internal static string MaterialLibrary_AddNewMaterial
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65639), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65700. It is separate from AddNewMaterial.
		/// </summary>
		internal static string MaterialLibrary_AddNewProcess
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65700), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65759. Lookup failures are rethrown after QPK.C.
		/// </summary>
		internal static string MaterialLibrary_CouldNotCompleteOperation
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65759), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65842. A fresh lookup runs on each read.
		/// </summary>
		internal static string MaterialLibrary_CouldNotFindTarget
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65842), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65911. Null from the lookup comes back as null.
		/// </summary>
		internal static string MaterialLibrary_CouldNotLoadProfile
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65911), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 65982. It is a separate entry from CouldNotSaveDueToError just below.
		/// </summary>
		internal static string MaterialLibrary_CouldNotSaveDueToAccessException
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(65982), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66079. ProjectSettings_CouldNotSaveDueToError uses 70514, so the two texts
		/// are independent.
		/// </summary>
		internal static string MaterialLibrary_CouldNotSaveDueToError
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66079), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66156. It is independent of the other AlreadyExists getters.
		/// </summary>
		internal static string MaterialLibrary_DirectoryAlreadyExists
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66156), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66233. The result is returned as fetched.
		/// </summary>
		internal static string MaterialLibrary_Edit
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66233), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66274. It has the same guard and rethrow as every getter here.
		/// </summary>
		internal static string MaterialLibrary_FileNameIsEmpty
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66274), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66337. It is separate from InvalidCharatersOnName at 66446.
		/// </summary>
		internal static string MaterialLibrary_FileNameShouldNotContainFollowingChars
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66337), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66446. Callers must use this identifier's exact spelling.
		/// </summary>
		internal static string MaterialLibrary_InvalidCharatersOnName
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66446), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66523. A fresh lookup runs per read.
		/// </summary>
		internal static string MaterialLibrary_InvalidLaserProperties
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66523), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66600. Failures reach the caller after QPK.C.
		/// </summary>
		internal static string MaterialLibrary_LibraryLoadingError
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66600), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66671. OneMatchFound at 67144 and NoMatchesFound at 66931 are separate
		/// entries.
		/// </summary>
		internal static string MaterialLibrary_MatchesFound
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66671), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66728. It is independent of ProcessAlreadyExists and ProfileAlreadyExists.
		/// </summary>
		internal static string MaterialLibrary_MaterialAlreadyExists
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66728), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66803. ProcessList reads its own entry at 67276.
		/// </summary>
		internal static string MaterialLibrary_MaterialList
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66803), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66860. Null from the lookup passes through.
		/// </summary>
		internal static string MaterialLibrary_NameStartWithNumber
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66860), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66931. It is separate from MatchesFound and OneMatchFound.
		/// </summary>
		internal static string MaterialLibrary_NoMatchesFound
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66931), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 66992. Callers must use the exact identifier spelling.
		/// </summary>
		internal static string MaterialLibrary_NoProfileSeletedMessage
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(66992), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67071. The lookup is repeated on every read.
		/// </summary>
		internal static string MaterialLibrary_NotAValidPictureFile
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67071), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67144. It is separate from MatchesFound at 66671.
		/// </summary>
		internal static string MaterialLibrary_OneMatchFound
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67144), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67203. It is independent of MaterialAlreadyExists.
		/// </summary>
		internal static string MaterialLibrary_ProcessAlreadyExists
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67203), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67276. It is separate from MaterialList.
		/// </summary>
		internal static string MaterialLibrary_ProcessList
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67276), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67331. Failures are rethrown unchanged.
		/// </summary>
		internal static string MaterialLibrary_ProfileAlreadyExists
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67331), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67404. RenameTheMaterial and RenameTheProcess below have their own numbers.
		/// </summary>
		internal static string MaterialLibrary_Rename
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67404), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67449. It is independent of Rename and RenameTheProcess.
		/// </summary>
		internal static string MaterialLibrary_RenameTheMaterial
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67449), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67516. A fresh lookup runs per read.
		/// </summary>
		internal static string MaterialLibrary_RenameTheProcess
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67516), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67581. Null from the lookup reaches the caller.
		/// </summary>
		internal static string MaterialLibrary_SaveMessage
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67581), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67636. The result is returned as fetched.
		/// </summary>
		internal static string MaterialLibrary_SearchKeywordAny
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67636), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67701. Callers must match this identifier exactly, including SelecProcess.
		/// </summary>
		internal static string MaterialLibrary_SelecProcess
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67701), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67758. It is independent of the other Select getters.
		/// </summary>
		internal static string MaterialLibrary_SelectAFolderMessage
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67758), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67831. It has the same guard and rethrow as the others.
		/// </summary>
		internal static string MaterialLibrary_SelectALaser
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67831), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67888. A fresh lookup runs per read.
		/// </summary>
		internal static string MaterialLibrary_SelectMaterial
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67888), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 67949. Callers must match the identifier as written.
		/// </summary>
		internal static string MaterialLibrary_SpecifiAFileNameMessage
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(67949), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68028, the last MaterialLibrary_ getter.
		/// </summary>
		internal static string MaterialLibrary_WindowsReservedFileName
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68028), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68107, the first of nine Model3D_ getters.
		/// </summary>
		internal static string Model3D_AssociatedMarkingProcesses
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68107), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68176. It is separate from the Open3DFilter_ entries further down.
		/// </summary>
		internal static string Model3D_Import3D
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68176), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68209, the first of seven Model3D_ShapeType_ getters, which run from Box to
		/// Sphere.
		/// </summary>
		internal static string Model3D_ShapeType_Box
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68209), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68252. It is independent of GeneralShape at 68413.
		/// </summary>
		internal static string Model3D_ShapeType_CompoundShape
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68252), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68315. A fresh lookup runs per read.
		/// </summary>
		internal static string Model3D_ShapeType_Cone
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68315), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68360. Failures are rethrown after QPK.C.
		/// </summary>
		internal static string Model3D_ShapeType_Cylinder
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68360), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68413. Null from the lookup passes through.
		/// </summary>
		internal static string Model3D_ShapeType_GeneralShape
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68413), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68474. It has the same guard and rethrow as the others.
		/// </summary>
		internal static string Model3D_ShapeType_Mesh
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68474), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68519, the last Model3D_ShapeType_ getter.
		/// </summary>
		internal static string Model3D_ShapeType_Sphere
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68519), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68568. The result is returned as fetched.
		/// </summary>
		internal static string MyOpenFileDialogControl_Loading
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68568), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68631. It is separate from Name_VariableEditor at 68670.
		/// </summary>
		internal static string Name_CompositeImage
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68631), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68670. It sorts before NameOfFileSavedWithError because the ordering ignores
		/// case.
		/// </summary>
		internal static string Name_VariableEditor
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68670), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68709. A fresh lookup runs per read.
		/// </summary>
		internal static string NameOfFileSavedWithError
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68709), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68758. Failures reach the caller after QPK.C.
		/// </summary>
		internal static string NewStructure_TwoDScanProjectFontsNotAvailable
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68758), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68849. It is separate from PathOptimization and PercOptimization below.
		/// </summary>
		internal static string NickOptimizationAction_NickOptimization
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68849), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 68928. PathOptimizationAction_ShapesInLockedLayers uses 69387, so changing
		/// one text leaves the other as it was.
		/// </summary>
		internal static string NickOptimizationAction_ShapesInLockedLayers
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(68928), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69015, the first of two OdbcConnection_ getters.
		/// </summary>
		internal static string OdbcConnection_SQLAllocConnectFailed
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69015), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69088. It is independent of SQLAllocConnectFailed.
		/// </summary>
		internal static string OdbcConnection_SQLDriverConnectFailed
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69088), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69163, the first of three Open3DFilter_ getters.
		/// </summary>
		internal static string Open3DFilter_3DFiles
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69163), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69204. It is separate from 3DFiles at 69163.
		/// </summary>
		internal static string Open3DFilter_3DModelFiles
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69204), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69255, the last Open3DFilter_ getter.
		/// </summary>
		internal static string Open3DFilter_StepIgesFiles
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69255), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69308. Null from the lookup passes through.
		/// </summary>
		internal static string PathOptimizationAction_PathOptimization
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69308), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69387. It is separate from the Nick getter with the same ending.
		/// </summary>
		internal static string PathOptimizationAction_ShapesInLockedLayers
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69387), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69474. A fresh lookup runs per read.
		/// </summary>
		internal static string PercOptimizationAction_PercOptimization
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69474), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69553, the first of two PltOpenDialog_ getters.
		/// </summary>
		internal static string PltOpenDialog_GeneratingPreview
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69553), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69616. It is independent of PreviewCreator_CouldNotCreatePreview.
		/// </summary>
		internal static string PltOpenDialog_PreviewError
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69616), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69669. Callers must match the PoloarArray_ spelling exactly.
		/// </summary>
		internal static string PoloarArray_EnterValidValues
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69669), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69726. It is separate from PolygonScanningMarkingSpeed.
		/// </summary>
		internal static string PolygonScanningJumpSpeed
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69726), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69775. It is independent of MarkSpeed at 65581.
		/// </summary>
		internal static string PolygonScanningMarkingSpeed
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69775), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69830. It is separate from the MarkingAreaProjectSettings_ getter with the
		/// same ending.
		/// </summary>
		internal static string PolygonScanningProjectSettings_ParametersWereNotUpdated
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69830), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 69941. Failures are rethrown unchanged.
		/// </summary>
		internal static string PreferenceForm_LoadedFileisNotValid
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(69941), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70012, the first of two PreviewCreator_ getters.
		/// </summary>
		internal static string PreviewCreator_BoundaryNullOrZero
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70012), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70079. It is separate from PltOpenDialog_PreviewError.
		/// </summary>
		internal static string PreviewCreator_CouldNotCreatePreview
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70079), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70152. Callers must match the identifier exactly as written.
		/// </summary>
		internal static string ProgramExceptionMailToDevelopersMesage
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70152), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70229. It returns the looked-up text only; nothing here fills in any
		/// placeholders.
		/// </summary>
		internal static string ProgramExceptionMessageFormat
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70229), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70288. A fresh lookup runs per read.
		/// </summary>
		internal static string ProgramInnerException
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70288), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70331. ProjectFilesSaveFilter reads its own entry at 70376.
		/// </summary>
		internal static string ProjectFilesOpenFilter
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70331), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70376. It is independent of the open filter above.
		/// </summary>
		internal static string ProjectFilesSaveFilter
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70376), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70421. It is separate from LaserScanScript at 63713.
		/// </summary>
		internal static string ProjectScriptsPreference_LaserScanScriptFilter
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70421), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70514. It is independent of MaterialLibrary_CouldNotSaveDueToError.
		/// </summary>
		internal static string ProjectSettings_CouldNotSaveDueToError
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70514), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70591. It is separate from LaserProperties_PulsePeriod.
		/// </summary>
		internal static string PulsePeriodInMicroSeconds
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70591), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70642. It is separate from the two LaserProperties_PulseWidth getters.
		/// </summary>
		internal static string PulseWidthInMicroSeconds
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70642), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
		
		/// <summary>
		/// Uses number 70691, the highest number, on the last getter in the list.
		/// </summary>
		internal static string QrCodeMask0
		{
			get
			{
				object result;
				try
				{
					result = MJJ.ResourceManager.GetString(QOK.A(70691), MJJ.eh);
				}
				catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
				return (string)result;
			}
		}
	}
}
