namespace A
{
  /// <summary>
  /// All fields are set once, when the type is initialized.
  /// </summary>
  internal class AJ
  {
    public AJ()
    {
    }

    internal static string A = QI.A(24324);

    internal static string B = QI.A(24456);

    internal static string C = QI.A(24525);

    internal static string D = QI.A(24807);

    internal static string E = QI.A(24838);

    internal static string F = QI.A(24897);

    internal static string G = QI.A(24968);

    /// <summary>
    /// Same source as the cancel button's designer text, so setting it restores the initial
    /// caption.
    /// </summary>
    internal static string H = QI.A(23669);

    internal static string I = QI.A(24981);

    internal static string J = QI.A(24992);

    internal static string K = QI.A(25055);

    internal static string L = QI.A(25128);

    internal static string M = QI.A(25137);

    internal static string N = QI.A(25198);
  }
}
