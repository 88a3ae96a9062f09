/*
 * Carries descriptive data for one file, namely two boundary corner points, description, version,
 * creation time and unit, as plain get/set properties over FileInformation.
 */
#region Using Directives
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System;
#endregion

namespace Ixtador.Conversion.Files.Readers.PS
{
	public sealed class AIFileInformation : FileInformation
	{
		IxtadorPoint boundaryMaxPoint;
		IxtadorPoint boundaryMinPoint;
		string fileDescription;
		string fileVersion;
		/// <summary>
		/// Holds DateTime.MinValue until FileCreatedOn is set, because DateTime is a value type.
		/// </summary>
		DateTime fileCreatedOn;
		Unit unitOfFile;
		public AIFileInformation()
			: base()
		{
			// The unit defaults to inches until UnitOfFile is assigned, while the description and
			// version stay null until set.
			this.unitOfFile = new Unit(UnitType.Inch);
		}
		public IxtadorPoint BoundaryMaxPoint
		{
			get { return this.boundaryMaxPoint; }
			set { this.boundaryMaxPoint = value; }
		}
		public IxtadorPoint BoundaryMinPoint
		{
			get { return this.boundaryMinPoint; }
			set { this.boundaryMinPoint = value; }
		}
		public string FileDescription
		{
			get { return this.fileDescription; }
			set { this.fileDescription = value; }
		}
		public DateTime FileCreatedOn
		{
			get { return this.fileCreatedOn; }
			set { this.fileCreatedOn = value; }
		}
		public string FileVersion
		{
			get { return this.fileVersion; }
			set { this.fileVersion = value; }
		}
		public Unit UnitOfFile
		{
			get { return this.unitOfFile; }
			set { this.unitOfFile = value; }
		}
	}
}
