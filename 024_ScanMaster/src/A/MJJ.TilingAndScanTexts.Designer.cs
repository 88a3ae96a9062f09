namespace A
{
    using System;

    internal partial class MJJ
    {
        internal static string QrCodeMask1
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70714), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QrCodeMask2
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70737), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QrCodeMask3
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70760), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QrCodeMask4
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70783), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QrCodeMask5
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70806), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QrCodeMask6
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70829), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QrCodeMask7
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70852), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QrCodeMaskDefault
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70875), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QueryEditForm_AlreadyExists
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70910), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QueryEditForm_CannotEmpty
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(70965), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string QueryEditForm_InvalidQuery
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71016), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RasterImageAction_NonZeroHightAndWidth
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71069), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RasterImageAction_ShapeIsTooLarge
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71146), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RasterImageAction_ShapeIsTooSmall
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71213), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RectangleHatchPattern
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71280), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RectangularGrid_Position_Bottom
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71323), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RectangularGrid_Position_Left
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71386), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RectangularGrid_Position_Right
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71445), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RectangularGrid_Position_Top
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71506), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RectangularGrid_Position_X
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71563), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RectangularGrid_Position_Y
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71616), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string RestartToApplyLicenseChanges
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71669), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Scan3D_CreateNewModel
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71726), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Scan3D_DeleteSection
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71769), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Scan3D_DeleteSectionMaxZInformation
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71810), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Scan3D_Engraving_DeleteSection
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71881), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Scan3D_Engraving_NotUpdated
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71942), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Scan3D_Engraving_UpdateToModelHight
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(71997), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Scan3D_SectioningOptions
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72068), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanDocumentGenerator_CouldnotLocateFontFile
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72117), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanImage_ActiveImageNotMarkable
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72206), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanImage_DeleteAssociatedImage
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72271), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanImageEditor_HatchShapesAreAssociatedMessage
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72334), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanImageEditor_TextPropertyChanged
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72429), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_ChangedShapeDoesNotExists
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72500), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_DeleteActiveEditor
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72573), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_DeleteActiveEditorAndAllOtherSelectedEditors
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72632), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_DeleteAllSelectedEditors
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72743), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_DeleteImage
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72814), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_DeleteScript
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72859), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_DoYouWantToDelete
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72906), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_EndOrdering
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(72963), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_EnterNewName
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73008), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_LaserSettingsFileExtension
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73055), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_MarkingSequenceChange
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73130), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_Program_GCHandleException
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73195), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_ReverseMarkingDirection
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73268), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMaster_StartMarkingFromHere
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73337), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMasterDesignerApplicationName
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73400), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanMasterDesignerDemoVersionExtension
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73467), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_Project
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73544), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanActiveImage
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73585), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanCompositeImage
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73642), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanEngraving
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73705), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanLayers
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73758), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanProject
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73805), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanSelectedCell
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73854), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanSelectedImage
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73913), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanSelectedshapes
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(73974), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanSurfaceMarking
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74037), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanningMode_ScanTray
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74100), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanProjectFilter_LaserScanScript
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74143), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanProjectVM_Close
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74210), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanProjectVM_CloseAll
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74249), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanProjectVM_CloseButThis
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74294), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanProjectVM_Duplicate
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74347), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanProjectVM_MissingHardware
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74394), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanProjectVM_OpenFileLocation
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74453), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ScanProjectVM_SaveHardware
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74514), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SegementationErrorDialog_NoShapesSelected
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74567), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SegementationErrorDialog_NumberOfSegments
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74650), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Select3DFilePage_SelectFile
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74733), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Show_Serial_Number_Description
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74788), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ShowSegmentationAction_ChangreMaximumSegmentation
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74849), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SkipMarkingAction_SkipMarking
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(74948), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SpiralEditor_IncreasePitchValueFirst
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75007), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SpiralEditor_InnerRadiusLessThanOuterRadius
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75080), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SpiralEditor_OuterRadiusGreaterThanInnerRadius
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75167), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SpiralEditor_ReduceOuterRadiusFirst
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75260), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SpiralEditor_ResetInnerRadiusToPreviousValue
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75331), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SpiralEditor_ResetOuterRadiusToPreviousValue
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75420), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SpiralEditor_ResetPitchToPreviousValue
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75509), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SpiralInsertingAction_CenterPoint
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75586), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SpiralInsertingAction_OuterRadius
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75653), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SQLQueryEditor_ColumnName
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75720), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SQLQueryEditor_CombineOption
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75771), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SQLQueryEditor_Condition
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75828), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SQLQueryEditor_Operation
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75877), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SQLQueryEditor_Value
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75926), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string SufaceMarking_RegenerateProjection
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(75967), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TheApplicationMayBecomeNonResponsiveDueToTheResultingRasterImageSize
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76036), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tiling_RemoveSynchronizationMessage
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76174), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TilingAddAllTilesToProjectWarningMessage
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76245), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TilingGridCopyEditing_BreakLine
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76326), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TilingGridCopyEditing_DeleteLine
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76389), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TilingGridCopyEditing_DeleteVertex
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76454), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TilingGridCopyEditing_HideCellNumbers
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76523), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TilingGridCopyEditing_JoinVertex
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76598), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TilingGridCopyEditing_ShowCellNumbers
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76663), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_CannotParseValues
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76738), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuAddAllExcludeEmptyTiles
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76789), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuAddAllTiles
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76874), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuAddCellsToProject
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(76935), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuAddColumn
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77008), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuAddRow
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77065), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuAddTile
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77116), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuCellScan
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77169), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuConvertToMosaicGrid
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77224), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuDeleteColumn
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77301), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuDeleteRow
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77364), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuEditCell
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77421), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_ContextMenuMoveXYTable
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77476), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_InvalideArgumentCount
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77537), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemBottomToTop
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77596), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemCellScandirection
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77651), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemHorizontal
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77718), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemHorizontalSerpentine
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77771), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemLeftToRight
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77844), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemLowerLeftCell
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77899), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemLowerRightCell
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(77958), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemRightToLeft
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78019), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemStartingFrom
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78074), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemTopToBottom
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78131), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemUpperLeftCell
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78186), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemUpperRightCell
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78245), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemVertical
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78306), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_MenuItemVerticalSerpentine
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78355), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_UseEqualColumnWidth
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78424), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tilling_UseEqualRowWidth
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78479), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TillingAutomation_ErrorMsg_DeviceNotConnected
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78528), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string TillingAutomation_ErrorMsg_ExceedRenameLimit
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78619), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string Tillling_NoXYTableAssociated
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78708), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }

        internal static string ToolWindow_Name_Devices
        {
            get
            {
                try
                {
                    return ResourceManager.GetString(QOK.A(78765), eh);
                }
                catch (Exception ex)
                {
                    QPK.C(ex);
                    throw;
                }
            }
        }
    }
}
