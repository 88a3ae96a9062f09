/*
 * Restricts a tool-strip text box to numeric typing by filtering each KeyPress character, and
 * offers ValidateText as a separate check that the whole text parses as a float. Digits, a single
 * decimal point, carriage return and backspace reach the base handler. Letters, other control
 * characters and anything else, such as a minus sign or a space, are marked handled and never
 * appear.
 */
using System;

using System.Windows;
using System.Windows.Forms;

namespace Ixtador.Forms
{
    /// <summary>
    /// 扩充的ToolStripTextBox，用来输入数字.
    /// </summary>
    public class CadNumericToolStripTextBox : ToolStripTextBox
    {
        /// <summary>
        /// 构造函数.
        /// </summary>
        public CadNumericToolStripTextBox()
            : base() { }

        /// <summary>
        /// 对TextBox中输入的内容进行强制转换.
        /// </summary>
        /// <returns>控件需要提交正确的值.</returns>
        public bool ValidateText()
        {
            // The parsed value is discarded because only success matters, so empty text returns
            // false.
            float temp;
            return float.TryParse(Text, out temp);
        }

        /// <summary>
        /// 按键后产生的操作.
        /// </summary>
        /// <param name="e">按键后传递的参数.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (char.IsDigit(e.KeyChar))
            {
                // 是数字，自然是需要的
                base.OnKeyPress(e);
            }
            else if (char.IsLetter(e.KeyChar))
            {
                // 是字母，隐藏字母
                e.Handled = true;
            }
            else if (e.KeyChar == '.')
            {
                // 是小数点，如果Text已经包含了小数点，就隐藏掉.
                bool bEvenMetDot = false;
                // Only the first dot found in Text decides the case. If Text has no dot, the loop
                // ends without touching e, so the dot stays unhandled and is inserted.
                for (int iter = 0; iter < Text.Length; ++iter)
                {
                    if (Text[iter] == '.')
                    {
                        // 遇到了小数点，需要检查选中的文本中是否包含小数点.
                        for (int iter2 = 0; iter2 < SelectedText.Length; ++iter2)
                        {
                            // Example: with Text "1.5" and ".5" selected, typing "." replaces the
                            // selection, so the text still holds one dot and the key passes.
                            if (SelectedText[iter2] == '.')
                            {
                                // 选中的小数点会被替换，可以输入小数点.
                                base.OnKeyPress(e);
                                bEvenMetDot = true;
                                break;
                            }
                        }
                        if (bEvenMetDot) break;
                        else
                        {
                            // 即将输入第二个小数点，就把输入事件切断.
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }
            else if (Char.IsControl(e.KeyChar))
            {
                // These are the carriage-return and backspace characters. Combinations such as
                // Ctrl+C produce other control characters and are blocked here.
                if (e.KeyChar == (char)Keys.Return || e.KeyChar == (char)Keys.Back)
                {
                    // 控制型键盘，回车，删除键需要通过
                    base.OnKeyPress(e);
                }
                else
                {
                    // 其他的键就不会通过
                    e.Handled = true;
                }
            }
            else
            {
                // 其他的键就不会通过
                e.Handled = true;
            }
        }

    }
}
