/*
 * Argument types for the three TextEditor events. They carry the window, input context, font and
 * font code when composition starts; a handle and the measured size of a finished composition
 * string; and the list of characters built from a WM_CHAR message. Each is filled once through its
 * constructor and exposes only read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixtador.Forms.Cad.TextEditor
{
    internal class TextPropertyChangedEventArgs: EventArgs
    {
        private nint m_hwnd;
        private nint m_dc;
        private Font m_fontText;
        private byte m_vkFont;

        /// <summary>
        /// TextEditor passes its input-method context handle as dc, not a device context; the Font
        /// is held as passed and nothing here disposes it.
        /// </summary>
        public TextPropertyChangedEventArgs(nint hwnd, nint dc, Font fontText, byte vkFont)
        {
            m_hwnd = hwnd;
            m_dc = dc;
            m_fontText = fontText;
            m_vkFont = vkFont;
        }

        public nint Hwnd
        {
            get { return m_hwnd; }
        }

        public nint DC
        {
            get { return m_dc; }
        }

        public Font FontText
        {
            get { return m_fontText; }
        }

        public byte VKFont
        {
            get { return m_vkFont; }
        }
    }

    internal class TextCordinatesChangedEventArgs: EventArgs
    {
        private nint m_dc;
        private Size m_sizeText;

        public TextCordinatesChangedEventArgs(nint dc, Size sizeText)
        {
            m_dc = dc;
            m_sizeText = sizeText;
        }

        public nint DC
        {
            get { return m_dc; }
        }

        public Size SizeText
        {
            get { return m_sizeText; }
        }

    }

    internal class TextWideCharRecievedEventArgs: EventArgs
    {
        private List<Char> m_listOfSelectionChar;

        /// <summary>
        /// Keeps the caller's list, not a copy.
        /// </summary>
        public TextWideCharRecievedEventArgs(List<Char> listOfSelectionChars)
        {
            m_listOfSelectionChar = listOfSelectionChars;
        }

        public List<Char> ListOfSelectionChar
        {
            get { return m_listOfSelectionChar; }
        }
    }
}
