/*
 * Holds descriptive metadata and extents for a file as a property bag derived from
 * FileInformation. Every property is a plain get/set over its own backing field, with no
 * validation or derived values. Only the unit gets a value on construction; every other field
 * keeps its type default until it is set.
 */
using System;
using Ixtador.Framework;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.GCode
{
    public sealed class GcodeFileInformation : FileInformation
    {
        private string fileDescription;
        private string fileCreatedBy;
        private DateTime fileCreatedOn;
        /// <summary>
        /// The original and current boundary pairs are independent fields. Nothing here keeps them,
        /// or FileWidth and FileHeight, consistent with each other.
        /// </summary>
        private IxtadorPoint originalBoundaryMaxPoint;
        private IxtadorPoint originalBoundaryMinPoint;
        private IxtadorPoint boundaryMaxPoint;
        private IxtadorPoint boundaryMinPoint;
        private float fileHeight;
        private float fileWidth;
        private Unit unitOfFile;

        /// <summary>
        /// Millimetre is the unit reported when UnitOfFile is never assigned.
        /// </summary>
        public GcodeFileInformation()
        {
            this.unitOfFile = new Unit(UnitType.Millimeter);
        }

        public string FileDescription
        {
            get { return fileDescription; }
            set { fileDescription = value; }
        }

        public string FileCreatedBy
        {
            get { return fileCreatedBy; }
            set { fileCreatedBy = value; }
        }

        public DateTime FileCreatedOn
        {
            get { return fileCreatedOn; }
            set { fileCreatedOn = value; }
        }

        public IxtadorPoint OriginalBoundaryMaxPoint
        {
            get { return originalBoundaryMaxPoint; }
            set { originalBoundaryMaxPoint = value; }
        }

        public IxtadorPoint OriginalBoundaryMinPoint
        {
            get { return originalBoundaryMinPoint; }
            set { originalBoundaryMinPoint = value; }
        }

        public IxtadorPoint BoundaryMaxPoint
        {
            get { return boundaryMaxPoint; }
            set { boundaryMaxPoint = value; }
        }

        public IxtadorPoint BoundaryMinPoint
        {
            get { return boundaryMinPoint; }
            set { boundaryMinPoint = value; }
        }

        public float FileHeight
        {
            get { return fileHeight; }
            set { fileHeight = value; }
        }

        public float FileWidth
        {
            get { return fileWidth; }
            set { fileWidth = value; }
        }

        public Unit UnitOfFile
        {
            get { return unitOfFile; }
            set { unitOfFile = value; }
        }

    }
}
