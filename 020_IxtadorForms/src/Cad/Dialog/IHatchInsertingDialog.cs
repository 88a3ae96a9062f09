/*
 * Defines a modeless hatch-inserting dialog. Initialize supplies the default patterns,
 * LoadInitialPattern preselects a pattern from a hatching style, and the host reads PatternList
 * after ValuesEntered.
 */
using System;
using Ixtador.Framework.Hatch;
using System.Collections.Generic;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IHatchInsertingDialog : ICanvasDialog
    {
        event EventHandler ValuesEntered;
        event EventHandler Terminated;
        event EventHandler DialogClosed;
        List<HatchPattern> PatternList { get; }
        void Initialize(IList<HatchPattern> defaultHatchPatternList, IActionReceiver actReceiver);
        void ShowForm();
        void CloseForm();
        void LoadInitialPattern(HatchingStyle hatchStyle);
        void HideForm();
    }
}
