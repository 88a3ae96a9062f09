/*
 * Holds the callbacks VEK uses for font and Unicode subrange lists: one maps a font entry to its
 * name, the other sets a subrange's Selected flag to a fixed value.
 */
using DevComponents.DotNetBar;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework.Wpf.Controls;
using System;

namespace A
{
    partial class VEK : Office2007Form, IDisposable, ITextEditingDialog, ICanvasDialog
    {
        [Serializable]
        private sealed class ak
        {
            /// <summary>
            /// Cached delegate slots, apparently meant to wrap the instance methods below.
            /// </summary>
            public static Func<FontEntry, string> ekv;

            public static Action<EmbeddingUnicodeSubRange> ekw;

            /// <summary>
            /// Single shared instance whose methods back the delegates.
            /// </summary>
            public static readonly VEK.ak eku = new VEK.ak();

            /// <summary>
            /// Yields the entry's name, for example when turning a font list into names.
            /// </summary>
            internal string A(FontEntry entry)
            {
                try
                {
                    return entry.Name;
                }
                catch (Exception fm) {
                    QPK.D(fm, (object)this, (object)entry); throw;
                }
            }

            internal void A(EmbeddingUnicodeSubRange range)
            {
                try
                {
                    range.Selected = ROK.A(171121) != 0;
                }
                catch (Exception fm) {
                    QPK.D(fm, (object)this, (object)range); throw;
                }
            }
        }
    }
}
