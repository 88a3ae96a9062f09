/*
 * Holds the header data for an EPS file on top of the shared FileInformation base: the bounds as
 * minimum and maximum points, a description, a version string, a creation time and the unit of its
 * coordinates. The constructor sets only the unit, to points, and leaves the other fields at their
 * defaults until they are assigned through the setters.
 */
using System;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Framework;

namespace Ixtador.Conversion.Files.Readers.PS.Eps
{
    public sealed class EpsFileInformation : FileInformation
    {
        /// <summary>
        /// Together with boundaryMinPoint, this gives the two opposite corners of the file's
        /// bounds, and the constructor sets neither.
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorPoint boundaryMaxPoint;

        private Ixtador.Framework.Shapes.IxtadorPoint boundaryMinPoint;

        private string fileDescription;

        private string fileVersion;

        /// <summary>
        /// Stays default(DateTime) until a value is assigned.
        /// </summary>
        private DateTime fileCreatedOn;

        /// <summary>
        /// Set to points by the constructor, so a file that never assigns a unit reports points.
        /// </summary>
        private Ixtador.Framework.Unit unitOfFile;

        public EpsFileInformation() : base()
        {
            this.unitOfFile = new Unit(UnitType.Point);
        }

        public Ixtador.Framework.Shapes.IxtadorPoint BoundaryMaxPoint
        {
            get
            {
                return this.boundaryMaxPoint;
            }
            set
            {
                this.boundaryMaxPoint = value;
            }
        }

        public Ixtador.Framework.Shapes.IxtadorPoint BoundaryMinPoint
        {
            get
            {
                return this.boundaryMinPoint;
            }
            set
            {
                this.boundaryMinPoint = value;
            }
        }

        public string FileDescription
        {
            get
            {
                return this.fileDescription;
            }
            set
            {
                this.fileDescription = value;
            }
        }

        public DateTime FileCreatedOn
        {
            get
            {
                return this.fileCreatedOn;
            }
            set
            {
                this.fileCreatedOn = value;
            }
        }

        public string FileVersion
        {
            get
            {
                return this.fileVersion;
            }
            set
            {
                this.fileVersion = value;
            }
        }

        public Ixtador.Framework.Unit UnitOfFile
        {
            get
            {
                return this.unitOfFile;
            }
            set
            {
                this.unitOfFile = value;
            }
        }
    }
}
