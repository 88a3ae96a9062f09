using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ixtador.Conversion.Files.EventArguments{
	#region UnsupportedShapeEventArgs

	/// <summary>
	/// Used when unsupported shapes encountered during shape conversion.
	/// </summary>
	public class UnsupportedShapeEventArgs : EventArgs{
		#region Private Attributes

		/// <summary>
		/// This stays null after the parameterless constructor until a list is set.
		/// </summary>
		private List<string> _unsupportedShapeTypes;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the UnsupportedShapeEventArgs class.
		/// </summary>
		public UnsupportedShapeEventArgs(){
		}

		/// <summary>
		/// Initializes a new instance of the UnsupportedShapeEventArgs class.
		/// </summary>
		/// <param name="unsupportedShapeTypes">Types of the unsupported shapes.</param>
		public UnsupportedShapeEventArgs(ReadOnlyCollection<string> unsupportedShapeTypes){
			// A copy, so later changes to the caller's collection are not seen. A null argument
			// throws.
			_unsupportedShapeTypes = new List<string>();
			foreach(string strType in unsupportedShapeTypes){
				_unsupportedShapeTypes.Add(strType);
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// List of unsupported shape types.
		/// </summary>
		public IList<string> UnsupportedShapeTypeList{
			// The stored list itself is returned, so callers can edit it.
			get{ return _unsupportedShapeTypes; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Sets the list of unsupported shape types.
		/// </summary>
		/// <param name="unsupportedShapes">The unsupported shapes found.</param>
		public void SetUnsupportedShapeTypeList(IList<string> unsupportedShapes){
			// Only a List<string> can be stored: any other IList implementation, such as an array,
			// throws InvalidCastException. Null is accepted. The caller's list is kept, not
			// copied.
			_unsupportedShapeTypes = (List<string>)unsupportedShapes;
		}

		#endregion
	}

	#endregion
}
