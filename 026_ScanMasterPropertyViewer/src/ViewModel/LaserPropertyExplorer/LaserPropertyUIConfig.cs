namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// The range, value and state of one laser property as the editor shows it. Limits(min, max)
    /// bounds it; Limits() leaves it without bounds, so neither a minimum nor a maximum can be set.
    /// </summary>
    public class LaserPropertyUIConfig<T> where T : struct
    {
        public T Min { get; private set; }

        public T Max { get; private set; }

        public bool CanSetMinimum { get; private set; }

        public bool CanSetMaximum { get; private set; }

        public T Value { get; set; }

        public bool IsEnabled { get; set; } = true;

        public bool IsVisible { get; set; } = true;

        public void Limits(T min, T max)
        {
            this.Min = min;
            this.Max = max;
            this.CanSetMinimum = true;
            this.CanSetMaximum = true;
        }

        public void Limits()
        {
            this.Min = default(T);
            this.Max = default(T);
            this.CanSetMinimum = false;
            this.CanSetMaximum = false;
        }
    }
}
