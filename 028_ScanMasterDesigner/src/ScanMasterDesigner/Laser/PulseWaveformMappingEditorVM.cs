/*
 * Edits a table that maps each pulse waveform index to a modulation frequency and shows it as a
 * list of contiguous ranges. A null slot means the index is unmapped. The flat map in
 * _waveformToFrequencyMap is the source of truth. The add, edit and delete commands rewrite slices
 * of it, then RebuildWaveformMappingVMList regenerates WaveformMappingVMList from scratch and
 * SelectMapping_Command reselects a row. The range items are never edited in place, so any change
 * has to go through the map and be followed by a rebuild.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace ScanMasterDesigner.Laser
{
    [DataTemplateView(typeof (PulseWaveformMappingView))]
    public class PulseWaveformMappingEditorVM : PropertyStoreViewModelBase
    {
		#region Fields

	/// <summary>
	/// One slot per waveform index, holding its frequency or null; after construction it has at
	/// least 4096 slots.
	/// </summary>
	private	List<float?> _waveformToFrequencyMap;
		private string _mappingFileName;
		private ObservableCollection<PulseWaveformMappingVM> _waveformMappingVMList;
		private PulseWaveformMappingVM _selectedMappingVM;
		private bool _isDirty;

		#endregion //Fields

		#region Constructor

		public PulseWaveformMappingEditorVM(IList<float?> waveformToFrequencyMap)
		{
			// Copies the caller's list, so in-place edits to the map do not change the list that
			// was passed in.
			this._waveformToFrequencyMap = new List<float?>();

			foreach (var item in waveformToFrequencyMap)
			{
				this._waveformToFrequencyMap.Add(item);
			}

			// A shorter input is padded with nulls up to 4096 (10 entries gain 4086 nulls); a
			// longer input keeps all its entries.
			for (int i = this._waveformToFrequencyMap.Count; i < 4096; i++)
			{
				this._waveformToFrequencyMap.Add(null);
			}

			this.WaveformMappingVMList = new ObservableCollection<PulseWaveformMappingVM>();
			this.RebuildWaveformMappingVMList();
			// Selects the first range, or leaves the selection null when no index has a frequency.
			this.SelectMapping_Command(0);
		}

		#endregion //Constructor

		#region Public Properties

		public string MappingFileName
		{
			get
			{
				return this._mappingFileName;
			}
			set
			{
				this._mappingFileName = value;
			}
		}

		public ObservableCollection<PulseWaveformMappingVM> WaveformMappingVMList
		{
			get
			{
				return this._waveformMappingVMList;
			}
			set
			{
				this._waveformMappingVMList = value;
			}
		}

		public PulseWaveformMappingVM SelectedMappingVM
		{
			get
			{
				return this._selectedMappingVM;
			}
			set
			{
				this._selectedMappingVM = value;
			}
		}

		public DelegateCommand AddMappingCommand
		{
			get
			{
				return new DelegateCommand(this.AddMappingCommand_Execute);
			}
		}

		public DelegateCommand DeleteMappingCommand
		{
			get
			{
				return new DelegateCommand(this.DeleteMappingCommand_Execute, this.DeleteMappingCommand_CanExecute);
			}
		}

		public DelegateCommand EditMappingCommand
		{
			get
			{
				return new DelegateCommand(this.EditMappingCommand_Execute, this.EditMappingCommand_CanExecute);
			}
		}

		/// <summary>
		/// Set by add, edit and delete; nothing in this class clears it.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return this._isDirty;
			}
			set
			{
				this._isDirty = value;
			}
		}

		/// <summary>
		/// Returns the live list rather than a copy, so a held reference sees later edits, which
		/// clear and refill it in place.
		/// </summary>
		public IList<float?> WaveformToFrequencyMapList
		{
			get
			{
				return this._waveformToFrequencyMap;
			}
		}

		public DelegateCommand KeyUpEventCommand
		{
			get
			{
				return new DelegateCommand(this.KeyUpEvent);
			}
		}

		#endregion Public Properties

		#region Functions
		
		private void AddMappingCommand_Execute()
		{
			// The dialog's starting index: the first unmapped slot if there is one, otherwise an
			// index taken from the selection, otherwise 0.
			int suggestedPulseWaveform = -1;
			var creationMap = new List<float?>();

			if (this._waveformToFrequencyMap.Count > 0)
			{
				//find gap
				for (int i = 0; i < this._waveformToFrequencyMap.Count; i++)
				{
					if (!this._waveformToFrequencyMap[i].HasValue)
					{
						suggestedPulseWaveform = i;
						break;
					}
				}
			}

			// Only reached when every slot has a frequency; it then suggests the selected range's
			// last index (its start if it is a single index), provided that lies inside the map.
			if (suggestedPulseWaveform < 0)
			{
				if (null != this.SelectedMappingVM)
				{
					var selectedIndex = this.SelectedMappingVM.PulseWaveFormFromValue;

					int? waveformTo = this.SelectedMappingVM.PulseWaveFormToValue;

					if (waveformTo.HasValue)
					{
						selectedIndex = this.SelectedMappingVM.PulseWaveFormToValue.Value;
					}

					if (selectedIndex < this._waveformToFrequencyMap.Count)
					{
						suggestedPulseWaveform = selectedIndex;
					}
				}

				if (suggestedPulseWaveform < 0)
				{
					suggestedPulseWaveform = 0;
				}
			}
			var pulseWaveFormCreationVM = new PulseWaveformMappingCreationVM(creationMap, this);
			pulseWaveFormCreationVM.SetSuggestedPulseWaveform(suggestedPulseWaveform);
			// Only an explicit true result applies the new range; a cancelled or closed dialog
			// leaves the map untouched.
			bool? dialogResult = WindowHelper.ShowDialog(new PulseWaveformMapCreationView(pulseWaveFormCreationVM));

			if (dialogResult == true)
			{
				this.IsDirty = true;
				this.AddMappingVMAndUpdateWaveformToFrequencyMapList(pulseWaveFormCreationVM.PulseWaveformFromValue, pulseWaveFormCreationVM.PulseWaveformToValue, pulseWaveFormCreationVM.ModulationFrequency);

				this.RebuildWaveformMappingVMList();

				// Stays 0 if no rebuilt range starts at the entered index, for example when the
				// new range has the same frequency as the range just before it and merges into
				// that range's earlier start.
				int selectedMappingIndex = 0;

				for (int i = 0; i < this._waveformMappingVMList.Count; i++)
				{
					if (this._waveformMappingVMList[i].PulseWaveFormFromValue == pulseWaveFormCreationVM.PulseWaveformFromValue)
					{
						selectedMappingIndex = i;
						break;
					}
				}

				this.SelectMapping_Command(selectedMappingIndex);
			}
		}

		private void DeleteMappingCommand_Execute()
		{
			this.DeleteMapping_Command();	
		}

		private bool DeleteMappingCommand_CanExecute()
		{
			return (null != this.SelectedMappingVM);
		}

		private void EditMappingCommand_Execute()
		{
			this.EditMapping_Command();
		}

		private bool EditMappingCommand_CanExecute()
		{
			return (null != this.SelectedMappingVM);
		}

		private void DeleteMapping_Command()
		{
			if (null != this.SelectedMappingVM)
			{
				int selectedIndex = this.WaveformMappingVMList.IndexOf(this.SelectedMappingVM);

				if (selectedIndex >= 0)
				{
					this.IsDirty = true;
					// Deleting means writing nulls over the selected range, using the two-argument
					// overload.
					this.AddMappingVMAndUpdateWaveformToFrequencyMapList(this.SelectedMappingVM.PulseWaveFormFromValue, this.SelectedMappingVM.PulseWaveFormToValue);
					this.RebuildWaveformMappingVMList();
					// Reusing the old position selects the range that followed the deleted one, or
					// the last range when the deleted one was last.
					this.SelectMapping_Command(selectedIndex);
				}
			}
		}

		private void EditMapping_Command()
		{
			if (null != this.SelectedMappingVM)
			{
				var previousIndex = this.WaveformMappingVMList.IndexOf(this.SelectedMappingVM);

				if (previousIndex >= 0)
				{
					var pulseWaveFormCreationVM = new PulseWaveformMappingCreationVM(new List<float?>(), this);
					pulseWaveFormCreationVM.SetEditingMappingDetails(this.SelectedMappingVM.PulseWaveFormFromValue, this.SelectedMappingVM.PulseWaveFormToValue, this.SelectedMappingVM.ModulationFrequency);

					bool? dialogResult = WindowHelper.ShowDialog(new PulseWaveformMapCreationView(pulseWaveFormCreationVM));

					if (dialogResult == true)
					{
						this.IsDirty = true;
						// The old range is cleared before the new one is written. In the other
						// order, editing 10–20 to 15–25 would null out 15–20 of the new range.
						this.AddMappingVMAndUpdateWaveformToFrequencyMapList(this.SelectedMappingVM.PulseWaveFormFromValue, this.SelectedMappingVM.PulseWaveFormToValue);
						this.AddMappingVMAndUpdateWaveformToFrequencyMapList(pulseWaveFormCreationVM.PulseWaveformFromValue, pulseWaveFormCreationVM.PulseWaveformToValue, pulseWaveFormCreationVM.ModulationFrequency);

						this.RebuildWaveformMappingVMList();
						this.SelectMapping_Command(previousIndex);
					}
				}
			}
		}

		private void SelectMapping_Command(int index)
		{
			// An out-of-range index falls back to the last row, so a stale position after a delete
			// still selects something.
			if (index >= 0 && index < this.WaveformMappingVMList.Count)
			{
				this.SelectedMappingVM = this.WaveformMappingVMList[index];
			}
			else if (this.WaveformMappingVMList.Count > 0)
			{
				this.SelectedMappingVM = this.WaveformMappingVMList[this.WaveformMappingVMList.Count - 1];
			}
			// Raised here because the SelectedMappingVM setter does not notify.
			this.RaisePropertyChanged(() => this.SelectedMappingVM);
		}
		
		/// <summary>
		/// Treats the key-up binding as another way to start adding a mapping.
		/// </summary>
		private void KeyUpEvent()
		{
			this.AddMappingCommand_Execute();
		}

		private void RebuildWaveformMappingVMList()
		{
			this.WaveformMappingVMList.Clear();

			int mapStarIndex = 0;
			int mapEndIndex = 0;

			float? currentFrequency = null;
			var resetIndexes = false;

			if (this._waveformToFrequencyMap.Count > 0)
			{
				mapStarIndex = 0;
				mapEndIndex = 0;
				currentFrequency = this._waveformToFrequencyMap[0];
				resetIndexes = false;

				// Run-length grouping of equal neighbours, with null runs included. For example,
				// [5,5,null,7] emits (0,1,5) at i=2 and (2,2,null) at i=3, and the trailing
				// (3,3,7) is emitted after the loop.
				for (int i = 0; i < this._waveformToFrequencyMap.Count; i++)
				{
					resetIndexes = false;

					float? freq = this._waveformToFrequencyMap[i];

					if (currentFrequency.HasValue)
					{
						if (freq.HasValue)
						{
							// Frequencies are compared exactly, so two values that differ only
							// slightly split into separate ranges.
							if ((float)freq.Value == (float)currentFrequency.Value)
							{
								mapEndIndex = i;
							}
							else
							{
								resetIndexes = true;
							}
						}
						else
						{
							resetIndexes = true;
						}	
					}
					else
					{
						if (!freq.HasValue)
						{
							mapEndIndex = i;
						}
						else
						{
							resetIndexes = true;
						}	
					}

					if (resetIndexes)
					{
						this.AddPulseWaveformMappingVM(mapStarIndex, mapEndIndex, currentFrequency);
						mapStarIndex = i;
						mapEndIndex = i;
						currentFrequency = freq;
					}
				}

				// Emits the final run, which the loop itself never closes: either a single entry
				// that just started it, or a run longer than one entry.
				if (resetIndexes || (mapStarIndex < mapEndIndex))
				{
					this.AddPulseWaveformMappingVM(mapStarIndex, mapEndIndex, currentFrequency);
				}
			}
		}

		private void AddPulseWaveformMappingVM(int startIndex, int endIndex, float? frequency)
		{
			// Null runs are unmapped gaps and produce no row.
			if (frequency.HasValue)
			{
				var vm = new PulseWaveformMappingVM(startIndex, endIndex, frequency, this);

				if (null != vm)
				{
					this.WaveformMappingVMList.Add(vm);
				}
			}
		}

		/// <summary>
		/// Writes frequency into slots index..endIndex (endIndex is index when toIndex is null) and
		/// keeps the rest. The length is unchanged while endIndex &lt; Count; an endIndex past the
		/// end grows the map to endIndex + 1 slots.
		/// </summary>
		private void AddMappingVMAndUpdateWaveformToFrequencyMapList(int index, int? toIndex, float? frequency)
		{
			int endIndex = index;

			if (toIndex.HasValue)
			{
				endIndex = toIndex.Value;
			}

			var tempList = new List<float?>();
			tempList.AddRange(this._waveformToFrequencyMap);
			this._waveformToFrequencyMap.Clear();

			// An index greater than the current Count makes tempList[i] throw
			// ArgumentOutOfRangeException.
			for (int i = 0; i < index; i++)
			{
				this._waveformToFrequencyMap.Add(tempList[i]);
			}

			for (int i = index; i <= endIndex; i++)
			{
				this._waveformToFrequencyMap.Add(frequency);
			}

			for (int i = endIndex + 1; i < tempList.Count; i++)
			{
				this._waveformToFrequencyMap.Add(tempList[i]);
			}
		}

		/// <summary>
		/// Same splice as the three-argument overload, but it writes null, which unmaps the range.
		/// </summary>
		private void AddMappingVMAndUpdateWaveformToFrequencyMapList(int index, int? toIndex)
		{
			int endIndex = index;

			if (toIndex.HasValue)
			{
				endIndex = toIndex.Value;
			}

			var tempList = new List<float?>();
			tempList.AddRange(this._waveformToFrequencyMap);
			this._waveformToFrequencyMap.Clear();

			for (int i = 0; i < index; i++)
			{
				this._waveformToFrequencyMap.Add(tempList[i]);
			}

			for (int i = index; i <= endIndex; i++)
			{	
				this._waveformToFrequencyMap.Add(null);
			}
			for (int i = endIndex + 1; i < tempList.Count; i++)
			{
				this._waveformToFrequencyMap.Add(tempList[i]);
			}
		}

	#endregion //Functions
    }
}
