namespace Ixtador.Conversion.Files.Misc
{
    ///<summary>Represents an entry in the name table of a TrueType font.</summary>
    public struct TtfNameRecord
    {
        /// <summary>
        /// Each field is a 16-bit unsigned value, as a name table entry stores it. The fields are
        /// public through unchecked setters, so any value from 0 to 65535 is accepted.
        /// </summary>
        private ushort platformid;

        private ushort encodingid;

        private ushort languageid;

        private ushort nameid;

        private ushort stringlength;

        /// <summary>
        /// The offset and length are kept only as numbers. No bounds are checked against any string
        /// storage, so callers must check them before reading text.
        /// </summary>
        private ushort stringoffset;

        /// <summary>
        /// Gets or sets the platform ID used to retrieve the font name.
        /// </summary>
        [System.CLSCompliant(false)]
        public ushort PlatformId
        {
            get { return this.platformid; }
            set { this.platformid = value; }
        }

        /// <summary>
        /// Gets or sets the encoding ID used to retrieve the font name.
        /// </summary>
        [System.CLSCompliant(false)]
        public ushort EncodingId
        {
            get { return this.encodingid; }
            set { this.encodingid = value; }
        }

        /// <summary>
        /// Gets or sets the language ID used to retrieve the font name.
        /// </summary>
        [System.CLSCompliant(false)]
        public ushort LanguageId
        {
            get { return this.languageid; }
            set { this.languageid = value; }
        }

        /// <summary>
        /// Gets or sets the infomation type reported by a name entry.
        /// </summary>
        [System.CLSCompliant(false)]
        public ushort NameId
        {
            get { return this.nameid; }
            set { this.nameid = value; }
        }
        /// <summary>
        /// Gets or sets the length of the name entry.
        /// </summary>
        [System.CLSCompliant(false)]
        public ushort StringLength
        {
            get { return this.stringlength; }
            set { this.stringlength = value; }
        }

        /// <summary>
        /// Gets or sets the offset of the name entry from the start of the string.
        /// </summary>
        [System.CLSCompliant(false)]
        public ushort StringOffset
        {
            get { return this.stringoffset; }
            set { this.stringoffset = value; }
        }

        /// <summary>
        /// Determines whether the specified <see cref="TtfNameRecord"/> is equal to the current <see cref="TtfNameRecord"/>.
        /// </summary>
        /// <returns>True if specified object is equal to the current object; otherwise, False.</returns>
        /// <param name="other">The <see cref="TtfNameRecord"/> to compare with the current <see cref="TtfNameRecord"/>.</param>
        public bool Equals(TtfNameRecord other)
        {
            // A different platform ends the comparison at once. The other five fields are checked
            // only once the platforms match, and any single mismatch returns false.
            if (this.platformid.Equals(other.PlatformId))
            {
                if (this.encodingid != other.EncodingId)
                    return false;

                if (this.languageid != other.languageid)
                    return false;

                if (this.nameid != other.NameId)
                    return false;

                if (this.stringlength != other.StringLength)
                    return false;

                if (this.stringoffset != other.StringOffset)
                    return false;

                // All six fields matched, so the records are equal. The text at the offset is
                // never compared, so two records pointing at the same span count as equal even if
                // they come from different tables.
                return true;
            }

            return false;
        }

        ///<summary>Returns the hash code for this instance.</summary>
        ///<returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // XOR of the six fields is consistent with Equals, since equal records always give
            // equal hashes. Swapped values collide, so a record with EncodingId 3 and LanguageId 1
            // hashes the same as one with EncodingId 1 and LanguageId 3, and matching fields
            // cancel to zero.
            return platformid ^ encodingid ^ languageid ^ nameid ^ stringlength ^ stringoffset;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current <see cref="TtfNameRecord"/>.
        /// </summary>
        /// <returns><c>true</c> if the specified object is equal to the current <see cref="TtfNameRecord"/>; otherwise, <c>false</c></returns>
        /// <param name="obj">The <see cref="TtfNameRecord"/> to compare with the current <see cref="TtfNameRecord"/>.</param>
        public override bool Equals(object obj)
        {
            // A boxed TtfNameRecord unboxes and is compared field by field. Null and every other
            // type, including other structs with the same fields, give false.
            if (!(obj is TtfNameRecord))
                return false;

            return this.Equals((TtfNameRecord)obj);
        }

        /// <summary>
        /// Determines whether the specified <see cref="TtfNameRecord"/> is equal to the current <see cref="TtfNameRecord"/>.
        /// </summary>
        /// <returns>True if specified object is equal to the current object; otherwise, False.</returns>
        /// <param name="value1">The first <see cref="TtfNameRecord"/> to compare.</param>
        /// <param name="value2">The second <see cref="TtfNameRecord"/> to compare.</param>
        public static bool operator ==(TtfNameRecord value1, TtfNameRecord value2)
        {
            // Records are compared by value only, so two separately built records with the same
            // six fields are equal.
            return value1.Equals(value2);
        }

        /// <summary>
        /// Determines whether the specified <see cref="TtfNameRecord"/> is equal to the current <see cref="TtfNameRecord"/>.
        /// </summary>
        /// <returns>True if specified object is not equal to the current object; otherwise, False.</returns>
        /// <param name="value1">The first <see cref="TtfNameRecord"/> to compare.</param>
        /// <param name="value2">The second <see cref="TtfNameRecord"/> to compare.</param>
        public static bool operator !=(TtfNameRecord value1, TtfNameRecord value2)
        {
            return !value1.Equals(value2);
        }
    }
}
