/*
 * Binds the SMC control-configuration page to its ControlConfigurationVM and manages the grid of
 * external pause pins. Each text box gets a UiControlPropertyManipulator registered in
 * controlManipulatorMapper, whose getter reads the view model, whose setter parses the text with
 * the current culture and whose validator checks the input; ValidateAndShowErrorsOfPage later
 * scans those same entries for error messages. The pin buttons and the grid's combo box edit the
 * view model's ExternalPauseControlledPins list, then PopulateExternalPausePins rebuilds the grid
 * from that list and refreshes the button states. Changes mark the configuration dirty only while
 * suspendUiEvents is false, and the galvo axis checkboxes are folded into a single bit mask.
 */
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LocalizingResources = A.LocalizingResources;

namespace WelveVex.ScanDevice.EC1000
{
	/// <summary>
	///   Control configuration property pages
	/// </summary>
	partial class ControlConfigurationPropertyPagesSMC : DeviceConfigurationPageBase
	{

		#region Private methods

		/// <summary>
		/// Registers one manipulator per text box, capturing the view model in the getter and
		/// setter lambdas so later reads and writes go straight to its properties.
		/// </summary>
		private void CreateTextBoxManipulators(ControlConfigurationVM controlConfigurationVM)
		{
			#region txtStartupJob
			// The validator accepts only file names ending in one of the three listed extensions.
			UiControlPropertyManipulator txtStartupJobManipulator = new UiControlPropertyManipulator
			{
				Control = txtStartupJob,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.StartUpJob,
				Setter = t => { controlConfigurationVM.StartUpJob = t.ToString(); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateFileNameTextBox(v, txtStartupJob, new string[] { ".wlb", ".job", ".lsj" })
			};
			// The text box itself is the key, so ValidateAndShowErrorsOfPage can return it and
			// navigate to the tab that holds it.
			controlManipulatorMapper.Add(txtStartupJob, txtStartupJobManipulator);
			#endregion



			#region txtLaserPipelineDelay
			// The unsigned 16-bit validator checks the range, while the setter stores the value as
			// an int parsed with the same current culture.
			UiControlPropertyManipulator txtLaserPipelineDelayManipulator = new UiControlPropertyManipulator
			{
				Control = txtLaserPipelineDelay,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.LaserPipelineDelay,
				Setter = t => { controlConfigurationVM.LaserPipelineDelay = int.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateUInt16TextBox(v, txtLaserPipelineDelay, true, true)
			};
			controlManipulatorMapper.Add(txtLaserPipelineDelay, txtLaserPipelineDelayManipulator);
			#endregion

			#region txtMotfGainFactor
			// The float fields are parsed with CurrentCulture, so "1,5" is read as one and a half
			// under a culture that uses a comma as its decimal separator.
			UiControlPropertyManipulator txtMotfGainFactorManipulator = new UiControlPropertyManipulator
			{
				Control = txtMotfGainFactor,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.MotfCalibrationGain,
				Setter = t => { controlConfigurationVM.MotfCalibrationGain = float.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateFloatTextBox(v, txtMotfGainFactor, true, true)
			};
			controlManipulatorMapper.Add(txtMotfGainFactor, txtMotfGainFactorManipulator);

			#endregion

			#region txtMotfCalibrationFactor
			UiControlPropertyManipulator txtMotfCalibrationFactorManipulator = new UiControlPropertyManipulator
			{
				Control = txtMotfCalibrationFactor,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.MotfEncoderCalibration,
				Setter = t => { controlConfigurationVM.MotfEncoderCalibration = float.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateFloatTextBox(v, txtMotfCalibrationFactor, true, true)
			};
			controlManipulatorMapper.Add(txtMotfCalibrationFactor, txtMotfCalibrationFactorManipulator);
			#endregion

			#region txtRangeCheckModeValue
			// This is the only field here checked with the signed 16-bit validator instead of the
			// unsigned one used for the delays and initial positions.
			UiControlPropertyManipulator txtRangeCheckModeValueManipulator = new UiControlPropertyManipulator
			{
				Control = txtRangeCheckModeValue,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.RangeCheckModeValue,
				Setter = t => { controlConfigurationVM.RangeCheckModeValue = int.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateInt16TextBox(v, txtRangeCheckModeValue, true, true)
			};
			controlManipulatorMapper.Add(txtRangeCheckModeValue, txtRangeCheckModeValueManipulator);
			#endregion

			#region Control Configuration of the initial laser position: [txtInitialX],[txtInitialY],[txtInitialZ]
			// The three initial-position fields share the same pattern: int storage with unsigned
			// 16-bit validation.
			UiControlPropertyManipulator txtInitialXManipulator = new UiControlPropertyManipulator
			{
				Control = txtInitialX,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.InitPositionX,
				Setter = t => { controlConfigurationVM.InitPositionX = int.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateUInt16TextBox(v, txtInitialX, true, true)
			};
			controlManipulatorMapper.Add(txtInitialX, txtInitialXManipulator);

			UiControlPropertyManipulator txtInitialYManipulator = new UiControlPropertyManipulator
			{
				Control = txtInitialY,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.InitPositionY,
				Setter = t => { controlConfigurationVM.InitPositionY = int.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateUInt16TextBox(v, txtInitialY, true, true)
			};
			controlManipulatorMapper.Add(txtInitialY, txtInitialYManipulator);

			UiControlPropertyManipulator txtInitialZManipulator = new UiControlPropertyManipulator
			{
				Control = txtInitialZ,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.InitPositionZ,
				Setter = t => { controlConfigurationVM.InitPositionZ = int.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateUInt16TextBox(v, txtInitialZ, true, true)
			};
			controlManipulatorMapper.Add(txtInitialZ, txtInitialZManipulator);
			#endregion

			#region Control Configuration of the camera offset: [txtCameraXOffset],[txtCameraYOffset]
			// The camera offsets are floats, so they use the float validator and float.Parse.
			UiControlPropertyManipulator txtCameraXOffsetManipulator = new UiControlPropertyManipulator
			{
				Control = txtCameraXOffset,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.CameraXOffset,
				Setter = t => { controlConfigurationVM.CameraXOffset = float.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateFloatTextBox(v, txtCameraXOffset, true, true)
			};
			controlManipulatorMapper.Add(txtCameraXOffset, txtCameraXOffsetManipulator);

			UiControlPropertyManipulator txtCameraYOffsetManipulator = new UiControlPropertyManipulator
			{
				Control = txtCameraYOffset,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.CameraYOffset,
				Setter = t => { controlConfigurationVM.CameraYOffset = float.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateFloatTextBox(v, txtCameraYOffset, true, true)
			};
			controlManipulatorMapper.Add(txtCameraYOffset, txtCameraYOffsetManipulator);
			#endregion

			#region Control Configuration of the galvo tracking delay: [txtGalvoTrackingDelayX],[txtGalvoTrackingDelayY]
			// The X and Y galvo tracking delays are set up the same way as the laser pipeline
			// delay.
			UiControlPropertyManipulator txtGalvoTrackingDelayXManipulator = new UiControlPropertyManipulator
			{
				Control = txtGalvoTrackingDelayX,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.GalvoTrackingDelayX,
				Setter = t => { controlConfigurationVM.GalvoTrackingDelayX = int.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateUInt16TextBox(v, txtGalvoTrackingDelayX, true, true)
			};
			controlManipulatorMapper.Add(txtGalvoTrackingDelayX, txtGalvoTrackingDelayXManipulator);


			UiControlPropertyManipulator txtGalvoTrackingDelayYManipulator = new UiControlPropertyManipulator
			{
				Control = txtGalvoTrackingDelayY,
				ErrorProvider = textBoxErrors,
				Getter = () => controlConfigurationVM.GalvoTrackingDelayY,
				Setter = t => { controlConfigurationVM.GalvoTrackingDelayY = int.Parse(t.ToString(), System.Globalization.CultureInfo.CurrentCulture); return true; },
				Validator = (t, v) => TextFieldValidator.ValidateUInt16TextBox(v, txtGalvoTrackingDelayY, true, true)
			};
			controlManipulatorMapper.Add(txtGalvoTrackingDelayY, txtGalvoTrackingDelayYManipulator);
			#endregion
		}



		/// <summary>
		/// Configures the pause-pin grid in a fixed order: columns first, then events, then the
		/// initial fill.
		/// </summary>
		private void CreateDataGridManipulators()
		{
			#region dgvExternalPauseControlledPin
			// This manipulator has only its Control set, with no getter, setter or validator; the
			// grid's data is handled by the handlers below.
			UiControlPropertyManipulator dgExternalPauseControlledPinManipulator = new UiControlPropertyManipulator
			{
				Control = dgExternalPauseControlledPin
			};

			controlManipulatorMapper.Add(dgExternalPauseControlledPin, dgExternalPauseControlledPinManipulator);

			dgExternalPauseControlledPin.MultiSelect = false;
			// Full-row, single selection lets the button handlers treat SelectedRows[0] as the one
			// pin being acted on.
			dgExternalPauseControlledPin.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dgExternalPauseControlledPin.Width = 488;

			// The name column fills the leftover width; 330 plus 115 pixels for the two columns
			// fits inside the 488-pixel grid with room left for the row header.
			DataGridViewTextBoxColumn txtColumnPinName = new DataGridViewTextBoxColumn();
			txtColumnPinName.HeaderText = "Control Pin";
			txtColumnPinName.ReadOnly = true;
			txtColumnPinName.Width = 330;
			txtColumnPinName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

			// The status column offers only "Low" and "High", which PopulateExternalPausePins
			// writes from PinStatus 0 and non-zero, and the combo handler maps back to 0 and 1.
			DataGridViewComboBoxColumn txtColumnPinStatus = new DataGridViewComboBoxColumn();
			txtColumnPinStatus.HeaderText = "Status";
			txtColumnPinStatus.Items.Add("Low");
			txtColumnPinStatus.Items.Add("High");
			txtColumnPinStatus.ReadOnly = false;
			txtColumnPinStatus.Width = 115;

			// The columns must exist before PopulateExternalPausePins runs, because
			// row.CreateCells builds each row's cells from the grid's current columns.
			dgExternalPauseControlledPin.Columns.Add(txtColumnPinName);
			dgExternalPauseControlledPin.Columns.Add(txtColumnPinStatus);
			dgExternalPauseControlledPin.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dgExternalPauseControlledPin.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dgExternalPauseControlledPin.AllowUserToResizeRows = false;
			dgExternalPauseControlledPin.AllowUserToResizeColumns = false;
			// Hooks the editing control so the status combo's selection reaches the pin data as
			// soon as it changes, not only when the cell edit ends.
			dgExternalPauseControlledPin.EditingControlShowing += dgExternalPauseControlledPin_EditingControlShowing;
			dgExternalPauseControlledPin.SelectionChanged += dgExternalPauseControlledPin_SelectionChanged;
			// The initial fill asks for row 0 to be selected and sets the height and button
			// states.
			PopulateExternalPausePins(0);
			#endregion
		}


		/// <summary>
		///   Retrieves the combo select from the combo box's item. Combo box is needed by DevComponents.DotNetBar
		///   controls because we can't just assign a string/object to the 'Text' property
		/// </summary>
		/// <param name="combo"> </param>
		/// <param name="item"> </param>
		/// <returns> </returns>
		private static object GetSelectedItem(ComboBox combo, object item)
		{
			// Returns the instance held in the combo's Items that equals the given item, using
			// item's Equals override, so the caller assigns the combo's own object.
			foreach (var itm in combo.Items)
			{
				if (item.Equals(itm))
				{
					return itm;
				}
			}
			// No match gives null.
			return null;
		}



		/// <summary>
		///   Goes through all the validation mappings to see if there are errors, if so a navigation to the error page
		///   is performed.
		/// </summary>
		/// <returns> <c>true</c> if we need to navigate away from the page because of errors; otherwise, <c>false</c>. </returns>
		private bool ValidateAndShowErrorsOfPage()
		{
			var result = false;

			// Takes the first manipulator with a non-empty ErrorMessage, in the mapper's
			// enumeration order, and yields its control, or null when no field has an error.
			var teldeno = controlManipulatorMapper.Where(e => !string.IsNullOrEmpty(e.Value.ErrorMessage)).Select(e => e.Key).FirstOrDefault();
			if (teldeno != null)
			{
				// Switches tabControlControlConfig to the tab that contains the failing control,
				// so the caller can stay on this page.
				TextFieldValidator.NavigateToTab(tabControlControlConfig, teldeno);
				result = true;
			}

			return result;
		}

		private void UpdateRangeCheckModeUI()
		{
			// The range-check settings panel is usable only while its checkbox is ticked.
			pnlRangeCheckMode.Enabled = chkRangeCheckMode.Checked;
		}

		private static void SelectNewActiveFile(string fileName, ComboBox comboBox, IEnumerable<string> fileList)
		{
			// An empty or null name returns early and leaves the combo's items and selection
			// unchanged.
			if (string.IsNullOrEmpty(fileName)) { return; }

			// The combo is refilled from fileList before the new name is selected, so a newly
			// created file is already among the items.
			FillFileSelectorComboBox(comboBox, fileList);
			//Select new file
			comboBox.SelectedItem = fileName;
		}
		#endregion

		private void btnAddExternalPausePin_Click(object sender, EventArgs e)
		{
			var controlConfigurationVM = DeviceConfigurationVM as ControlConfigurationVM;
			// Adding is blocked once the list holds exactly as many pins as the SMC specification
			// allows.
			int numberOfExternalPinsHaveInSpec = ExternalPauseControlPinTypeData.FindNumberOfExternalPauseControlPinsForSMC();
			if (controlConfigurationVM.ExternalPauseControlledPins.Count != numberOfExternalPinsHaveInSpec)
			{
				// The dialog receives the current pin list so it can work out which pins are
				// already present.
				var externalPauseControlPinAddingForm = new ExternalPauseControlPinAddingForm(controlConfigurationVM.ExternalPauseControlledPins, true);
				if (externalPauseControlPinAddingForm.ShowDialog() == DialogResult.OK)
				{
					var pinData = new ExternalPauseControlPinData(externalPauseControlPinAddingForm.PinType, externalPauseControlPinAddingForm.PinStatus);
					controlConfigurationVM.ExternalPauseControlledPins.Add(pinData);
					// Before the rebuild the grid's row count equals the old pin count, which is
					// the index of the pin just appended; with two pins, index 2 is selected.
					PopulateExternalPausePins(dgExternalPauseControlledPin.Rows.Count);
					// Dirty marking is skipped while suspendUiEvents is set, so edits made during
					// programmatic filling don't flag the configuration as modified.
					if (!suspendUiEvents)
					{
						DeviceConfigurationVM.IsDirty = true;
					}
				}
			}
			else
			{
				// Right-to-left UI cultures get RTL reading and right alignment; all other
				// cultures get no extra options.
				var options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
				MessageBox.Show(LocalizingResources.ExternalPauseControlPin_Error,
						LocalizingResources.MsgBoxTitle_ExtPauseCntrlPinAdd, MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button2, options);
			}
		}

		private void btnDeleteExternalPausePin_Click(object sender, EventArgs e)
		{
			var controlConfigurationVM = DeviceConfigurationVM as ControlConfigurationVM;
			if (dgExternalPauseControlledPin.SelectedRows.Count > 0)
			{
				// Each row's Tag holds the very pin object from the view model list, so Remove
				// finds it by reference.
				var pinDataDeleted = dgExternalPauseControlledPin.SelectedRows[0].Tag as ExternalPauseControlPinData;
				if (pinDataDeleted != null)
				{
					controlConfigurationVM.ExternalPauseControlledPins.Remove(pinDataDeleted);
					// Row count is read before the rebuild, so any previously filled grid leads to
					// selecting the first row afterwards.
					int selectRowIndex = dgExternalPauseControlledPin.Rows.Count > 0 ? 0 : -1;
					PopulateExternalPausePins(selectRowIndex);
					if (!suspendUiEvents)
					{
						DeviceConfigurationVM.IsDirty = true;
					}
				}
			}
		}

		private void btnMoveUpExternalPausePin_Click(object sender, EventArgs e)
		{
			var controlConfigurationVM = DeviceConfigurationVM as ControlConfigurationVM;
			if (dgExternalPauseControlledPin.SelectedRows.Count > 0)
			{
				var movedPinData = dgExternalPauseControlledPin.SelectedRows[0].Tag as ExternalPauseControlPinData;
				int rowIndex = 0;
				// Walks the rows to find the selected pin's index by comparing Tag references.
				foreach (var row in dgExternalPauseControlledPin.Rows)
				{
					if ((row as DataGridViewRow).Tag == movedPinData)
					{
						// The top row cannot move up, so the loop ends without touching the list.
						if (rowIndex == 0)
						{
							break;
						}
						// Remove followed by Insert at rowIndex - 1 swaps the pin with its
						// predecessor; a pin at index 2 ends at 1, and that row is selected after
						// the rebuild.
						controlConfigurationVM.ExternalPauseControlledPins.Remove(movedPinData);
						controlConfigurationVM.ExternalPauseControlledPins.Insert(rowIndex - 1, movedPinData);
						PopulateExternalPausePins(rowIndex - 1);
						if (!suspendUiEvents)
						{
							DeviceConfigurationVM.IsDirty = true;
						}
						break;
					}
					rowIndex++;
				}
			}
		}

		private void btnMoveDownExternalPausePin_Click(object sender, EventArgs e)
		{
			var controlConfigurationVM = DeviceConfigurationVM as ControlConfigurationVM;
			if (dgExternalPauseControlledPin.SelectedRows.Count > 0)
			{
				var movedPinData = dgExternalPauseControlledPin.SelectedRows[0].Tag as ExternalPauseControlPinData;
				int rowIndex = 0;
				foreach (var row in dgExternalPauseControlledPin.Rows)
				{
					if ((row as DataGridViewRow).Tag == movedPinData)
					{
						// The grid has no placeholder row at this point, so Rows.Count - 1 is the
						// last pin, which cannot move further down.
						if (rowIndex == dgExternalPauseControlledPin.Rows.Count - 1)
						{
							break;
						}
						// Remove then Insert at rowIndex + 1 moves the pin past its successor; a
						// pin at index 0 of three ends at index 1.
						controlConfigurationVM.ExternalPauseControlledPins.Remove(movedPinData);
						controlConfigurationVM.ExternalPauseControlledPins.Insert(rowIndex + 1, movedPinData);
						PopulateExternalPausePins(rowIndex + 1);
						if (!suspendUiEvents)
						{
							DeviceConfigurationVM.IsDirty = true;
						}
						break;
					}
					rowIndex++;
				}
			}
		}

		void dgExternalPauseControlledPin_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// Only the status column (index 1) uses a combo box editor.
			if (dgExternalPauseControlledPin.CurrentCell.ColumnIndex == 1 && e.Control is ComboBox)
			{
				var comboBox = e.Control as ComboBox;
				// The DataGridView reuses its editing control, so unsubscribing before subscribing
				// keeps a single handler attached however often editing starts.
				comboBox.SelectedIndexChanged -= new EventHandler(dgExternalPauseControlledPinComboBox_SelectedIndexChanged);
				comboBox.SelectedIndexChanged += new EventHandler(dgExternalPauseControlledPinComboBox_SelectedIndexChanged);
			}
		}

		void dgExternalPauseControlledPinComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reads the combo's displayed text rather than a cell value, so the change applies
			// before the cell edit is committed.
			var comboBoxSelectedText = ((ComboBox)sender).Text;
			if (comboBoxSelectedText != null)
			{
				if (dgExternalPauseControlledPin.SelectedRows.Count > 0)
				{
					var changedPinData = dgExternalPauseControlledPin.SelectedRows[0].Tag as ExternalPauseControlPinData;
					if (changedPinData != null)
					{
						// The Tag is the same object held in the view model's list, so updating it
						// here updates the configuration directly; any text other than "Low"
						// becomes 1.
						changedPinData.PinStatus = comboBoxSelectedText == "Low" ? 0 : 1;
					}
					if (!suspendUiEvents)
					{
						DeviceConfigurationVM.IsDirty = true;
					}
				}
			}
		}

		void dgExternalPauseControlledPin_SelectionChanged(object sender, EventArgs e)
		{
			if (dgExternalPauseControlledPin.SelectedRows.Count > 0)
			{
				// Keeps the Move Up and Move Down buttons in step with whichever row the user
				// selects.
				int selectRowIndex = dgExternalPauseControlledPin.SelectedRows[0].Index;
				UpdateExternalPauseButtonStatus(selectRowIndex);
			}
		}

		/// <summary>
		/// Rebuilds every row from the view model list, selects rowNeedToSelect when it is a real
		/// row, sizes the grid to its content and refreshes the buttons.
		/// </summary>
		private void PopulateExternalPausePins(int rowNeedToSelect)
		{
			int gridHeight = 0;
			// While user row-adding is on, the grid keeps an extra new-row placeholder, so
			// Rows.Count - 1 below equals the number of real pins.
			dgExternalPauseControlledPin.AllowUserToAddRows = true;
			dgExternalPauseControlledPin.Rows.Clear();
			var controlConfigurationVM = DeviceConfigurationVM as ControlConfigurationVM;
			foreach (var pinData in controlConfigurationVM.ExternalPauseControlledPins)
			{
				var row = new DataGridViewRow();
				row.Tag = pinData;
				// CreateCells gives the row one cell per existing column, which is why the columns
				// must be added first.
				row.CreateCells(dgExternalPauseControlledPin);
				row.Cells[0].Value = ExternalPauseControlPinTypeData.GetExternalPauseControlPinNameForSMC(pinData.PinType);
				row.Cells[1].Value = pinData.PinStatus == 0 ? "Low" : "High";
				dgExternalPauseControlledPin.Rows.Add(row);
				gridHeight += row.Height;
			}
			// With three pins, Rows.Count is 4 here, so indexes 0 to 2 can be selected; -1 or any
			// larger index leaves the selection to the grid.
			if (rowNeedToSelect >= 0 && rowNeedToSelect < dgExternalPauseControlledPin.Rows.Count - 1)
			{
				dgExternalPauseControlledPin.Rows[rowNeedToSelect].Selected = true;
			}
			if (dgExternalPauseControlledPin.Rows.Count > 0)
			{
				// Adds the header height and the placeholder row's height, leaving one empty row's
				// space below the last pin.
				gridHeight += dgExternalPauseControlledPin.ColumnHeadersHeight + dgExternalPauseControlledPin.Rows[dgExternalPauseControlledPin.Rows.Count - 1].Height;
			}
			// The height is capped at 368 pixels; a larger total is clamped to 368.
			gridHeight = gridHeight < 368 ? gridHeight : 368;
			dgExternalPauseControlledPin.Height = gridHeight;
			// Turning user row-adding off removes the placeholder, so after this Rows.Count equals
			// the pin count.
			dgExternalPauseControlledPin.AllowUserToAddRows = false;
			// Uses the requested index, not the grid's actual selection, to set the buttons.
			UpdateExternalPauseButtonStatus(rowNeedToSelect);
		}

		private void UpdateExternalPauseButtonStatus(int selectedRow)
		{
			// For three rows, rowsCount is 2, so Move Down is enabled only for rows 0 and 1; a
			// single row keeps rowsCount at 1.
			int rowsCount = dgExternalPauseControlledPin.Rows.Count == 1 ? dgExternalPauseControlledPin.Rows.Count : dgExternalPauseControlledPin.Rows.Count - 1;
			// With no rows, Delete and both move buttons are disabled.
			bool enableButtons = dgExternalPauseControlledPin.Rows.Count > 0;
			btnDeleteExternalPausePin.Enabled = enableButtons;
			btnMoveDownExternalPausePin.Enabled = enableButtons && selectedRow < rowsCount;
			btnMoveUpExternalPausePin.Enabled = enableButtons && selectedRow > 0;
		}

		private void SetToolTipsOfControls()
		{
			toolTip.SetToolTip(btnAddExternalPausePin, "Add pin");
			toolTip.SetToolTip(btnDeleteExternalPausePin, "Delete selected pin");
			toolTip.SetToolTip(btnMoveUpExternalPausePin, "Move up");
			toolTip.SetToolTip(btnMoveDownExternalPausePin, "Move down");
		}

		private void UpdateInitialExternalPinsOfControlConfigurationVM()
		{
			var controlConfigurationVM = DeviceConfigurationVM as ControlConfigurationVM;
			var initialPins = new List<ExternalPauseControlPinData>();
			foreach (var pinData in controlConfigurationVM.ExternalPauseControlledPins)
			{
				// Keeps only pins whose type CanAddPinForSMC accepts, in their original order.
				if (ExternalPauseControlPinTypeData.CanAddPinForSMC(pinData.PinType))
				{
					initialPins.Add(pinData);
				}
			}
			// The same list instance is cleared and refilled rather than replaced, so anything
			// already holding ExternalPauseControlledPins sees the filtered contents.
			controlConfigurationVM.ExternalPauseControlledPins.Clear();
			foreach (var pinData in initialPins)
			{
				controlConfigurationVM.ExternalPauseControlledPins.Add(pinData);
			}
		}

		/// <summary>
		/// Update galvo axis configurations of RTC compatible and 4 Gavlos head checkboxes for marking operation parameters
		/// </summary>
		/// <param name="control">Checkbox of galvo axes configuration</param>
		/// <param name="controlConfigurationVM">Control configuration VM</param>
		private void UpdateGalvoAxisConfigBitMask(Control control, ControlConfigurationVM controlConfigurationVM)
		{

			// The RTC compatibility checkbox drives all flip and swap checkboxes for both heads;
			// any other checkbox updates a single bit of GalvoAxisConfig.
			if (control.Name == "chkRtcCompatibility")
			{
				bool enableRtcCompatibility = controlConfigurationVM.RtcCompatible;
				(control as CheckBox).Checked = controlConfigurationVM.RtcCompatible;
				// With RTC compatibility on, both heads get Z flipped, X and Y not flipped, and
				// X/Y swapped; with it off, X is flipped and nothing is swapped.
				if (enableRtcCompatibility)
				{
					chkFlipX_Head1.Checked = false;
					chkFlipX_Head2.Checked = false;
					chkFlipY_Head1.Checked = false;
					chkFlipY_Head2.Checked = false;
					chkFlipZ_Head1.Checked = true;
					chkFlipZ_Head2.Checked = true;
				}
				else
				{
					chkFlipX_Head1.Checked = true;
					chkFlipX_Head2.Checked = true;
					chkFlipY_Head1.Checked = false;
					chkFlipY_Head2.Checked = false;
					chkFlipZ_Head1.Checked = false;
					chkFlipZ_Head2.Checked = false;
				}
				chkSwapXandY_Head1.Checked = enableRtcCompatibility;
				chkSwapXandY_Head2.Checked = enableRtcCompatibility;
				// Disable these checkboxes for GUI control, always get the value from RTC Compatble setting
				chkFlipX_Head1.Enabled = !enableRtcCompatibility;
				chkFlipY_Head1.Enabled = !enableRtcCompatibility;
				chkFlipZ_Head1.Enabled = !enableRtcCompatibility;
				chkSwapXandY_Head1.Enabled = !enableRtcCompatibility;
				chkFlipX_Head2.Enabled = !enableRtcCompatibility;
				chkFlipY_Head2.Enabled = !enableRtcCompatibility;
				chkFlipZ_Head2.Enabled = !enableRtcCompatibility;
				chkSwapXandY_Head2.Enabled = !enableRtcCompatibility;
			}
			else
			{
				// A checkbox maps to a bit only when its Name exactly matches a GalvoAxisConfig
				// enum name; the enum value gives the bit position.
				foreach (string galvoAxisConfigName in Enum.GetNames(typeof(GalvoAxisConfig)))
				{
					if (control.Name == galvoAxisConfigName)
					{
						int oldConfig = controlConfigurationVM.GalvoAxisConfig;
						// For a bit position of 3, a ticked box gives 1 << 3 = 8 and an unticked
						// box gives 0.
						int newBitValue = (((control as CheckBox).Checked ? 1 : 0) << (int)Enum.Parse(typeof(GalvoAxisConfig), galvoAxisConfigName));
						// The mask clears only the target bit; for position 3 it is ~8, which
						// keeps every other bit.
						int clearBitSet = ~(1 << (int)Enum.Parse(typeof(GalvoAxisConfig), galvoAxisConfigName));
						// With oldConfig 15 and position 3, 15 & ~8 = 7, so a ticked box gives 7 |
						// 8 = 15 and an unticked box gives 7.
						int newConfig = ((oldConfig & clearBitSet) | newBitValue);
						controlConfigurationVM.GalvoAxisConfig = newConfig;
					}
				}
			}
		}
	}

}
