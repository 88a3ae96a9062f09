/*
 * Describes one logo include, adding the logo kind and a list of shapes to the base node's number,
 * file name and Logo include type.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Conversion.Files.Resources;

namespace Ixtador.Conversion.Files.Readers.Gcm
{
    class LogoNode : IncludeNode
    {
        LogoIncludeType logoType;
        IList<IxtadorShape> shapeList;
        /// <summary>
        /// Leaves every field at its default, including a null ShapeList and an unassigned
        /// IncludeType, so callers using it must set them.
        /// </summary>
        public LogoNode() { }

        public LogoNode(int nodeNumber, string fileName, LogoIncludeType logoType)
        {
            this.NodeNumber = nodeNumber;
            this.FileName = fileName;
            this.LogoType = logoType;
            this.shapeList = new List<IxtadorShape>();
            this.IncludeType = IncludeType.Logo;
        }

        public LogoIncludeType LogoType
        {
            get
            {
                return logoType;
            }

            set
            {
                logoType = value;
            }
        }

        /// <summary>
        /// The setter replaces the whole list, so anyone still holding the old list stops seeing
        /// changes.
        /// </summary>
        public IList<IxtadorShape> ShapeList
        {
            get
            {
                return shapeList;
            }

            set
            {
                shapeList = value;
            }
        }

    }
}
