/*
 * Fifty-three ordinal-named members, Value0 to Value52, each numbered by its own suffix since none
 * sets a value.
 */
namespace A
{
    using Ixtador.Framework.Shapes;

    internal enum PropertyKind
    {
        Value0,
        Value1,
        Value2,
        Value3,
        Value4,
        Value5,
        Value6,
        Value7,
        Value8,
        Value9,
        Value10,
        Value11,
        Value12,
        Value13,
        Value14,
        Value15,
        Value16,
        Value17,
        Value18,
        Value19,
        Value20,
        Value21,
        Value22,
        Value23,
        Value24,
        Value25,
        Value26,
        Value27,
        Value28,
        Value29,
        Value30,
        Value31,
        Value32,
        Value33,
        Value34,
        Value35,
        Value36,
        Value37,
        Value38,
        Value39,
        Value40,
        Value41,
        Value42,
        Value43,
        Value44,
        Value45,
        Value46,
        Value47,
        Value48,
        Value49,
        Value50,
        Value51,
        /// <summary>
        /// Value52 is the last member; one appended below would get 53, while inserting earlier
        /// would shift every later number.
        /// </summary>
        Value52
    }
}
