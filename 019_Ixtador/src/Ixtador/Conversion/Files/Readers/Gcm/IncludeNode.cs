/*
 * Base of the include nodes: a file name, a node number and an include kind, all settable. The
 * protected constructor sets nothing, so derived nodes fill these in their own constructors.
 */
namespace Ixtador.Conversion.Files.Readers.Gcm
{
    abstract class IncludeNode
    {
        string fileName;
        int nodeNumber;
        IncludeType includeType;

        protected IncludeNode()
        {
        }

        public string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        public int NodeNumber
        {
            get
            {
                return nodeNumber;
            }

            set
            {
                nodeNumber = value;
            }
        }

        public IncludeType IncludeType
        {
            get
            {
                return includeType;
            }

            set
            {
                includeType = value;
            }
        }
    }
}
