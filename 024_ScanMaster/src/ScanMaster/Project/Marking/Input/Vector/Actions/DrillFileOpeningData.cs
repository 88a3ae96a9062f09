using System;
using System.Windows.Forms;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;

namespace ScanMaster.Project.Marking.Input.Vector.Actions
{
	/// <summary>
	/// The open dialog of the drill shape insert: the file the user picks and how its data is
	/// taken in. The file's coordinates are millimetres, converted to the document's unit; the
	/// digits of the coordinates are the reader's default format, and each layer of the file
	/// becomes its own drill shape when the application's preference says so.
	/// </summary>
	internal class DrillFileOpeningData : IDisposable
	{
		public DrillFileOpeningData(MyFileOpenType openType, Unit documentUnit)
		{
			this.mFileOpenType = openType;
			this.mDocumentUnit = documentUnit;
			this.mFileDialog = new OpenFileDialog();
			this.mDrillFileDataFormat = new DrillFileDataFormatInfo();
			this.mMappingFileName = string.Empty;
		}

		public string Title
		{
			get { return this.mFileDialog.Title; }
			set { this.mFileDialog.Title = value; }
		}

		public string Filter
		{
			get { return this.mFileDialog.Filter; }
			set { this.mFileDialog.Filter = value; }
		}

		public int FilterIndex
		{
			get { return this.mFileDialog.FilterIndex; }
			set { this.mFileDialog.FilterIndex = value; }
		}

		public string FileName
		{
			get { return this.mFileDialog.FileName; }
		}

		/// <summary>
		/// True when the shapes are inserted at the file's own coordinates instead of into a box
		/// the user drags.
		/// </summary>
		public bool CanChangeLocation
		{
			get { return this.mCanChangeLocation; }
			set { this.mCanChangeLocation = value; }
		}

		public DrillFileDataFormatInfo DrillFileDataFormat
		{
			get { return this.mDrillFileDataFormat; }
			set { this.mDrillFileDataFormat = value; }
		}

		public bool AddPrefixOfLayerNameToShape
		{
			get { return this.mAddPrefixOfLayerNameToShape; }
			set { this.mAddPrefixOfLayerNameToShape = value; }
		}

		public bool EnableShapeNameMapping
		{
			get { return this.mEnableShapeNameMapping; }
			set { this.mEnableShapeNameMapping = value; }
		}

		/// <summary>
		/// The name of the drill mapping file, without its extension.
		/// </summary>
		public string MappingFileName
		{
			get { return this.mMappingFileName; }
			set { this.mMappingFileName = value; }
		}

		/// <summary>
		/// True when the whole drawing is moved so that the shapes' reference point lies on the
		/// origin.
		/// </summary>
		public bool AlignToReferencePosition
		{
			get { return this.mAlignToReferencePosition; }
			set { this.mAlignToReferencePosition = value; }
		}

		/// <summary>
		/// Document units per millimetre of the file, e.g. 1 for a millimetre document and
		/// 1/25.4 for an inch one.
		/// </summary>
		public float PixelsPerMilimeter
		{
			get { return Unit.ConvertToUnits(Unit.Millimeters, this.mDocumentUnit, 1f); }
		}

		/// <summary>
		/// Asks for the file; a drill file is split by layer as the application's preference
		/// says.
		/// </summary>
		public DialogResult ShowDialog()
		{
			if (this.mFileOpenType == MyFileOpenType.Drill)
			{
				this.mAddPrefixOfLayerNameToShape = ApplicationPreference.Instance.ImportIntoMultipleDrillShapes;
			}
			return this.mFileDialog.ShowDialog();
		}

		public void Dispose()
		{
			this.mFileDialog.Dispose();
		}

		private MyFileOpenType mFileOpenType;

		private Unit mDocumentUnit;

		private OpenFileDialog mFileDialog;

		private bool mCanChangeLocation;

		private DrillFileDataFormatInfo mDrillFileDataFormat;

		private bool mAddPrefixOfLayerNameToShape;

		private bool mEnableShapeNameMapping;

		private string mMappingFileName;

		private bool mAlignToReferencePosition;
	}
}
