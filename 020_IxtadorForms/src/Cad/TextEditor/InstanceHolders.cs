/*
 * Declares hundreds of sealed holder classes for the text editor, plus two interfaces and an event
 * delegate that describe how an editor view and a renderer are driven. Each holder is otherwise
 * empty and exposes one or two static readonly fields typed as the class itself. No field in the
 * file is given a value, so every holder field reads as null. The holders carry no behaviour, so
 * nothing here fixes an order of calls or shares mutable state. ITextEditorView groups viewport
 * position and scale, content bounds, settings hooks and line metrics. ITextEditorRenderer groups
 * layered box, character and line drawing with frame and layer bracketing calls, and the delegate
 * gives a sender-and-EventArgs callback type.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// Sets the pattern for every holder below: a sealed class with no declared constructor, so the
    /// language supplies a parameterless one, and a static field of its own type. Because the class
    /// is internal, that constructor is reachable only from this assembly. Because it is sealed, no
    /// subclass can add state or override anything.
    /// </summary>
    internal sealed class InstanceHolder001
    {
        /// <summary>
        /// Reads as null. A static readonly field can be set only by its initializer or by the
        /// class's static constructor, and this class declares neither. So new InstanceHolder001()
        /// builds an object without storing it here, and InstanceHolder001.Instance == null stays
        /// true.
        /// </summary>
        protected internal static readonly InstanceHolder001 Instance;
    }
    internal sealed class InstanceHolder002
    {
        /// <summary>
        /// Uses protected internal, which in a sealed class reaches no further than internal,
        /// because no derived class can exist to use the protected half. Code in this assembly can
        /// read InstanceHolder002.Instance either way.
        /// </summary>
        protected internal static readonly InstanceHolder002 Instance;
    }
    internal sealed class InstanceHolder003
    {
        /// <summary>
        /// Declared plain internal, unlike the two fields above. Since the sealed class rules out
        /// subclasses, ordinary source access sees no difference, and only reflection over field
        /// attributes can tell the two modifiers apart.
        /// </summary>
        internal static readonly InstanceHolder003 Instance;
    }
    internal sealed class InstanceHolder004
    {
        internal static readonly InstanceHolder004 Instance;
    }
    internal sealed class InstanceHolder005
    {
        protected internal static readonly InstanceHolder005 Instance;
    }
    internal sealed class InstanceHolder006
    {
        protected internal static readonly InstanceHolder006 Instance;
    }
    internal sealed class InstanceHolder007
    {
        protected internal static readonly InstanceHolder007 Instance;
    }
    internal sealed class InstanceHolder008
    {
        protected internal static readonly InstanceHolder008 Instance;
    }
    internal sealed class InstanceHolder009
    {
        internal static readonly InstanceHolder009 Instance;
    }
    internal sealed class InstanceHolder010
    {
        /// <summary>
        /// Both the class and the field are internal, so code outside this assembly cannot name
        /// InstanceHolder010 or read this null field at all.
        /// </summary>
        internal static readonly InstanceHolder010 Instance;
    }
    internal sealed class InstanceHolder011
    {
        internal static readonly InstanceHolder011 Instance;
    }
    internal sealed class InstanceHolder012
    {
        protected internal static readonly InstanceHolder012 Instance;
    }
    internal sealed class InstanceHolder013
    {
        protected internal static readonly InstanceHolder013 Instance;
    }
    internal sealed class InstanceHolder014
    {
        protected internal static readonly InstanceHolder014 Instance;
    }
    internal sealed class InstanceHolder015
    {
        protected internal static readonly InstanceHolder015 Instance;
    }
    internal sealed class InstanceHolder016
    {
        protected internal static readonly InstanceHolder016 Instance;
    }
    internal sealed class InstanceHolder017
    {
        protected internal static readonly InstanceHolder017 Instance;
    }
    internal sealed class InstanceHolder018
    {
        internal static readonly InstanceHolder018 Instance;
    }
    internal sealed class InstanceHolder019
    {
        protected internal static readonly InstanceHolder019 Instance;
    }
    internal sealed class InstanceHolder020
    {
        protected internal static readonly InstanceHolder020 Instance;
    }
    internal sealed class InstanceHolder021
    {
        internal static readonly InstanceHolder021 Instance;
    }
    internal sealed class InstanceHolder022
    {
        protected internal static readonly InstanceHolder022 Instance;
    }
    internal sealed class InstanceHolder023
    {
        protected internal static readonly InstanceHolder023 Instance;
    }
    internal sealed class InstanceHolder024
    {
        internal static readonly InstanceHolder024 Instance;
    }
    internal sealed class InstanceHolder025
    {
        protected internal static readonly InstanceHolder025 Instance;
    }
    internal sealed class InstanceHolder026
    {
        internal static readonly InstanceHolder026 Instance;
    }
    internal sealed class InstanceHolder027
    {
        protected internal static readonly InstanceHolder027 Instance;
    }
    internal sealed class InstanceHolder028
    {
        protected internal static readonly InstanceHolder028 Instance;
    }
    internal sealed class InstanceHolder029
    {
        internal static readonly InstanceHolder029 Instance;
    }
    internal sealed class InstanceHolder030
    {
        protected internal static readonly InstanceHolder030 Instance;
    }
    internal sealed class InstanceHolder031
    {
        internal static readonly InstanceHolder031 Instance;
    }
    internal sealed class InstanceHolder032
    {
        protected internal static readonly InstanceHolder032 Instance;
    }
    internal sealed class InstanceHolder033
    {
        protected internal static readonly InstanceHolder033 Instance;
    }
    internal sealed class InstanceHolder034
    {
        internal static readonly InstanceHolder034 Instance;
    }
    internal sealed class InstanceHolder035
    {
        protected internal static readonly InstanceHolder035 Instance;
    }
    internal sealed class InstanceHolder036
    {
        internal static readonly InstanceHolder036 Instance;
    }
    internal sealed class InstanceHolder037
    {
        protected internal static readonly InstanceHolder037 Instance;
    }
    internal sealed class InstanceHolder038
    {
        internal static readonly InstanceHolder038 Instance;
    }
    internal sealed class InstanceHolder039
    {
        protected internal static readonly InstanceHolder039 Instance;
    }
    internal sealed class InstanceHolder040
    {
        protected internal static readonly InstanceHolder040 Instance;
    }
    internal sealed class InstanceHolder041
    {
        protected internal static readonly InstanceHolder041 Instance;
    }
    internal sealed class InstanceHolder042
    {
        protected internal static readonly InstanceHolder042 Instance;
    }
    internal sealed class InstanceHolder043
    {
        internal static readonly InstanceHolder043 Instance;
    }
    internal sealed class InstanceHolder044
    {
        internal static readonly InstanceHolder044 Instance;
        /// <summary>
        /// Adds a second self-typed field beside Instance. Neither is assigned, so both read null,
        /// and object.ReferenceEquals(InstanceHolder044.Instance, InstanceHolder044.SecondInstance)
        /// returns true even though they are separate storage slots.
        /// </summary>
        protected internal static readonly InstanceHolder044 SecondInstance;
    }
    internal sealed class InstanceHolder045
    {
        internal static readonly InstanceHolder045 Instance;
    }
    internal sealed class InstanceHolder046
    {
        protected internal static readonly InstanceHolder046 Instance;
    }
    internal sealed class InstanceHolder047
    {
        protected internal static readonly InstanceHolder047 Instance;
    }
    internal sealed class InstanceHolder048
    {
        protected internal static readonly InstanceHolder048 Instance;
    }
    internal sealed class InstanceHolder049
    {
        protected internal static readonly InstanceHolder049 Instance;
    }
    internal sealed class InstanceHolder050
    {
        protected internal static readonly InstanceHolder050 Instance;
    }
    internal sealed class InstanceHolder051
    {
        internal static readonly InstanceHolder051 Instance;
    }
    internal sealed class InstanceHolder052
    {
        internal static readonly InstanceHolder052 Instance;
    }
    internal sealed class InstanceHolder053
    {
        protected internal static readonly InstanceHolder053 Instance;
    }
    internal sealed class InstanceHolder054
    {
        protected internal static readonly InstanceHolder054 Instance;
    }
    internal sealed class InstanceHolder055
    {
        protected internal static readonly InstanceHolder055 Instance;
    }
    internal sealed class InstanceHolder056
    {
        protected internal static readonly InstanceHolder056 Instance;
    }
    internal sealed class InstanceHolder057
    {
        protected internal static readonly InstanceHolder057 Instance;
    }
    internal sealed class InstanceHolder058
    {
        protected internal static readonly InstanceHolder058 Instance;
    }
    internal sealed class InstanceHolder059
    {
        protected internal static readonly InstanceHolder059 Instance;
    }
    internal sealed class InstanceHolder060
    {
        protected internal static readonly InstanceHolder060 Instance;
    }
    internal sealed class InstanceHolder061
    {
        protected internal static readonly InstanceHolder061 Instance;
        /// <summary>
        /// Swaps the modifiers of the pair in InstanceHolder044, with Instance protected internal
        /// and SecondInstance internal. Because the class is sealed, both are readable from the
        /// same places inside the assembly, and both hold null.
        /// </summary>
        internal static readonly InstanceHolder061 SecondInstance;
    }
    internal sealed class InstanceHolder062
    {
        protected internal static readonly InstanceHolder062 Instance;
    }
    internal sealed class InstanceHolder063
    {
        protected internal static readonly InstanceHolder063 Instance;
    }
    internal sealed class InstanceHolder064
    {
        internal static readonly InstanceHolder064 Instance;
    }
    internal sealed class InstanceHolder065
    {
        protected internal static readonly InstanceHolder065 Instance;
    }
    internal sealed class InstanceHolder066
    {
        protected internal static readonly InstanceHolder066 Instance;
    }
    internal sealed class InstanceHolder067
    {
        protected internal static readonly InstanceHolder067 Instance;
    }
    internal sealed class InstanceHolder068
    {
        protected internal static readonly InstanceHolder068 Instance;
        /// <summary>
        /// Second null field of this holder. Adding both fields to a
        /// HashSet&lt;InstanceHolder068&gt; leaves Count at 1, since the set accepts a single null
        /// element and treats the second add as a duplicate.
        /// </summary>
        internal static readonly InstanceHolder068 SecondInstance;
    }
    internal sealed class InstanceHolder069
    {
        internal static readonly InstanceHolder069 Instance;
    }
    internal sealed class InstanceHolder070
    {
        protected internal static readonly InstanceHolder070 Instance;
    }
    internal sealed class InstanceHolder071
    {
        protected internal static readonly InstanceHolder071 Instance;
    }
    internal sealed class InstanceHolder072
    {
        protected internal static readonly InstanceHolder072 Instance;
    }
    internal sealed class InstanceHolder073
    {
        protected internal static readonly InstanceHolder073 Instance;
    }
    internal sealed class InstanceHolder074
    {
        internal static readonly InstanceHolder074 Instance;
    }
    internal sealed class InstanceHolder075
    {
        internal static readonly InstanceHolder075 Instance;
    }
    internal sealed class InstanceHolder076
    {
        protected internal static readonly InstanceHolder076 Instance;
        /// <summary>
        /// Pairs with Instance as another null. InstanceHolder076.Instance ??
        /// InstanceHolder076.SecondInstance yields null, so a fallback between the two fields
        /// produces no object.
        /// </summary>
        internal static readonly InstanceHolder076 SecondInstance;
    }
    internal sealed class InstanceHolder077
    {
        internal static readonly InstanceHolder077 Instance;
    }
    internal sealed class InstanceHolder078
    {
        protected internal static readonly InstanceHolder078 Instance;
    }
    internal sealed class InstanceHolder079
    {
        protected internal static readonly InstanceHolder079 Instance;
    }
    internal sealed class InstanceHolder080
    {
        protected internal static readonly InstanceHolder080 Instance;
    }
    internal sealed class InstanceHolder081
    {
        internal static readonly InstanceHolder081 Instance;
    }
    internal sealed class InstanceHolder082
    {
        protected internal static readonly InstanceHolder082 Instance;
    }
    internal sealed class InstanceHolder083
    {
        internal static readonly InstanceHolder083 Instance;
    }
    internal sealed class InstanceHolder084
    {
        protected internal static readonly InstanceHolder084 Instance;
    }
    internal sealed class InstanceHolder085
    {
        internal static readonly InstanceHolder085 Instance;
    }
    internal sealed class InstanceHolder086
    {
        internal static readonly InstanceHolder086 Instance;
    }
    internal sealed class InstanceHolder087
    {
        internal static readonly InstanceHolder087 Instance;
    }
    internal sealed class InstanceHolder088
    {
        protected internal static readonly InstanceHolder088 Instance;
    }
    internal sealed class InstanceHolder089
    {
        protected internal static readonly InstanceHolder089 Instance;
    }
    internal sealed class InstanceHolder090
    {
        protected internal static readonly InstanceHolder090 Instance;
    }
    internal sealed class InstanceHolder091
    {
        protected internal static readonly InstanceHolder091 Instance;
        /// <summary>
        /// Reads null like its sibling, so InstanceHolder091.SecondInstance is InstanceHolder091
        /// evaluates to false. A type pattern does not match a null reference even when the
        /// declared type is the class itself.
        /// </summary>
        internal static readonly InstanceHolder091 SecondInstance;
    }
    internal sealed class InstanceHolder092
    {
        internal static readonly InstanceHolder092 Instance;
    }
    internal sealed class InstanceHolder093
    {
        internal static readonly InstanceHolder093 Instance;
    }
    internal sealed class InstanceHolder094
    {
        protected internal static readonly InstanceHolder094 Instance;
    }
    internal sealed class InstanceHolder095
    {
        internal static readonly InstanceHolder095 Instance;
    }
    internal sealed class InstanceHolder096
    {
        protected internal static readonly InstanceHolder096 Instance;
    }
    internal sealed class InstanceHolder097
    {
        protected internal static readonly InstanceHolder097 Instance;
    }
    internal sealed class InstanceHolder098
    {
        protected internal static readonly InstanceHolder098 Instance;
    }
    internal sealed class InstanceHolder099
    {
        /// <summary>
        /// A default-constructed InstanceHolder099 has no instance fields, so two new objects
        /// differ only by reference. Neither ends up in this field, which keeps reading null.
        /// </summary>
        internal static readonly InstanceHolder099 Instance;
    }
    internal sealed class InstanceHolder100
    {
        protected internal static readonly InstanceHolder100 Instance;
    }
    internal sealed class InstanceHolder101
    {
        protected internal static readonly InstanceHolder101 Instance;
    }
    internal sealed class InstanceHolder102
    {
        protected internal static readonly InstanceHolder102 Instance;
    }
    internal sealed class InstanceHolder103
    {
        protected internal static readonly InstanceHolder103 Instance;
    }
    internal sealed class InstanceHolder104
    {
        protected internal static readonly InstanceHolder104 Instance;
    }
    internal sealed class InstanceHolder105
    {
        protected internal static readonly InstanceHolder105 Instance;
    }
    internal sealed class InstanceHolder106
    {
        protected internal static readonly InstanceHolder106 Instance;
    }
    internal sealed class InstanceHolder107
    {
        internal static readonly InstanceHolder107 Instance;
    }
    internal sealed class InstanceHolder108
    {
        internal static readonly InstanceHolder108 Instance;
    }
    internal sealed class InstanceHolder109
    {
        protected internal static readonly InstanceHolder109 Instance;
    }
    internal sealed class InstanceHolder110
    {
        protected internal static readonly InstanceHolder110 Instance;
    }
    internal sealed class InstanceHolder111
    {
        protected internal static readonly InstanceHolder111 Instance;
    }
    internal sealed class InstanceHolder112
    {
        protected internal static readonly InstanceHolder112 Instance;
    }
    internal sealed class InstanceHolder113
    {
        protected internal static readonly InstanceHolder113 Instance;
    }
    internal sealed class InstanceHolder114
    {
        internal static readonly InstanceHolder114 Instance;
    }
    internal sealed class InstanceHolder115
    {
        protected internal static readonly InstanceHolder115 Instance;
    }
    internal sealed class InstanceHolder116
    {
        internal static readonly InstanceHolder116 Instance;
    }
    internal sealed class InstanceHolder117
    {
        internal static readonly InstanceHolder117 Instance;
        /// <summary>
        /// Instance is internal and SecondInstance protected internal, the same arrangement as
        /// InstanceHolder044. Using either field as a Dictionary key throws ArgumentNullException,
        /// because Dictionary rejects null keys.
        /// </summary>
        protected internal static readonly InstanceHolder117 SecondInstance;
    }
    internal sealed class InstanceHolder118
    {
        protected internal static readonly InstanceHolder118 Instance;
    }
    internal sealed class InstanceHolder119
    {
        protected internal static readonly InstanceHolder119 Instance;
    }
    internal sealed class InstanceHolder120
    {
        protected internal static readonly InstanceHolder120 Instance;
    }
    internal sealed class InstanceHolder121
    {
        protected internal static readonly InstanceHolder121 Instance;
        /// <summary>
        /// Holds null, so calling a member through it, such as
        /// InstanceHolder121.SecondInstance.GetHashCode(), throws NullReferenceException. The
        /// null-conditional form SecondInstance?.GetHashCode() yields a null int? instead.
        /// </summary>
        internal static readonly InstanceHolder121 SecondInstance;
    }
    internal sealed class InstanceHolder122
    {
        protected internal static readonly InstanceHolder122 Instance;
    }
    internal sealed class InstanceHolder123
    {
        protected internal static readonly InstanceHolder123 Instance;
    }
    internal sealed class InstanceHolder124
    {
        protected internal static readonly InstanceHolder124 Instance;
    }
    internal sealed class InstanceHolder125
    {
        protected internal static readonly InstanceHolder125 Instance;
    }
    internal sealed class InstanceHolder126
    {
        internal static readonly InstanceHolder126 Instance;
    }
    internal sealed class InstanceHolder127
    {
        protected internal static readonly InstanceHolder127 Instance;
    }
    internal sealed class InstanceHolder128
    {
        protected internal static readonly InstanceHolder128 Instance;
        /// <summary>
        /// Second null field. The class overloads no == operator, so InstanceHolder128.Instance ==
        /// InstanceHolder128.SecondInstance compares references and is true because both are null.
        /// </summary>
        internal static readonly InstanceHolder128 SecondInstance;
    }
    internal sealed class InstanceHolder129
    {
        internal static readonly InstanceHolder129 Instance;
    }
    internal sealed class InstanceHolder130
    {
        protected internal static readonly InstanceHolder130 Instance;
    }
    internal sealed class InstanceHolder131
    {
        protected internal static readonly InstanceHolder131 Instance;
    }
    internal sealed class InstanceHolder132
    {
        protected internal static readonly InstanceHolder132 Instance;
    }
    /// <summary>
    /// Describes the view contract as a viewport given by a left/top origin and a scale, a
    /// rectangle given by four edges, two setting hooks, and per-line and per-character metrics.
    /// All geometry is float except the line index. The interface fixes no units, no call order and
    /// no range checks, so each implementation decides what negative, zero or NaN arguments do.
    /// </summary>
    internal interface ITextEditorView
    {
        /// <summary>
        /// Carries x, y and scale together in one call. The view getters below have no setters, so
        /// any change to those values has to come through a method such as this one. The contract
        /// does not say whether a scale of zero or below is accepted.
        /// </summary>
        void UpdateView(float x, float y, float scale);

        /// <summary>
        /// Read-only, and matched by name to UpdateView's x. A caller that passes x = 10 and then
        /// reads ViewLeft gets whatever the implementation stored, which the contract does not pin
        /// to 10.
        /// </summary>
        float ViewLeft { get; }

        /// <summary>
        /// Vertical counterpart of ViewLeft, matched to UpdateView's y. The interface does not say
        /// whether y grows downward or upward, so the sign convention comes from the
        /// implementation.
        /// </summary>
        float ViewTop { get; }

        /// <summary>
        /// Matched by name to UpdateView's scale. The contract does not state that ToViewUnits
        /// multiplies by this value, so code that multiplies by ViewScale itself and code that
        /// calls ToViewUnits may disagree for some implementation.
        /// </summary>
        float ViewScale { get; }

        /// <summary>
        /// Exposed apart from ViewScale, with no setter and no parameter in UpdateView, so this
        /// interface offers no way to change it. Whether a ViewScale of 2 implies a ZoomFactor of
        /// 2, or any other relation, is left to the implementation.
        /// </summary>
        float ZoomFactor { get; }

        /// <summary>
        /// Takes no arguments and returns nothing, so a caller cannot learn from the call whether
        /// or when drawing happened. The interface does not say whether UpdateView or SetBounds
        /// redraw on their own, so code needing fresh output after either cannot rely on that.
        /// </summary>
        void Redraw();

        /// <summary>
        /// First of four read-only edge getters that mirror the argument order of SetBounds and
        /// ExtendBounds: left, top, right, bottom. Nothing guarantees BoundsLeft &lt;= BoundsRight,
        /// so a width computed as BoundsRight - BoundsLeft can be negative if an implementation
        /// allows reversed edges.
        /// </summary>
        float BoundsLeft { get; }

        /// <summary>
        /// Top edge, paired with BoundsBottom for height. Top 10 and bottom 250 give a height of
        /// 240 on a downward-growing axis, but the axis direction is not fixed here.
        /// </summary>
        float BoundsTop { get; }

        /// <summary>
        /// Right edge, matching the third argument of SetBounds and ExtendBounds.
        /// </summary>
        float BoundsRight { get; }

        /// <summary>
        /// Bottom edge, the fourth value in both bound-taking methods. The interface declares no
        /// locking, so reading the four getters one after another yields a consistent rectangle
        /// only if no other caller changes the bounds in between.
        /// </summary>
        float BoundsBottom { get; }

        /// <summary>
        /// Takes all four edges in one call, in the same order the getters read them back. No
        /// validation is declared, so left 100 with right 50 is not rejected by the contract.
        /// </summary>
        void SetBounds(float left, float top, float right, float bottom);

        /// <summary>
        /// Has exactly the same signature as SetBounds, so a call sent to the wrong one still
        /// compiles. The contract gives no rule for how these four values combine with the current
        /// bounds.
        /// </summary>
        void ExtendBounds(float left, float top, float right, float bottom);

        /// <summary>
        /// Accepts a CursorSetting as one object rather than as separate values. The interface says
        /// nothing about null, so a caller passing null depends on the implementation's handling.
        /// </summary>
        void ApplyCursorSetting(CursorSetting setting);

        /// <summary>
        /// Counterpart of ApplyCursorSetting for a VariableSetting, with the same single-object
        /// shape. It likewise declares no null or validation rule.
        /// </summary>
        void ApplyVariableSetting(VariableSetting setting);

        /// <summary>
        /// Maps an integer line index to a float offset, with no range set for index. Whether 0 is
        /// the first line, and what a negative or too-large index returns or throws, depend on the
        /// implementation. The contract does not require GetLineOffset(n) to equal n times
        /// LineHeight.
        /// </summary>
        float GetLineOffset(int index);

        /// <summary>
        /// The only unit conversion declared, taking one float and returning one. No inverse is
        /// offered, so code that needs to go from view units back to the other space must compute
        /// that itself.
        /// </summary>
        float ToViewUnits(float value);

        /// <summary>
        /// A single height with no index parameter, so the contract exposes one value for all
        /// lines, even where GetLineOffset might space them differently.
        /// </summary>
        float LineHeight { get; }

        /// <summary>
        /// One width with no character argument, which fits fixed-width layout: a 12-character run
        /// at width 7.5 spans 90 units. The interface states no unit and does not promise that this
        /// width matches what DrawCharacters renders.
        /// </summary>
        float CharacterWidth { get; }

    }
    /// <summary>
    /// Resumes the holder series after ITextEditorView. The interface and the holders do not refer
    /// to each other, so their relative placement within the namespace has no effect.
    /// </summary>
    internal sealed class InstanceHolder133
    {
        internal static readonly InstanceHolder133 Instance;
    }
    internal sealed class InstanceHolder134
    {
        protected internal static readonly InstanceHolder134 Instance;
        /// <summary>
        /// Both fields are null, so new[] { InstanceHolder134.Instance,
        /// InstanceHolder134.SecondInstance } gives an array of length 2 whose elements are both
        /// null, not an empty array.
        /// </summary>
        internal static readonly InstanceHolder134 SecondInstance;
    }
    internal sealed class InstanceHolder135
    {
        internal static readonly InstanceHolder135 Instance;
    }
    internal sealed class InstanceHolder136
    {
        internal static readonly InstanceHolder136 Instance;
    }
    internal sealed class InstanceHolder137
    {
        protected internal static readonly InstanceHolder137 Instance;
    }
    internal sealed class InstanceHolder138
    {
        protected internal static readonly InstanceHolder138 Instance;
    }
    internal sealed class InstanceHolder139
    {
        protected internal static readonly InstanceHolder139 Instance;
    }
    internal sealed class InstanceHolder140
    {
        protected internal static readonly InstanceHolder140 Instance;
        /// <summary>
        /// object.Equals(InstanceHolder140.Instance, InstanceHolder140.SecondInstance) returns true
        /// through its both-null check, without calling any instance Equals.
        /// </summary>
        internal static readonly InstanceHolder140 SecondInstance;
    }
    internal sealed class InstanceHolder141
    {
        protected internal static readonly InstanceHolder141 Instance;
    }
    internal sealed class InstanceHolder142
    {
        protected internal static readonly InstanceHolder142 Instance;
    }
    internal sealed class InstanceHolder143
    {
        internal static readonly InstanceHolder143 Instance;
    }
    internal sealed class InstanceHolder144
    {
        protected internal static readonly InstanceHolder144 Instance;
    }
    internal sealed class InstanceHolder145
    {
        internal static readonly InstanceHolder145 Instance;
    }
    internal sealed class InstanceHolder146
    {
        protected internal static readonly InstanceHolder146 Instance;
    }
    internal sealed class InstanceHolder147
    {
        protected internal static readonly InstanceHolder147 Instance;
    }
    internal sealed class InstanceHolder148
    {
        internal static readonly InstanceHolder148 Instance;
    }
    internal sealed class InstanceHolder149
    {
        internal static readonly InstanceHolder149 Instance;
    }
    internal sealed class InstanceHolder150
    {
        internal static readonly InstanceHolder150 Instance;
    }
    internal sealed class InstanceHolder151
    {
        protected internal static readonly InstanceHolder151 Instance;
    }
    internal sealed class InstanceHolder152
    {
        protected internal static readonly InstanceHolder152 Instance;
    }
    internal sealed class InstanceHolder153
    {
        protected internal static readonly InstanceHolder153 Instance;
    }
    internal sealed class InstanceHolder154
    {
        internal static readonly InstanceHolder154 Instance;
    }
    internal sealed class InstanceHolder155
    {
        protected internal static readonly InstanceHolder155 Instance;
    }
    internal sealed class InstanceHolder156
    {
        protected internal static readonly InstanceHolder156 Instance;
    }
    internal sealed class InstanceHolder157
    {
        internal static readonly InstanceHolder157 Instance;
        /// <summary>
        /// Instance is internal and SecondInstance protected internal. A switch on either field
        /// takes a case null arm, while an arm such as case InstanceHolder157 h does not match.
        /// </summary>
        protected internal static readonly InstanceHolder157 SecondInstance;
    }
    internal sealed class InstanceHolder158
    {
        protected internal static readonly InstanceHolder158 Instance;
    }
    internal sealed class InstanceHolder159
    {
        internal static readonly InstanceHolder159 Instance;
    }
    internal sealed class InstanceHolder160
    {
        protected internal static readonly InstanceHolder160 Instance;
    }
    internal sealed class InstanceHolder161
    {
        internal static readonly InstanceHolder161 Instance;
    }
    internal sealed class InstanceHolder162
    {
        internal static readonly InstanceHolder162 Instance;
    }
    internal sealed class InstanceHolder163
    {
        internal static readonly InstanceHolder163 Instance;
    }
    internal sealed class InstanceHolder164
    {
        internal static readonly InstanceHolder164 Instance;
    }
    internal sealed class InstanceHolder165
    {
        protected internal static readonly InstanceHolder165 Instance;
    }
    internal sealed class InstanceHolder166
    {
        protected internal static readonly InstanceHolder166 Instance;
    }
    internal sealed class InstanceHolder167
    {
        protected internal static readonly InstanceHolder167 Instance;
    }
    internal sealed class InstanceHolder168
    {
        protected internal static readonly InstanceHolder168 Instance;
    }
    internal sealed class InstanceHolder169
    {
        protected internal static readonly InstanceHolder169 Instance;
    }
    internal sealed class InstanceHolder170
    {
        protected internal static readonly InstanceHolder170 Instance;
    }
    internal sealed class InstanceHolder171
    {
        protected internal static readonly InstanceHolder171 Instance;
    }
    internal sealed class InstanceHolder172
    {
        protected internal static readonly InstanceHolder172 Instance;
    }
    internal sealed class InstanceHolder173
    {
        protected internal static readonly InstanceHolder173 Instance;
    }
    internal sealed class InstanceHolder174
    {
        protected internal static readonly InstanceHolder174 Instance;
    }
    internal sealed class InstanceHolder175
    {
        protected internal static readonly InstanceHolder175 Instance;
    }
    internal sealed class InstanceHolder176
    {
        internal static readonly InstanceHolder176 Instance;
    }
    internal sealed class InstanceHolder177
    {
        internal static readonly InstanceHolder177 Instance;
    }
    internal sealed class InstanceHolder178
    {
        protected internal static readonly InstanceHolder178 Instance;
    }
    internal sealed class InstanceHolder179
    {
        protected internal static readonly InstanceHolder179 Instance;
    }
    internal sealed class InstanceHolder180
    {
        protected internal static readonly InstanceHolder180 Instance;
    }
    internal sealed class InstanceHolder181
    {
        internal static readonly InstanceHolder181 Instance;
    }
    internal sealed class InstanceHolder182
    {
        protected internal static readonly InstanceHolder182 Instance;
    }
    internal sealed class InstanceHolder183
    {
        protected internal static readonly InstanceHolder183 Instance;
    }
    internal sealed class InstanceHolder184
    {
        internal static readonly InstanceHolder184 Instance;
    }
    internal sealed class InstanceHolder185
    {
        protected internal static readonly InstanceHolder185 Instance;
    }
    internal sealed class InstanceHolder186
    {
        internal static readonly InstanceHolder186 Instance;
    }
    internal sealed class InstanceHolder187
    {
        protected internal static readonly InstanceHolder187 Instance;
    }
    internal sealed class InstanceHolder188
    {
        protected internal static readonly InstanceHolder188 Instance;
    }
    internal sealed class InstanceHolder189
    {
        internal static readonly InstanceHolder189 Instance;
    }
    internal sealed class InstanceHolder190
    {
        internal static readonly InstanceHolder190 Instance;
    }
    internal sealed class InstanceHolder191
    {
        internal static readonly InstanceHolder191 Instance;
    }
    internal sealed class InstanceHolder192
    {
        protected internal static readonly InstanceHolder192 Instance;
    }
    internal sealed class InstanceHolder193
    {
        protected internal static readonly InstanceHolder193 Instance;
    }
    internal sealed class InstanceHolder194
    {
        internal static readonly InstanceHolder194 Instance;
    }
    internal sealed class InstanceHolder195
    {
        protected internal static readonly InstanceHolder195 Instance;
    }
    internal sealed class InstanceHolder196
    {
        internal static readonly InstanceHolder196 Instance;
    }
    internal sealed class InstanceHolder197
    {
        internal static readonly InstanceHolder197 Instance;
    }
    internal sealed class InstanceHolder198
    {
        internal static readonly InstanceHolder198 Instance;
    }
    internal sealed class InstanceHolder199
    {
        internal static readonly InstanceHolder199 Instance;
    }
    internal sealed class InstanceHolder200
    {
        protected internal static readonly InstanceHolder200 Instance;
    }
    internal sealed class InstanceHolder201
    {
        protected internal static readonly InstanceHolder201 Instance;
    }
    internal sealed class InstanceHolder202
    {
        protected internal static readonly InstanceHolder202 Instance;
    }
    internal sealed class InstanceHolder203
    {
        internal static readonly InstanceHolder203 Instance;
    }
    internal sealed class InstanceHolder204
    {
        protected internal static readonly InstanceHolder204 Instance;
    }
    internal sealed class InstanceHolder205
    {
        protected internal static readonly InstanceHolder205 Instance;
        /// <summary>
        /// Calling InstanceHolder205.SecondInstance.GetType() throws NullReferenceException because
        /// there is no object to ask. typeof(InstanceHolder205) gives the type without touching
        /// either field.
        /// </summary>
        internal static readonly InstanceHolder205 SecondInstance;
    }
    internal sealed class InstanceHolder206
    {
        internal static readonly InstanceHolder206 Instance;
    }
    internal sealed class InstanceHolder207
    {
        protected internal static readonly InstanceHolder207 Instance;
    }
    internal sealed class InstanceHolder208
    {
        protected internal static readonly InstanceHolder208 Instance;
    }
    internal sealed class InstanceHolder209
    {
        internal static readonly InstanceHolder209 Instance;
    }
    internal sealed class InstanceHolder210
    {
        protected internal static readonly InstanceHolder210 Instance;
    }
    internal sealed class InstanceHolder211
    {
        internal static readonly InstanceHolder211 Instance;
    }
    internal sealed class InstanceHolder212
    {
        internal static readonly InstanceHolder212 Instance;
    }
    internal sealed class InstanceHolder213
    {
        protected internal static readonly InstanceHolder213 Instance;
    }
    internal sealed class InstanceHolder214
    {
        protected internal static readonly InstanceHolder214 Instance;
    }
    internal sealed class InstanceHolder215
    {
        protected internal static readonly InstanceHolder215 Instance;
    }
    internal sealed class InstanceHolder216
    {
        protected internal static readonly InstanceHolder216 Instance;
    }
    internal sealed class InstanceHolder217
    {
        protected internal static readonly InstanceHolder217 Instance;
    }
    internal sealed class InstanceHolder218
    {
        internal static readonly InstanceHolder218 Instance;
    }
    internal sealed class InstanceHolder219
    {
        internal static readonly InstanceHolder219 Instance;
    }
    internal sealed class InstanceHolder220
    {
        protected internal static readonly InstanceHolder220 Instance;
    }
    internal sealed class InstanceHolder221
    {
        protected internal static readonly InstanceHolder221 Instance;
    }
    internal sealed class InstanceHolder222
    {
        protected internal static readonly InstanceHolder222 Instance;
    }
    internal sealed class InstanceHolder223
    {
        protected internal static readonly InstanceHolder223 Instance;
    }
    internal sealed class InstanceHolder224
    {
        protected internal static readonly InstanceHolder224 Instance;
    }
    internal sealed class InstanceHolder225
    {
        internal static readonly InstanceHolder225 Instance;
    }
    internal sealed class InstanceHolder226
    {
        internal static readonly InstanceHolder226 Instance;
    }
    internal sealed class InstanceHolder227
    {
        protected internal static readonly InstanceHolder227 Instance;
    }
    internal sealed class InstanceHolder228
    {
        protected internal static readonly InstanceHolder228 Instance;
    }
    internal sealed class InstanceHolder229
    {
        protected internal static readonly InstanceHolder229 Instance;
    }
    internal sealed class InstanceHolder230
    {
        protected internal static readonly InstanceHolder230 Instance;
    }
    internal sealed class InstanceHolder231
    {
        protected internal static readonly InstanceHolder231 Instance;
    }
    internal sealed class InstanceHolder232
    {
        internal static readonly InstanceHolder232 Instance;
    }
    internal sealed class InstanceHolder233
    {
        protected internal static readonly InstanceHolder233 Instance;
    }
    internal sealed class InstanceHolder234
    {
        protected internal static readonly InstanceHolder234 Instance;
    }
    internal sealed class InstanceHolder235
    {
        internal static readonly InstanceHolder235 Instance;
    }
    internal sealed class InstanceHolder236
    {
        /// <summary>
        /// new InstanceHolder236() == InstanceHolder236.Instance is false. The new object is a real
        /// reference while the field is null, and no equality operator is overloaded.
        /// </summary>
        protected internal static readonly InstanceHolder236 Instance;
    }
    internal sealed class InstanceHolder237
    {
        protected internal static readonly InstanceHolder237 Instance;
    }
    internal sealed class InstanceHolder238
    {
        protected internal static readonly InstanceHolder238 Instance;
    }
    internal sealed class InstanceHolder239
    {
        internal static readonly InstanceHolder239 Instance;
    }
    internal sealed class InstanceHolder240
    {
        internal static readonly InstanceHolder240 Instance;
    }
    internal sealed class InstanceHolder241
    {
        internal static readonly InstanceHolder241 Instance;
    }
    internal sealed class InstanceHolder242
    {
        protected internal static readonly InstanceHolder242 Instance;
    }
    internal sealed class InstanceHolder243
    {
        protected internal static readonly InstanceHolder243 Instance;
    }
    internal sealed class InstanceHolder244
    {
        protected internal static readonly InstanceHolder244 Instance;
    }
    internal sealed class InstanceHolder245
    {
        protected internal static readonly InstanceHolder245 Instance;
    }
    internal sealed class InstanceHolder246
    {
        protected internal static readonly InstanceHolder246 Instance;
    }
    internal sealed class InstanceHolder247
    {
        internal static readonly InstanceHolder247 Instance;
    }
    internal sealed class InstanceHolder248
    {
        protected internal static readonly InstanceHolder248 Instance;
    }
    internal sealed class InstanceHolder249
    {
        protected internal static readonly InstanceHolder249 Instance;
    }
    internal sealed class InstanceHolder250
    {
        protected internal static readonly InstanceHolder250 Instance;
        /// <summary>
        /// Reading this field has no side effect beyond returning null, since the class declares no
        /// field initializers or static constructor for type initialization to run.
        /// </summary>
        internal static readonly InstanceHolder250 SecondInstance;
    }
    internal sealed class InstanceHolder251
    {
        internal static readonly InstanceHolder251 Instance;
    }
    internal sealed class InstanceHolder252
    {
        internal static readonly InstanceHolder252 Instance;
    }
    internal sealed class InstanceHolder253
    {
        protected internal static readonly InstanceHolder253 Instance;
    }
    internal sealed class InstanceHolder254
    {
        internal static readonly InstanceHolder254 Instance;
    }
    internal sealed class InstanceHolder255
    {
        protected internal static readonly InstanceHolder255 Instance;
    }
    internal sealed class InstanceHolder256
    {
        protected internal static readonly InstanceHolder256 Instance;
    }
    internal sealed class InstanceHolder257
    {
        internal static readonly InstanceHolder257 Instance;
    }
    internal sealed class InstanceHolder258
    {
        internal static readonly InstanceHolder258 Instance;
    }
    internal sealed class InstanceHolder259
    {
        protected internal static readonly InstanceHolder259 Instance;
    }
    internal sealed class InstanceHolder260
    {
        internal static readonly InstanceHolder260 Instance;
    }
    internal sealed class InstanceHolder261
    {
        protected internal static readonly InstanceHolder261 Instance;
    }
    internal sealed class InstanceHolder262
    {
        protected internal static readonly InstanceHolder262 Instance;
    }
    internal sealed class InstanceHolder263
    {
        protected internal static readonly InstanceHolder263 Instance;
    }
    internal sealed class InstanceHolder264
    {
        protected internal static readonly InstanceHolder264 Instance;
    }
    internal sealed class InstanceHolder265
    {
        protected internal static readonly InstanceHolder265 Instance;
    }
    internal sealed class InstanceHolder266
    {
        internal static readonly InstanceHolder266 Instance;
    }
    internal sealed class InstanceHolder267
    {
        protected internal static readonly InstanceHolder267 Instance;
    }
    internal sealed class InstanceHolder268
    {
        protected internal static readonly InstanceHolder268 Instance;
    }
    internal sealed class InstanceHolder269
    {
        protected internal static readonly InstanceHolder269 Instance;
    }
    internal sealed class InstanceHolder270
    {
        protected internal static readonly InstanceHolder270 Instance;
    }
    internal sealed class InstanceHolder271
    {
        protected internal static readonly InstanceHolder271 Instance;
    }
    internal sealed class InstanceHolder272
    {
        protected internal static readonly InstanceHolder272 Instance;
    }
    internal sealed class InstanceHolder273
    {
        protected internal static readonly InstanceHolder273 Instance;
    }
    internal sealed class InstanceHolder274
    {
        protected internal static readonly InstanceHolder274 Instance;
    }
    internal sealed class InstanceHolder275
    {
        internal static readonly InstanceHolder275 Instance;
    }
    internal sealed class InstanceHolder276
    {
        internal static readonly InstanceHolder276 Instance;
    }
    internal sealed class InstanceHolder277
    {
        internal static readonly InstanceHolder277 Instance;
    }
    internal sealed class InstanceHolder278
    {
        protected internal static readonly InstanceHolder278 Instance;
    }
    internal sealed class InstanceHolder279
    {
        protected internal static readonly InstanceHolder279 Instance;
    }
    internal sealed class InstanceHolder280
    {
        protected internal static readonly InstanceHolder280 Instance;
    }
    internal sealed class InstanceHolder281
    {
        protected internal static readonly InstanceHolder281 Instance;
    }
    internal sealed class InstanceHolder282
    {
        protected internal static readonly InstanceHolder282 Instance;
    }
    internal sealed class InstanceHolder283
    {
        protected internal static readonly InstanceHolder283 Instance;
    }
    internal sealed class InstanceHolder284
    {
        protected internal static readonly InstanceHolder284 Instance;
    }
    internal sealed class InstanceHolder285
    {
        protected internal static readonly InstanceHolder285 Instance;
    }
    internal sealed class InstanceHolder286
    {
        protected internal static readonly InstanceHolder286 Instance;
    }
    internal sealed class InstanceHolder287
    {
        protected internal static readonly InstanceHolder287 Instance;
        /// <summary>
        /// With this field and Instance both null, a List&lt;InstanceHolder287&gt; holding the two
        /// has Count 2, and IndexOf(null) returns 0. Unlike HashSet, List keeps duplicates.
        /// </summary>
        internal static readonly InstanceHolder287 SecondInstance;
    }
    internal sealed class InstanceHolder288
    {
        protected internal static readonly InstanceHolder288 Instance;
    }
    internal sealed class InstanceHolder289
    {
        protected internal static readonly InstanceHolder289 Instance;
    }
    internal sealed class InstanceHolder290
    {
        protected internal static readonly InstanceHolder290 Instance;
    }
    internal sealed class InstanceHolder291
    {
        protected internal static readonly InstanceHolder291 Instance;
    }
    /// <summary>
    /// Lists the drawing operations a text editor backend supplies: three primitive draws that each
    /// name a target layer, begin and end calls for frames and layers, and Flush, Reset and Clear.
    /// Draws and the layer calls share the same int layer numbers. The interface does not enforce
    /// that draws happen between matching Begin and End calls.
    /// </summary>
    internal interface ITextEditorRenderer
    {
        /// <summary>
        /// Takes an origin and a size rather than two corners, unlike DrawLine. A box from (10, 20)
        /// to (110, 70) is passed as x 10, y 20, width 100, height 50. Negative sizes are not
        /// excluded by the contract.
        /// </summary>
        void DrawBox(int layer, float x, float y, float width, float height);

        /// <summary>
        /// Takes characters as an int array rather than a string, so it can carry values above
        /// 65535 that a single char cannot. There is no position parameter, so this call does not
        /// give the draw location. What a null or empty array does is not fixed by the interface.
        /// </summary>
        void DrawCharacters(int layer, int[ ] characters, float size);

        /// <summary>
        /// Uses two endpoints. A zero-length line, with start equal to end, is a valid call as far
        /// as the signature goes.
        /// </summary>
        void DrawLine(int layer, float startX, float startY, float endX, float endY);

        /// <summary>
        /// Takes the same kind of int that the draws use to pick a layer. The contract sets no
        /// range, so whether negative or very large layer numbers are accepted is up to the
        /// implementation.
        /// </summary>
        void BeginLayer(int layer);

        /// <summary>
        /// Paired by name with EndFrame, and neither takes arguments. A nested BeginFrame therefore
        /// looks the same as a first one, and the interface says nothing about nesting.
        /// </summary>
        void BeginFrame();

        /// <summary>
        /// Declared apart from Flush, so the contract states neither that ending a frame pushes
        /// output out nor that Flush is needed afterwards.
        /// </summary>
        void EndFrame();

        /// <summary>
        /// Has no arguments and no result, so a caller cannot learn from it whether anything was
        /// pending.
        /// </summary>
        void Flush();

        /// <summary>
        /// Takes the layer number, so an implementation can check it against the one given to
        /// BeginLayer, for example BeginLayer(2) followed by EndLayer(3). The contract does not
        /// require that check, and the order in which members are declared carries no meaning in
        /// C#.
        /// </summary>
        void EndLayer(int layer);

        /// <summary>
        /// Has the same no-argument signature as Clear, so the two can be swapped by mistake
        /// without a compile error. The interface does not state what each one discards.
        /// </summary>
        void Reset();

        /// <summary>
        /// The interface sets no order between Clear and BeginFrame, so whether clearing inside an
        /// open frame is allowed depends on the implementation.
        /// </summary>
        void Clear();

    }
    internal sealed class InstanceHolder292
    {
        internal static readonly InstanceHolder292 Instance;
        /// <summary>
        /// Here the internal field comes first and the protected internal one second. The
        /// declaration order of static fields matters only for their initializers, and with none
        /// here the order has no effect.
        /// </summary>
        protected internal static readonly InstanceHolder292 SecondInstance;
    }
    internal sealed class InstanceHolder293
    {
        protected internal static readonly InstanceHolder293 Instance;
        /// <summary>
        /// Null alongside Instance, so the pattern is null is true for each field of this holder
        /// and is not null is false. A guard written with is not null skips its body for these
        /// fields.
        /// </summary>
        internal static readonly InstanceHolder293 SecondInstance;
    }
    internal sealed class InstanceHolder294
    {
        internal static readonly InstanceHolder294 Instance;
    }
    internal sealed class InstanceHolder295
    {
        protected internal static readonly InstanceHolder295 Instance;
    }
    internal sealed class InstanceHolder296
    {
        protected internal static readonly InstanceHolder296 Instance;
    }
    internal sealed class InstanceHolder297
    {
        protected internal static readonly InstanceHolder297 Instance;
    }
    internal sealed class InstanceHolder298
    {
        protected internal static readonly InstanceHolder298 Instance;
    }
    internal sealed class InstanceHolder299
    {
        protected internal static readonly InstanceHolder299 Instance;
        /// <summary>
        /// Compared with EqualityComparer&lt;InstanceHolder299&gt;.Default, this field and Instance
        /// are equal, because the default comparer treats two null references as equal without
        /// calling an instance method.
        /// </summary>
        internal static readonly InstanceHolder299 SecondInstance;
    }
    internal sealed class InstanceHolder300
    {
        internal static readonly InstanceHolder300 Instance;
    }
    internal sealed class InstanceHolder301
    {
        protected internal static readonly InstanceHolder301 Instance;
    }
    internal sealed class InstanceHolder302
    {
        internal static readonly InstanceHolder302 Instance;
    }
    internal sealed class InstanceHolder303
    {
        protected internal static readonly InstanceHolder303 Instance;
    }
    internal sealed class InstanceHolder304
    {
        protected internal static readonly InstanceHolder304 Instance;
    }
    internal sealed class InstanceHolder305
    {
        internal static readonly InstanceHolder305 Instance;
    }
    internal sealed class InstanceHolder306
    {
        internal static readonly InstanceHolder306 Instance;
    }
    internal sealed class InstanceHolder307
    {
        protected internal static readonly InstanceHolder307 Instance;
    }
    internal sealed class InstanceHolder308
    {
        internal static readonly InstanceHolder308 Instance;
    }
    internal sealed class InstanceHolder309
    {
        protected internal static readonly InstanceHolder309 Instance;
    }
    internal sealed class InstanceHolder310
    {
        internal static readonly InstanceHolder310 Instance;
    }
    internal sealed class InstanceHolder311
    {
        protected internal static readonly InstanceHolder311 Instance;
    }
    internal sealed class InstanceHolder312
    {
        protected internal static readonly InstanceHolder312 Instance;
    }
    internal sealed class InstanceHolder313
    {
        protected internal static readonly InstanceHolder313 Instance;
    }
    internal sealed class InstanceHolder314
    {
        protected internal static readonly InstanceHolder314 Instance;
    }
    internal sealed class InstanceHolder315
    {
        internal static readonly InstanceHolder315 Instance;
    }
    internal sealed class InstanceHolder316
    {
        internal static readonly InstanceHolder316 Instance;
        /// <summary>
        /// Internal first and protected internal second, like InstanceHolder044 and
        /// InstanceHolder292. ReferenceEquals against a fresh new InstanceHolder316() is false for
        /// both fields, since neither points at any object.
        /// </summary>
        protected internal static readonly InstanceHolder316 SecondInstance;
    }
    internal sealed class InstanceHolder317
    {
        protected internal static readonly InstanceHolder317 Instance;
    }
    internal sealed class InstanceHolder318
    {
        internal static readonly InstanceHolder318 Instance;
    }
    internal sealed class InstanceHolder319
    {
        protected internal static readonly InstanceHolder319 Instance;
    }
    internal sealed class InstanceHolder320
    {
        protected internal static readonly InstanceHolder320 Instance;
    }
    internal sealed class InstanceHolder321
    {
        internal static readonly InstanceHolder321 Instance;
    }
    internal sealed class InstanceHolder322
    {
        internal static readonly InstanceHolder322 Instance;
    }
    internal sealed class InstanceHolder323
    {
        internal static readonly InstanceHolder323 Instance;
    }
    internal sealed class InstanceHolder324
    {
        protected internal static readonly InstanceHolder324 Instance;
    }
    internal sealed class InstanceHolder325
    {
        internal static readonly InstanceHolder325 Instance;
    }
    internal sealed class InstanceHolder326
    {
        protected internal static readonly InstanceHolder326 Instance;
    }
    internal sealed class InstanceHolder327
    {
        internal static readonly InstanceHolder327 Instance;
    }
    /// <summary>
    /// Has the same parameters and void return as System.EventHandler but is a distinct delegate
    /// type. A method such as void OnChanged(object s, EventArgs e) binds to either, but an
    /// existing EventHandler instance must be wrapped, as new TextEditorEventHandler(handler), to
    /// be assigned here. A field-like event of this type is null until its first subscriber, so
    /// raising it takes a form like Changed?.Invoke(this, EventArgs.Empty).
    /// </summary>
    internal delegate void TextEditorEventHandler(object sender, EventArgs e);
    /// <summary>
    /// Follows the delegate in the file but does not refer to it, like every other holder.
    /// </summary>
    internal sealed class InstanceHolder328
    {
        protected internal static readonly InstanceHolder328 Instance;
    }
    internal sealed class InstanceHolder329
    {
        internal static readonly InstanceHolder329 Instance;
    }
    internal sealed class InstanceHolder330
    {
        internal static readonly InstanceHolder330 Instance;
    }
    internal sealed class InstanceHolder331
    {
        protected internal static readonly InstanceHolder331 Instance;
    }
    internal sealed class InstanceHolder332
    {
        protected internal static readonly InstanceHolder332 Instance;
    }
    internal sealed class InstanceHolder333
    {
        protected internal static readonly InstanceHolder333 Instance;
    }
    internal sealed class InstanceHolder334
    {
        internal static readonly InstanceHolder334 Instance;
    }
    internal sealed class InstanceHolder335
    {
        protected internal static readonly InstanceHolder335 Instance;
    }
    internal sealed class InstanceHolder336
    {
        internal static readonly InstanceHolder336 Instance;
    }
    internal sealed class InstanceHolder337
    {
        protected internal static readonly InstanceHolder337 Instance;
    }
    internal sealed class InstanceHolder338
    {
        internal static readonly InstanceHolder338 Instance;
    }
    internal sealed class InstanceHolder339
    {
        internal static readonly InstanceHolder339 Instance;
    }
    internal sealed class InstanceHolder340
    {
        protected internal static readonly InstanceHolder340 Instance;
    }
    internal sealed class InstanceHolder341
    {
        protected internal static readonly InstanceHolder341 Instance;
    }
    internal sealed class InstanceHolder342
    {
        protected internal static readonly InstanceHolder342 Instance;
    }
    internal sealed class InstanceHolder343
    {
        internal static readonly InstanceHolder343 Instance;
    }
    internal sealed class InstanceHolder344
    {
        protected internal static readonly InstanceHolder344 Instance;
    }
    internal sealed class InstanceHolder345
    {
        internal static readonly InstanceHolder345 Instance;
    }
    internal sealed class InstanceHolder346
    {
        protected internal static readonly InstanceHolder346 Instance;
    }
    internal sealed class InstanceHolder347
    {
        internal static readonly InstanceHolder347 Instance;
    }
    internal sealed class InstanceHolder348
    {
        protected internal static readonly InstanceHolder348 Instance;
    }
    internal sealed class InstanceHolder349
    {
        internal static readonly InstanceHolder349 Instance;
    }
    internal sealed class InstanceHolder350
    {
        internal static readonly InstanceHolder350 Instance;
    }
    internal sealed class InstanceHolder351
    {
        internal static readonly InstanceHolder351 Instance;
        /// <summary>
        /// SecondInstance as InstanceHolder351 gives null without throwing. A direct cast
        /// (InstanceHolder351)(object)SecondInstance also gives null, since casting null to a
        /// reference type succeeds.
        /// </summary>
        protected internal static readonly InstanceHolder351 SecondInstance;
    }
    internal sealed class InstanceHolder352
    {
        protected internal static readonly InstanceHolder352 Instance;
    }
    internal sealed class InstanceHolder353
    {
        internal static readonly InstanceHolder353 Instance;
    }
    internal sealed class InstanceHolder354
    {
        protected internal static readonly InstanceHolder354 Instance;
    }
    internal sealed class InstanceHolder355
    {
        protected internal static readonly InstanceHolder355 Instance;
    }
    internal sealed class InstanceHolder356
    {
        protected internal static readonly InstanceHolder356 Instance;
    }
    internal sealed class InstanceHolder357
    {
        internal static readonly InstanceHolder357 Instance;
    }
    internal sealed class InstanceHolder358
    {
        internal static readonly InstanceHolder358 Instance;
    }
    internal sealed class InstanceHolder359
    {
        protected internal static readonly InstanceHolder359 Instance;
    }
    internal sealed class InstanceHolder360
    {
        protected internal static readonly InstanceHolder360 Instance;
    }
    internal sealed class InstanceHolder361
    {
        internal static readonly InstanceHolder361 Instance;
    }
    internal sealed class InstanceHolder362
    {
        protected internal static readonly InstanceHolder362 Instance;
    }
    internal sealed class InstanceHolder363
    {
        internal static readonly InstanceHolder363 Instance;
    }
    internal sealed class InstanceHolder364
    {
        internal static readonly InstanceHolder364 Instance;
        /// <summary>
        /// With both fields null, an expression such as SecondInstance != null ? SecondInstance :
        /// Instance picks Instance and so still produces null.
        /// </summary>
        protected internal static readonly InstanceHolder364 SecondInstance;
    }
    internal sealed class InstanceHolder365
    {
        internal static readonly InstanceHolder365 Instance;
    }
    internal sealed class InstanceHolder366
    {
        protected internal static readonly InstanceHolder366 Instance;
    }
    internal sealed class InstanceHolder367
    {
        protected internal static readonly InstanceHolder367 Instance;
    }
    internal sealed class InstanceHolder368
    {
        protected internal static readonly InstanceHolder368 Instance;
    }
    internal sealed class InstanceHolder369
    {
        internal static readonly InstanceHolder369 Instance;
    }
    internal sealed class InstanceHolder370
    {
        internal static readonly InstanceHolder370 Instance;
    }
    internal sealed class InstanceHolder371
    {
        internal static readonly InstanceHolder371 Instance;
    }
    internal sealed class InstanceHolder372
    {
        internal static readonly InstanceHolder372 Instance;
    }
    internal sealed class InstanceHolder373
    {
        protected internal static readonly InstanceHolder373 Instance;
    }
    internal sealed class InstanceHolder374
    {
        protected internal static readonly InstanceHolder374 Instance;
    }
    internal sealed class InstanceHolder375
    {
        protected internal static readonly InstanceHolder375 Instance;
    }
    internal sealed class InstanceHolder376
    {
        protected internal static readonly InstanceHolder376 Instance;
    }
    internal sealed class InstanceHolder377
    {
        protected internal static readonly InstanceHolder377 Instance;
    }
    internal sealed class InstanceHolder378
    {
        protected internal static readonly InstanceHolder378 Instance;
    }
    internal sealed class InstanceHolder379
    {
        protected internal static readonly InstanceHolder379 Instance;
    }
    internal sealed class InstanceHolder380
    {
        protected internal static readonly InstanceHolder380 Instance;
    }
    internal sealed class InstanceHolder381
    {
        protected internal static readonly InstanceHolder381 Instance;
    }
    internal sealed class InstanceHolder382
    {
        protected internal static readonly InstanceHolder382 Instance;
    }
    internal sealed class InstanceHolder383
    {
        protected internal static readonly InstanceHolder383 Instance;
    }
    internal sealed class InstanceHolder384
    {
        internal static readonly InstanceHolder384 Instance;
    }
    internal sealed class InstanceHolder385
    {
        internal static readonly InstanceHolder385 Instance;
    }
    internal sealed class InstanceHolder386
    {
        protected internal static readonly InstanceHolder386 Instance;
    }
    internal sealed class InstanceHolder387
    {
        protected internal static readonly InstanceHolder387 Instance;
    }
    internal sealed class InstanceHolder388
    {
        protected internal static readonly InstanceHolder388 Instance;
    }
    internal sealed class InstanceHolder389
    {
        protected internal static readonly InstanceHolder389 Instance;
    }
    internal sealed class InstanceHolder390
    {
        protected internal static readonly InstanceHolder390 Instance;
    }
    internal sealed class InstanceHolder391
    {
        internal static readonly InstanceHolder391 Instance;
    }
    internal sealed class InstanceHolder392
    {
        protected internal static readonly InstanceHolder392 Instance;
    }
    internal sealed class InstanceHolder393
    {
        internal static readonly InstanceHolder393 Instance;
        /// <summary>
        /// Last two-field holder in the file. Like InstanceHolder364, its Instance is internal and
        /// its SecondInstance protected internal, and both read null.
        /// </summary>
        protected internal static readonly InstanceHolder393 SecondInstance;
    }
    internal sealed class InstanceHolder394
    {
        internal static readonly InstanceHolder394 Instance;
    }
    internal sealed class InstanceHolder395
    {
        protected internal static readonly InstanceHolder395 Instance;
    }
    internal sealed class InstanceHolder396
    {
        internal static readonly InstanceHolder396 Instance;
    }
    internal sealed class InstanceHolder397
    {
        internal static readonly InstanceHolder397 Instance;
    }
    internal sealed class InstanceHolder398
    {
        protected internal static readonly InstanceHolder398 Instance;
    }
    internal sealed class InstanceHolder399
    {
        protected internal static readonly InstanceHolder399 Instance;
    }
    internal sealed class InstanceHolder400
    {
        internal static readonly InstanceHolder400 Instance;
    }
    internal sealed class InstanceHolder401
    {
        protected internal static readonly InstanceHolder401 Instance;
    }
    internal sealed class InstanceHolder402
    {
        protected internal static readonly InstanceHolder402 Instance;
    }
    internal sealed class InstanceHolder403
    {
        protected internal static readonly InstanceHolder403 Instance;
    }
    internal sealed class InstanceHolder404
    {
        protected internal static readonly InstanceHolder404 Instance;
    }
    internal sealed class InstanceHolder405
    {
        protected internal static readonly InstanceHolder405 Instance;
    }
    internal sealed class InstanceHolder406
    {
        protected internal static readonly InstanceHolder406 Instance;
    }
    internal sealed class InstanceHolder407
    {
        internal static readonly InstanceHolder407 Instance;
    }
    internal sealed class InstanceHolder408
    {
        /// <summary>
        /// Field of the final holder, null like every other. Nothing in this file lists the
        /// holders, so adding or removing one changes no other declaration here.
        /// </summary>
        protected internal static readonly InstanceHolder408 Instance;
    }
}
