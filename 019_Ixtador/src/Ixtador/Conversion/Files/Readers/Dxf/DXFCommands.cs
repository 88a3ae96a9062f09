/*
 * String constants for the DXF reader: the "0" value, the BLOCK, ENDBLK, ENDSEC, ENDTAB, SEQEND
 * and VERTEX names, and the $ACADVER and $INSUNITS header variable names.
 */
namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class DxfCommands
    {
        internal const string DxfReaderStrZero		= "0";
		internal const string DxfReaderStrBLOCK		= "BLOCK";  
		internal const string DxfReaderStrENDBLK	= "ENDBLK";  
		internal const string DxfReaderStrENDSEC	= "ENDSEC";
        internal const string DxfReaderStrENDTAB    = "ENDTAB";
        internal const string DxfReaderStrSEQEND    = "SEQEND";
        internal const string DxfReaderStrVERTEX    = "VERTEX";
        internal const string DxfReaderStrACADVER   = "$ACADVER";
		internal const string DxfReaderStrINSUNITS  = "$INSUNITS";
	}
}
