/*
 * Lists thirty-nine image profile codes, Code0 through Code38, each set explicitly to its own
 * number, so a member's integer value equals the number in its name.
 */
namespace ScanMaster.PropertyViewer.Control.ImageProfile
{
    internal enum ImageProfileCode
    {
        /// <summary>
        /// Values run from 0 to 38 without gaps. Casting any int in that range gives a named
        /// member; other ints cast without error but match no name.
        /// </summary>
        Code0 = 0,
        Code1 = 1,
        Code2 = 2,
        Code3 = 3,
        Code4 = 4,
        Code5 = 5,
        Code6 = 6,
        Code7 = 7,
        Code8 = 8,
        Code9 = 9,
        Code10 = 10,
        Code11 = 11,
        Code12 = 12,
        Code13 = 13,
        Code14 = 14,
        Code15 = 15,
        Code16 = 16,
        Code17 = 17,
        Code18 = 18,
        Code19 = 19,
        Code20 = 20,
        Code21 = 21,
        Code22 = 22,
        Code23 = 23,
        Code24 = 24,
        Code25 = 25,
        Code26 = 26,
        Code27 = 27,
        Code28 = 28,
        Code29 = 29,
        Code30 = 30,
        Code31 = 31,
        Code32 = 32,
        Code33 = 33,
        Code34 = 34,
        Code35 = 35,
        Code36 = 36,
        Code37 = 37,
        Code38 = 38
    }
}
