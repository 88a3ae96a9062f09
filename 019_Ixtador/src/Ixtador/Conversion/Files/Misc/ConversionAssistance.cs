using System;

namespace Ixtador.Conversion.Files.Misc
{
    /// <summary>
    /// The structure used to hold the font property type.
    /// </summary>
    public struct FontPropertyType
    {
        /// <summary>
        /// Equality compares the file, face and PostScript names and the style. FontAvailable is
        /// left out, so two records differing only in availability are equal.
        /// </summary>
        private string _faceName;
        private string _psName;
        private string _fileName;
        private System.Drawing.FontStyle _style;
        private bool _fontAvailable;

        /// <summary>
        /// Gets or sets the name of face.
        /// </summary>
        /// <value>
        /// The name of face.
        /// </value>
        public String FaceName
        {
            get
            {
                return _faceName;
            }
            set
            {
                _faceName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the Post Script.
        /// </summary>
        /// <value>
        /// The PS name.
        /// </value>
        public String PSName
        {
            get
            {
                return _psName;
            }
            set
            {
                _psName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public String FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the font.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        public System.Drawing.FontStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance font is available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is font available; otherwise, <c>false</c>.
        /// </value>
        public Boolean FontAvailable
        {
            get
            {
                return _fontAvailable;
            }
            set
            {
                _fontAvailable = value;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/> is equal to the current <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/>.
        /// </summary>
        /// <param name="other">The <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/> to compare with the current <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/>.</param>
        /// <returns>
        /// <b>true</b> if the specified <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/> is equal to the current
        /// <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/>.
        /// </returns>
        public Boolean Equals(FontPropertyType other)
        {
            // String comparison here is ordinal and case-sensitive, and two null names count as
            // equal.
            if (_fileName != other._fileName)
            {
                return false;
            }

            if (_faceName != other._faceName)
            {
                return false;
            }

            if (_psName != other._psName)
            {
                return false;
            }

            // Style is compared as the whole flags value, so Bold|Italic differs from Bold alone.
            if (_style != other.Style)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only the name lengths, so records that are equal under Equals always
            // share a hash. Example: lengths 10, 5 and 5 give 10 ^ 5 ^ 5 = 10.
            return _fileName.Length ^ _faceName.Length ^ _psName.Length;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns></returns>
        public override Boolean Equals(object obj)
        {
            // Any other type, a boxed null included, is unequal. Only a boxed FontPropertyType
            // reaches the typed comparison.
            if (!(obj is FontPropertyType))
            {
                return false;
            }

            return Equals((FontPropertyType)obj);
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator ==(FontPropertyType value1, FontPropertyType value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator !=(FontPropertyType value1, FontPropertyType value2)
        {
            return !value1.Equals(value2);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The instance of <see cref="Ixtador.Conversion.Files.Misc.FontPropertyType"/></returns>
        public FontPropertyType Clone()
        {
            // The strings are reference types, so the copy shares the same string instances.
            // Strings are immutable, so this has no visible effect.
            return new FontPropertyType
            {
                PSName = this.PSName,
                FaceName = this.FaceName,
                FileName = this.FileName,
                _style = this._style,
                _fontAvailable = this._fontAvailable
            };
        }
    }

    /// <summary>
    /// The structure used to hold the Text property type.
    /// </summary>
    public struct TextPropertyType
    {
        /// <summary>
        /// TextHeight is the height as given. MappedTextHeight is kept beside it, and both take
        /// part in equality.
        /// </summary>
        private Single _textHeight;
        private String _fontFaceName;
        private Single _mappedTextHeight;

        /// <summary>
        /// Gets or sets the height of the text.
        /// </summary>
        /// <value>
        /// The height of the text.
        /// </value>
        public Single TextHeight
        {
            get
            {
                return _textHeight;
            }
            set
            {
                _textHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the font face.
        /// </summary>
        /// <value>
        /// The name of the font face.
        /// </value>
        public String FontFaceName
        {
            get
            {
                return _fontFaceName;
            }
            set
            {
                _fontFaceName = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the mapped text.
        /// </summary>
        /// <value>
        /// The height of the mapped text.
        /// </value>
        public Single MappedTextHeight
        {
            get
            {
                return _mappedTextHeight;
            }
            set
            {
                _mappedTextHeight = value;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/> is equal to the current <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/>.
        /// </summary>
        /// <param name="other">The <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/> to compare with the current <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/>.</param>
        /// <returns>
        /// <b>true</b> if the specified <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/> is equal to the current
        /// <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/>.
        /// </returns>
        public Boolean Equals(TextPropertyType other)
        {
            // Heights are compared exactly as floats, with no tolerance. 2.5f and 2.5000001f are
            // unequal.
            if (_textHeight != other.TextHeight)
            {
                return false;
            }

            if (_fontFaceName != other.FontFaceName)
            {
                return false;
            }

            if (_mappedTextHeight != other.MappedTextHeight)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // The face-name length and both heights are summed in float and then truncated.
            // Example: a name of length 5 with heights 2.5 and 1.2 gives (int)8.7 = 8. Equal
            // records always produce the same sum.
            return (int)(_fontFaceName.Length + _textHeight + _mappedTextHeight);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <b>true</b> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <b>false</b>.
        /// </returns>
        public override Boolean Equals(object obj)
        {
            if (!(obj is TextPropertyType))
            {
                return false;
            }

            return Equals((TextPropertyType)obj);
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator ==(TextPropertyType value1, TextPropertyType value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator !=(TextPropertyType value1, TextPropertyType value2)
        {
            return !value1.Equals(value2);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The instance of <see cref="Ixtador.Conversion.Files.Misc.TextPropertyType"/></returns>
        public TextPropertyType Clone()
        {
            return new TextPropertyType
            {
                TextHeight = this.TextHeight,
                MappedTextHeight = this.MappedTextHeight,
                FontFaceName = this.FontFaceName
            };
        }
    }

    /// <summary>
    /// The TTF Offset table.
    /// </summary>
    public struct TtfOffsetTable
    {
        /// <summary>
        /// These six fields match the six 16-bit fields of a TrueType offset table header, in
        /// order.
        /// </summary>
        private ushort _majorVersion;
        private ushort _minorVersion;
        private ushort _numberOfTables;
        private ushort _searchRange;
        private ushort _entrySelector;
        private ushort _rangeShift;

        /// <summary>
        /// Gets or sets the major version.
        /// </summary>
        /// <value>
        /// The major version.
        /// </value>
        [CLSCompliant(false)]
        public ushort MajorVersion
        {
            get
            {
                return _majorVersion;
            }
            set
            {
                _majorVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the minor version.
        /// </summary>
        /// <value>
        /// The minor version.
        /// </value>
        [CLSCompliant(false)]
        public ushort MinorVersion
        {
            get
            {
                return _minorVersion;
            }
            set
            {
                _minorVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of tables.
        /// </summary>
        /// <value>
        /// The number of tables.
        /// </value>
        [CLSCompliant(false)]
        public ushort NumberOfTables
        {
            get
            {
                return _numberOfTables;
            }
            set
            {
                _numberOfTables = value;
            }
        }

        /// <summary>
        /// Gets or sets the search range.
        /// </summary>
        /// <value>
        /// The search range.
        /// </value>
        [CLSCompliant(false)]
        public ushort SearchRange
        {
            get
            {
                return _searchRange;
            }
            set
            {
                _searchRange = value;
            }
        }

        /// <summary>
        /// Gets or sets the entry selector.
        /// </summary>
        /// <value>
        /// The entry selector.
        /// </value>
        [CLSCompliant(false)]
        public ushort EntrySelector
        {
            get
            {
                return _entrySelector;
            }
            set
            {
                _entrySelector = value;
            }
        }

        /// <summary>
        /// Gets or sets the range shift.
        /// </summary>
        /// <value>
        /// The range shift.
        /// </value>
        [CLSCompliant(false)]
        public ushort RangeShift
        {
            get
            {
                return _rangeShift;
            }
            set
            {
                _rangeShift = value;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable" /> is equal to the current <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable" />.
        /// </summary>
        /// <param name="other">The <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable" /> to compare with the current <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable" />.</param>
        /// <returns>
        ///   <see langword="true" /> if the specified <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable" /> is equal to the
        /// current <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable" />.
        /// </returns>
        public Boolean Equals(TtfOffsetTable other)
        {
            if (_majorVersion != other.MajorVersion)
            {
                return false;
            }

            if (_minorVersion != other.MinorVersion)
            {
                return false;
            }

            if (_numberOfTables != other.NumberOfTables)
            {
                return false;
            }

            if (_searchRange != other.SearchRange)
            {
                return false;
            }

            if (_entrySelector != other.EntrySelector)
            {
                return false;
            }

            if (_rangeShift != other.RangeShift)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // The six ushort values are XORed, and the result stays within 0 to 65535. Swapping
            // two field values gives the same hash, and Equals then tells the two apart.
            return _majorVersion ^ _minorVersion ^ _numberOfTables ^ _searchRange ^ _entrySelector ^ _rangeShift;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <b>true</b> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <b>false</b>.
        /// </returns>
        public override Boolean Equals(object obj)
        {
            if (!(obj is TtfOffsetTable))
            {
                return false;
            }

            return Equals((TtfOffsetTable)obj);
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator ==(TtfOffsetTable value1, TtfOffsetTable value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.TtfOffsetTable"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator !=(TtfOffsetTable value1, TtfOffsetTable value2)
        {
            return !value1.Equals(value2);
        }
    }

    /// <summary>
    /// The TTF Table Directory.
    /// </summary>
    public struct TtfTableDirectory
    {
        /// <summary>
        /// The tag is held as a char array that is sized in the constructor and not filled there.
        /// </summary>
        private char[] _szTag;
        private UInt64 _checksum;
        private UInt64 _offset;
        private UInt64 _length;

        /// <summary>
        /// Initializes a new instance of the <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory" /> struct.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <param name="length">The length.</param>
        /// <param name="checksum">The checksum.</param>
        /// <param name="offset">The offset.</param>
        [CLSCompliant(false)]
        public TtfTableDirectory(Int32 size, UInt64 length, UInt64 checksum, UInt64 offset)
        {
            // Only the array length comes from size. Its characters stay '\0' until SZTag is set.
            _szTag = new char[size];
            _length = length;
            _checksum = checksum;
            _offset = offset;
        }

        /// <summary>
        /// Gets or sets the checksum.
        /// </summary>
        /// <value>
        /// The checksum.
        /// </value>
        [CLSCompliant(false)]
        public UInt64 Checksum
        {
            get
            {
                return _checksum;
            }
            set
            {
                _checksum = value;
            }
        }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        [CLSCompliant(false)]
        public UInt64 Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
            }
        }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        [CLSCompliant(false)]
        public UInt64 Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>
        /// The tag.
        /// </value>
        [CLSCompliant(false)]
        public char[] SZTag
        {
            get
            {
                return _szTag;
            }
            set
            {
                _szTag = value;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory" /> is equal to the current <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory" />.
        /// </summary>
        /// <param name="other">The <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory" /> to compare with the current <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory" />.</param>
        /// <returns>
        ///   <see langword="true" /> if the specified <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory" /> is equal to the
        /// current <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory" />.
        /// </returns>
        public Boolean Equals(TtfTableDirectory other)
        {
            // The tags are compared by their characters; a tag that was never set reads as empty.
            if (new string(_szTag) != new string(other.SZTag))
            {
                return false;
            }

            if (_checksum != other.Checksum)
            {
                return false;
            }

            if (_offset != other.Offset)
            {
                return false;
            }

            if (_length != other.Length)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // The XOR is taken over the full 64 bits and then truncated to the low 32 bits. The
            // tag takes no part in the hash, which stays consistent with Equals.
            return (int)(_checksum ^ _offset ^ _length);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <b>true</b> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <b>false</b>.
        /// </returns>
        public override Boolean Equals(object obj)
        {
            if (!(obj is TtfTableDirectory))
            {
                return false;
            }

            return Equals((TtfTableDirectory)obj);
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator ==(TtfTableDirectory value1, TtfTableDirectory value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.TtfTableDirectory"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator !=(TtfTableDirectory value1, TtfTableDirectory value2)
        {
            return !value1.Equals(value2);
        }
    }

    /// <summary>
    /// The TTF Name table Header.
    /// </summary>
    public struct TtfNameTableHeader
    {
        /// <summary>
        /// These three fields mirror the three 16-bit fields that open a TrueType name table:
        /// format, count and string storage offset.
        /// </summary>
        private ushort _formatSelector;
        private ushort _recordCount;
        private ushort _storageOffset;

        /// <summary>
        /// Gets or sets the format selector.
        /// </summary>
        /// <value>
        /// The format selector.
        /// </value>
        [CLSCompliant(false)]
        public ushort FormatSelector
        {
            get
            {
                return _formatSelector;
            }
            set
            {
                _formatSelector = value;
            }
        }

        /// <summary>
        /// Gets or sets the record count.
        /// </summary>
        /// <value>
        /// The record count.
        /// </value>
        [CLSCompliant(false)]
        public ushort RecordCount
        {
            get
            {
                return _recordCount;
            }
            set
            {
                _recordCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the storage offset.
        /// </summary>
        /// <value>
        /// The storage offset.
        /// </value>
        [CLSCompliant(false)]
        public ushort StorageOffset
        {
            get
            {
                return _storageOffset;
            }
            set
            {
                _storageOffset = value;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader" /> is equal to the current <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader" />.
        /// </summary>
        /// <param name="other">The <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader" /> to compare with the current <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader" />.</param>
        /// <returns>
        /// <see langword="true" /> if the specified <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader" /> is equal to the
        /// current <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader" />.
        /// </returns>
        public Boolean Equals(TtfNameTableHeader other)
        {
            // All three fields must match. The order of the checks does not change the result.
            if (!_formatSelector.Equals(other.FormatSelector))
            {
                return false;
            }

            if (_storageOffset != other.StorageOffset)
            {
                return false;
            }

            if (_recordCount != other.RecordCount)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash XORs all three fields, so it is the same for any two records that Equals
            // treats as equal.
            return _formatSelector ^ _storageOffset ^ _recordCount;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <b>true</b> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <b>false</b>.
        /// </returns>
        public override Boolean Equals(object obj)
        {
            if (!(obj is TtfNameTableHeader))
            {
                return false;
            }

            return Equals((TtfNameTableHeader)obj);
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator ==(TtfNameTableHeader value1, TtfNameTableHeader value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="value1">The <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader"/> instance to compare with the first parameter.</param>
        /// <param name="value2">The <see cref="Ixtador.Conversion.Files.Misc.TtfNameTableHeader"/> instance to be compared with the second parameter.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static Boolean operator !=(TtfNameTableHeader value1, TtfNameTableHeader value2)
        {
            return !value1.Equals(value2);
        }
    }
}
