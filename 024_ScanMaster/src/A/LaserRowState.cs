namespace A
{
    using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;

    /// <summary>
    /// One laser property row's state folded over the selected shapes and layers (Add folds the
    /// row's configuration of one of them in, Reset starts over): the value they share or null when
    /// they differ, enabled and visible when it is for all of them.
    /// </summary>
    internal class LaserRowState<T> where T : struct
    {
        protected bool Empty { get; private set; } = true;

        public T? Value { get; set; }

        public bool IsEnabled { get; private set; }

        public bool IsVisible { get; private set; }

        public virtual void Add(LaserPropertyUIConfig<T> config)
        {
            if (Empty)
            {
                Value = config.Value;
                IsEnabled = config.IsEnabled;
                IsVisible = config.IsVisible;
                Empty = false;
            }
            else
            {
                if (!Value.HasValue || !Value.Value.Equals(config.Value))
                {
                    Value = null;
                }
                IsEnabled &= config.IsEnabled;
                IsVisible &= config.IsVisible;
            }
        }

        public virtual void Reset()
        {
            Empty = true;
            Value = null;
            IsEnabled = false;
            IsVisible = false;
        }
    }

    /// <summary>
    /// A numeric row: the limits are those of the first item folded in.
    /// </summary>
    internal class LaserRowStateWithLimits<T> : LaserRowState<T> where T : struct
    {
        public T Min { get; private set; }

        public T Max { get; private set; }

        public bool CanSetMinimum { get; private set; }

        public bool CanSetMaximum { get; private set; }

        public override void Add(LaserPropertyUIConfig<T> config)
        {
            if (Empty)
            {
                Min = config.Min;
                Max = config.Max;
                CanSetMinimum = config.CanSetMinimum;
                CanSetMaximum = config.CanSetMaximum;
            }
            base.Add(config);
        }
    }

    /// <summary>
    /// A decimal row (speeds, frequencies, widths).
    /// </summary>
    internal class FloatLaserRowState : LaserRowStateWithLimits<float>
    {
    }

    /// <summary>
    /// A whole-number row (delays, counts, waveforms).
    /// </summary>
    internal class IntLaserRowState : LaserRowStateWithLimits<int>
    {
    }

    /// <summary>
    /// A yes/no row.
    /// </summary>
    internal class BoolLaserRowState : LaserRowState<bool>
    {
    }
}
