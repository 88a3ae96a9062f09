using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{

    /// <summary>
    /// A DXF SOLID entity held as four corner points; the constructor sets the shape type and gives
    /// every corner a fresh point, so the getters never return null unless a setter is given null.
    /// </summary>
    internal sealed class SolidShape : LorderiaDxfShape
    {
        #region Private Fields
        /// <summary>
        /// the first corner of the solid, named as 10, 20, 30 in solid
        /// </summary>
        private IxtadorPoint firstCorner;

        /// <summary>
        /// the second corner of the solid, named as 11, 21, 31 in solid
        /// </summary>
        private IxtadorPoint secondCorner;

        /// <summary>
        ///  third corner of the solid, named as 12, 22, 32 in solid
        /// </summary>
        private IxtadorPoint thirdCorner;

        /// <summary>
        /// the fourth corner of the solid, named as 13, 23, 33 in solid
        /// </summary>
        private IxtadorPoint fourthCorner;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets first corner of the solid
        /// </summary>
        public IxtadorPoint FirstCorner
        {
            get { return firstCorner; }
            set { firstCorner = value; }
        }

        /// <summary>
        /// gets and sets second corner of the solid
        /// </summary>
        public IxtadorPoint SecondCorner
        {
            get { return secondCorner; }
            set { secondCorner = value; }
        }

        /// <summary>
        /// gets third corner of the solid
        /// </summary>
        public IxtadorPoint ThirdCorner
        {
            get { return thirdCorner; }
        }

        /// <summary>
        /// gets and sets fourth corner of the solid
        /// </summary>
        public IxtadorPoint FourthCorner
        {
            get { return fourthCorner; }
            set { fourthCorner = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor of SolidShape object
        /// </summary>
        public SolidShape()
        {
            // The shape type is set here, once, so readers can branch on it without a type test.
            SetShapeType(DxfShapeType.Solid);
            // Each corner gets its own point instance, so changing one corner through its getter
            // never moves another.
            firstCorner = new IxtadorPoint();
            secondCorner = new IxtadorPoint();
            thirdCorner = new IxtadorPoint();
            fourthCorner = new IxtadorPoint();
        }
        #endregion
    }
}
