/*
 * Gathers the extender settings of several objects and records whether they all match. The
 * constructor that takes an extender clones it as the common reference and as the first list
 * entry, and CheckPropertyForCommon compares each further extender with that reference. NotCommon
 * then tells whether any of them differed, while the list keeps a clone of every extender seen.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.TextEditor
{
    public class CursorExtendedProperty
    {
        private Ixtador.Framework.Shapes.IPropertyExtender _commonPropertyExtender;
        private List<Ixtador.Framework.Shapes.IPropertyExtender> _propertyExtenderList;
        /// <summary>
        /// Starts false and only ever turns true, through CheckPropertyForCommon or the setter;
        /// nothing here resets it, so one mismatch marks the whole set as mixed.
        /// </summary>
        private bool _notCommon;

        public CursorExtendedProperty()
        {
            _propertyExtenderList = new List<IPropertyExtender>();
        }

        public CursorExtendedProperty(IPropertyExtender propertyExtender)
        {
            _propertyExtenderList = new List<IPropertyExtender>();

            _commonPropertyExtender = propertyExtender.Clone();
            _propertyExtenderList.Add(_commonPropertyExtender);
        }

		public IPropertyExtender CommonPropertyExtender
		{
			get { return _commonPropertyExtender; }
			set { _commonPropertyExtender = value; }
		}

        public List<IPropertyExtender> PropertyExtenderList
        {
            get { return _propertyExtenderList; }
            set { _propertyExtenderList = value; }
        }

        public bool NotCommon
        {
            get { return _notCommon; }
            set { _notCommon = value; }
        }

		/// <summary>
		/// Needs the constructor taking an extender; with the empty constructor the common extender
		/// is null. Each call appends a clone of the checked extender.
		/// </summary>
		public void CheckPropertyForCommon(IPropertyExtender propertyExtenderToCheck)
		{
			if (!propertyExtenderToCheck.IsExtenderEqual(_commonPropertyExtender))
			{
				_notCommon = true;
			}
            _propertyExtenderList.Add( propertyExtenderToCheck.Clone());
		}
    }
}
