/*
 * Backs a WPF dialog for editing lead-in/lead-out settings. Values are held in the base class's
 * property store, and most setters re-raise CanCommit so the view can enable or disable its commit
 * action. SetLILOUserInputInfo loads a LILOUserInputInfo into these properties, converting line
 * angles from radians to degrees. ShowFormModal opens the view bound to this object.
 * GetLILOUserInputInfo then writes the edited values back into the same held info object,
 * converting degrees back to radians and building a fresh line or arc shape record.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Shapes;


using Ixtador.Forms.Cad;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.Data.LILO;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Serves both as the view's DataContext and as an ICanvasDialog, so callers drive it through
    /// Set, ShowFormModal and Get in that order.
    /// </summary>
    public class LILOPropertyEditorVM : PropertyStoreViewModelBase, ICanvasDialog
    {
        #region Member variables
        //--------------------------------------------------------------------------
        private LILOPropertyEditorView window = null;
        /// <summary>
        /// Receives the copied input in SetLILOUserInputInfo and is returned, after being updated,
        /// by GetLILOUserInputInfo.
        /// </summary>
        private LILOUserInputInfo m_info;
        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        public LILOPropertyEditorVM()
        {
            // Each new instance starts with an empty info object, so GetLILOUserInputInfo never
            // returns null.
            m_info = new LILOUserInputInfo();
        }



        #region Start LILO Length
        /// <summary>
        /// [SCAN3D-158] Get and Set of Start Length for Lead-In/Out
        /// </summary>
        public float? StartLILOLength
        {
            get
            {
                return GetFromStore(() => StartLILOLength);
            }
            set
            {
                // When SetToStore reports the value as the same, the setter returns early and
                // raises no CanCommit notification.
                bool issame = SetToStore<float?>(() => StartLILOLength, value);
                if (issame)
                    return;
                RaisePropertyChanged(() => CanCommit);
            }
        }
        #endregion

        #region Start LILO Angle
        /// <summary>
        /// [SCAN3D-158] Get and Set of Start LILO Angle for Lead-In/Out
        /// </summary>
        public float? StartLILOAngle
        {
            get
            {
                return GetFromStore(() => StartLILOAngle);
            }
            set
            {
                bool issame = SetToStore<float?>(() => StartLILOAngle, value);
                if (issame)
                    return;
                RaisePropertyChanged(() => CanCommit);
            }
        }
        #endregion

        #region Clip Distance
        /// <summary>
        /// [SCAN3D-158] Get and Set of Clip Distance for Lead-In/Out
        /// </summary>
        public float? LILOClipDistance
        {
            get
            {
                return GetFromStore(() => LILOClipDistance);
            }
            set
            {
                bool issame = SetToStore(() => LILOClipDistance, value);
                if (issame)
                    return;
                RaisePropertyChanged(() => CanCommit);
            }
        }
        #endregion

        #region End LILO Angle
        /// <summary>
        /// [SCAN3D-158] Get and Set of End LILO Angle for Lead-In/Out
        /// </summary>
        public float? EndLILOAngle
        {
            get
            {
                return GetFromStore(() => EndLILOAngle);
            }
            set
            {
                bool issame = SetToStore(() => EndLILOAngle, value);
                if (issame)
                    return;

                RaisePropertyChanged(() => CanCommit);
            }
        }
        #endregion

        #region End LILO Length
        /// <summary>
        /// [SCAN3D-158] Get and Set of End LILO Length for Lead-In/Out
        /// </summary>
        public float? EndLILOLength
        {
            get
            {
                return GetFromStore(() => EndLILOLength);
            }
            set
            {
                bool issame = SetToStore(() => EndLILOLength, value);
                if (issame)
                    return;
                RaisePropertyChanged(() => CanCommit);
            }
        }
        #endregion

        #region Overlap Distance
        /// <summary>
        /// [SCAN3D-158] Get and Set of Overlap Distance for Lead-In/Out
        /// </summary>
        public float? LILOOverlapDistance
        {
            get
            {
                return GetFromStore(() => LILOOverlapDistance);
            }
            set
            {
                bool issame = SetToStore(() => LILOOverlapDistance, value);
                if (issame)
                    return;
                RaisePropertyChanged(() => CanCommit);
            }
        }
        #endregion

        #region Radius Start
        /// <summary>
        /// [SCAN3D-158] Get and Set of Radius Start for Lead-In/Out
        /// </summary>
        public float? StartRadius
        {
            get
            {
                return GetFromStore(() => StartRadius);
            }
            set
            {
                bool issame = SetToStore(() => StartRadius, value);
                if (issame)
                    return;
                // The maximum lead-in arc length is derived from this radius, so the view is told
                // to re-read it.
                RaisePropertyChanged(() => MaxLeadInArcLength);
                RaisePropertyChanged(() => CanCommit);
            }
        }
        #endregion

        #region Radius End
        /// <summary>
        /// [SCAN3D-158] Get and Set of Radius End for Lead-In/Out
        /// </summary>
        public float? EndRadius
        {
            get
            {
                return GetFromStore(() => EndRadius);
            }
            set
            {
                bool issame = SetToStore(() => EndRadius, value);
                if (issame)
                    return;
                // The maximum lead-out arc length is derived from this radius, so the view is told
                // to re-read it.
                RaisePropertyChanged(() => MaxLeadOutArcLength);
                RaisePropertyChanged(() => CanCommit);
            }
        }
        #endregion

        #region IsLineModeSelected
        public bool IsLineModeSelected
        {
            get
            {
                // A null LILOMode matches neither type, so both mode flags are false until a mode
                // is chosen.
                var result = LILOMode == LILOType.Line;                               
                return result;
            }
        }
        #endregion

        #region IsArcModeSelected
        public bool IsArcModeSelected
        {
            get
            {
                var result = LILOMode == LILOType.Arc;
                return result;
            }
        }
        #endregion

        #region MaxLeadInArcLength
        public float MaxLeadInArcLength
        {
            get
            {
                // The result stays 0 in line mode, with no mode, or when no start radius is set.
                var result= 0.0f;
                if (IsArcModeSelected == true)
                {
                    var rStart = StartRadius;
                    if (rStart != null)
                    {
                        var pi = Math.PI;
                        // Half the circumference of the start radius, for example a radius of 2
                        // gives about 6.2832.
                        result = (float)(pi * rStart);  //Page309-6-2.fm
                    }
                }
                return result;
            }
        }
        #endregion

        #region MaxLeadOutArcLength

        public float MaxLeadOutArcLength
        {
            get
            {
                var result = 0.0f;
                if (IsArcModeSelected == true)
                {
                    var rEnd = EndRadius;
                    if (rEnd != null)
                    {
                        var pi = Math.PI;
                        // Half the circumference of the end radius, for example a radius of 1.5
                        // gives about 4.7124.
                        result = (float)(pi * rEnd);  //Page309-6-2.fm
                    }
                }
                return result;
            }
        }
        #endregion

        #region public bool CanCommit
        /// <summary>
        /// Command to commit data to select entities
        /// </summary>
        public bool CanCommit
        {
            get
            {
                // The checks run in order and the first missing value returns false, so commit
                // needs every value the chosen mode uses.
                var startLILOLength = StartLILOLength;
                if (startLILOLength == null)
                    return false;

                var clipDistance = LILOClipDistance;
                if(clipDistance==null)
                    return false;

                var endLILOLength= EndLILOLength;
                if (endLILOLength == null)
                    return false;

                // When points are preserved, the overlap distance is allowed to stay empty.
                if (IsPreservePoints == false)
                {
                    var overlapDistance= LILOOverlapDistance;
                    if (overlapDistance == null)
                        return false;
                }

                var dirMode = LeadInOutDirectionMode;
                if (dirMode == null)
                    return false;

                var mode = LILOMode;
                if (mode != null)
                {
                    // Arc mode needs both radii but ignores the angles. For example, with both
                    // radii set and StartLILOAngle null, the result can still be true.
                    if (mode == LILOType.Arc)
                    {
                        var endRadius = EndRadius;
                        if (endRadius == null)
                            return false;

                        var startRadius = StartRadius;
                        if (startRadius == null)
                            return false;
                    }
                    else if(mode == LILOType.Line)
                    {
                        var startAngle = StartLILOAngle;
                        if (startAngle == null)
                            return false;

                        var endAngle = EndLILOAngle;
                        if (endAngle == null)
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
                
                return true;
            }
        }
        #endregion

        #region Shot Preservation
        public bool IsPreservePoints
        {
            get
            {
                return GetFromStore(() => IsPreservePoints);
            }
            set
            {
                // Unlike the other setters, this one does not check for an unchanged value and
                // raises CanCommit on every assignment.
                SetToStore(() => IsPreservePoints, value);
                RaisePropertyChanged(() => CanCommit);

            }
        }
        #endregion

        #region LeadInOutDirectionMode
        public LILODirectionMode? LeadInOutDirectionMode
        {
            get
            {
                return GetFromStore(() => LeadInOutDirectionMode);
            }
            set
            {
                var same = SetToStore<LILODirectionMode?>(() => LeadInOutDirectionMode, value);
                if (same)
                    return;

                RaisePropertyChanged(() => CanCommit);
            }
        }
        #endregion

        #region LILO Mode
        public LILOType? LILOMode
        {
            get
            {
                return GetFromStore(() => LILOMode);
            }
            set
            {
                var same = SetToStore(() => LILOMode, value);
                if (same)
                    return;

                // Changing the mode changes which fields CanCommit checks and which mode flag is
                // true, so all three are re-raised.
                RaisePropertyChanged(() => CanCommit);
                RaisePropertyChanged(() => IsArcModeSelected);
                RaisePropertyChanged(() => IsLineModeSelected);
                
            }
        }
        #endregion

                
        /// <summary>
        /// Only replaces the held info object. The values already in the property store are left as
        /// they are.
        /// </summary>
        public void Initialize()
        {
            // Data Members
            m_info = new LILOUserInputInfo();
        }


        public System.Windows.Forms.DialogResult ShowFormModal()
        {

            // A new view is created on every call and bound to this object, so it shows the
            // current store values.
            this.window = new LILOPropertyEditorView();
            this.window.DataContext = this;

            // Only a true dialog result is treated as acceptance. Any other outcome returns
            // Cancel.
            var result = WindowHelper.ShowDialog(this.window);
            if (result.Value)
            {
                // OK requires the start length and clip distance to be non-null, and the start
                // angle as well unless arc mode is selected, where angles are not used.
                if ((IsArcModeSelected || StartLILOAngle!=null) && (StartLILOLength!=null) && LILOClipDistance != null)
                    return System.Windows.Forms.DialogResult.OK;
                // Reached when the user accepted but a required value is missing, so the caller
                // sees Cancel.
                return System.Windows.Forms.DialogResult.Cancel;
            }
            else
                return System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Close the WPF form
        /// </summary>
        public void CloseForm()
        {
            if (window != null)
            {
                // Closes the most recently shown view. The field keeps its reference after
                // closing.
                window.Close();
            }
        }


        /// <summary>
        /// Hide the WPF form
        /// </summary>
        public void HideForm()
        {
            if (window != null)
            {
                // Hides the view without closing it, which leaves it able to be shown again by the
                // code that owns it.
                window.Hide();
            }
        }






        #region SetLILOUserInputInfo
        public void SetLILOUserInputInfo(LILOUserInputInfo inputInfo)
        {
            // A null argument clears every editable property instead of loading values, and it
            // leaves m_info untouched.
            if (inputInfo != null)
            {    
                // Set User Input Information
                m_info.Copy(inputInfo);                                                                
                // Each assignment goes through a property setter, so CanCommit notifications fire
                // as the fields are filled.
                LILOClipDistance = m_info.ClipDistance;
                LILOOverlapDistance = m_info.OverlapDistance;

                IsPreservePoints = m_info.PreservePoints;               
                LeadInOutDirectionMode = m_info.LeadInOutDirectionMode;

                // The mode is set before the shape-specific fields, which keeps the mode-dependent
                // notifications consistent with the new shape.
                LILOMode = m_info.LeadInOutData.ShapeType;
                // If the shape type is neither Line nor Arc, only the shared fields are loaded and
                // the length, angle and radius fields keep their previous values.
                if (m_info.LeadInOutData.ShapeType == LILOType.Line)
                {
                    // The cast relies on ShapeType matching the concrete record type held in
                    // LeadInOutData.
                    var leadInfo= (LILOLineInfo)m_info.LeadInOutData;
                    StartLILOLength = leadInfo.StartLILOLength;
                    // Stored angles are in radians and the editor shows degrees, for example π/2
                    // becomes 90.
                    StartLILOAngle = (float)(leadInfo.StartPointAngle * 180 / Math.PI);
                    EndLILOLength = leadInfo.EndLILOLength;
                    EndLILOAngle = (float)(leadInfo.EndPointAngle * 180 / Math.PI);
                    // Radii are not used in line mode, so they are zeroed rather than kept from an
                    // earlier arc.
                    StartRadius = 0.0f;
                    EndRadius = 0.0f;
                    return;
                }
                else if (m_info.LeadInOutData.ShapeType == LILOType.Arc)
                {
                    // The cast relies on an Arc ShapeType always being carried by an arc record.
                    var leadInfo = (LILOArcInfo)m_info.LeadInOutData;
                    StartLILOLength = leadInfo.StartLILOLength;
                    EndLILOLength = leadInfo.EndLILOLength;
                    StartRadius = leadInfo.StartArcRadius;
                    EndRadius = leadInfo.EndArcRadius;
                    // The angles are unused in arc mode but are set to 0 rather than left stale.
                    StartLILOAngle = 0.0f;
                    EndLILOAngle = 0.0f;
                    return;
                }
            }
            else
            {
                // Clearing these values makes CanCommit false until the user enters new ones.
                LILOClipDistance = null;
                LILOOverlapDistance = null;
                StartLILOLength = null;
                StartLILOAngle = null;
                EndLILOLength = null;
                EndLILOAngle = null;

                LILOClipDistance = null;
                LILOOverlapDistance = null;
                StartRadius = null;
                EndRadius = null;

                // With no mode, both IsLineModeSelected and IsArcModeSelected become false.
                LILOMode = null;
                LeadInOutDirectionMode = null;
            }
        }
        #endregion



        #region GetLILOUserInputInfo
        /// <summary>
        /// Updates m_info in place and returns it. When the mode or direction is null, the info is
        /// returned unchanged.
        /// </summary>
        public LILOUserInputInfo GetLILOUserInputInfo()
        {
            if (m_info != null)
            {                               
                var mode = LILOMode;
                if (mode != null)
                {
                    var dirMode = LeadInOutDirectionMode;
                    if (dirMode != null)
                    {

                        // Value throws if the property is null, so this step relies on the values
                        // CanCommit requires being set beforehand.
                        m_info.ClipDistance = (float)LILOClipDistance.Value;
                        // The overlap distance is only written when it has a value, since
                        // CanCommit does not require it when IsPreservePoints is true.
                        if (LILOOverlapDistance.HasValue)
                            m_info.OverlapDistance = (float)LILOOverlapDistance.Value;
                        // The preserve-points flag is written even if the overlap distance was
                        // left empty.
                        m_info.PreservePoints = IsPreservePoints;                        
                        
                        // The direction was checked just above, so reading its Value here cannot
                        // fail.
                        m_info.LeadInOutDirectionMode = dirMode.Value;                        

                        var mod = LILOMode;
                        if (mod == LILOType.Line)
                        {
                            LILOLineInfo info = new LILOLineInfo();
                            // A fresh line record replaces whatever shape data m_info held before,
                            // including an earlier arc record.
                            m_info.LeadInOutData= info;

                            info.StartLILOLength = (float)StartLILOLength.Value;
                            // Degrees are converted back to radians, for example 90 becomes about
                            // 1.5708.
                            var angle = (double)StartLILOAngle * (2 * Math.PI) / (360.0);
                            info.StartPointAngle = (float)(angle);

                            info.EndLILOLength = (float)EndLILOLength.Value;
                            angle = (double)EndLILOAngle * (2 * Math.PI) / (360.0);
                            info.EndPointAngle = (float)(angle);
                        }
                        else if (mod == LILOType.Arc)
                        {
                            LILOArcInfo info = new LILOArcInfo();
                            // A fresh arc record replaces the earlier shape data, and no angles
                            // are written because arcs do not use them.
                            m_info.LeadInOutData = info;

                            info.StartLILOLength = (float)StartLILOLength.Value;
                            info.EndLILOLength = (float)EndLILOLength.Value;
                            // Both radii must be set here, which CanCommit requires in arc mode.
                            info.StartArcRadius = (float)StartRadius.Value;
                            info.EndArcRadius = (float)EndRadius.Value;
                        }
                    }
                }
            }
            return m_info;
        }





        /// <summary>
        /// Tells the canvas that this dialog is the LILO property editor.
        /// </summary>
        public CanvasDialogType DialogType => CanvasDialogType.LILOPropertyEditor;

        #endregion
    }
}
