namespace A
{
    /// <summary>
    /// A yes/no state folded over the selected shapes and layers: the value they share, or null
    /// when they differ (Add folds one in, Reset starts over).
    /// </summary>
    internal class SharedFlagState
    {
        private bool empty = true;

        public bool? Value { get; private set; }

        public void Add(bool value)
        {
            if (empty)
            {
                Value = value;
                empty = false;
            }
            else if (Value != value)
            {
                Value = null;
            }
        }

        public void Reset()
        {
            empty = true;
            Value = null;
        }
    }

    /// <summary>
    /// A text (the laser variable's name) folded over the selected shapes and layers: the one they
    /// share, or null when they differ.
    /// </summary>
    internal class SharedTextState
    {
        private bool empty = true;

        public string Value { get; private set; }

        public void Add(string value)
        {
            if (empty)
            {
                Value = value;
                empty = false;
            }
            else if (Value != value)
            {
                Value = null;
            }
        }

        public void Reset()
        {
            empty = true;
            Value = null;
        }
    }
}
