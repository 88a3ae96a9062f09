using System;

namespace A
{
	/// <summary>
	/// The catch-block entry points under another name: they record on the exception through the
	/// reporter (CBL).
	/// </summary>
	internal static class HYK
	{
		internal static void A(Exception ex, params object[] values) => CBL.AddCallStackData(ex, values);

		internal static void B(Exception ex, params object[] values) => CBL.AddCallStackData(ex, values);

		internal static void C(Exception ex, params object[] values) => CBL.AddCallStackData(ex, values);

		internal static void D(Exception ex, params object[] values) => CBL.AddCallStackData(ex, values);

		internal static void E(Exception ex, params object[] values) => CBL.AddCallStackData(ex, values);

		internal static void F(Exception ex, params object[] values) => CBL.AddCallStackData(ex, values);

		internal static void G(Exception ex, params object[] values) => CBL.AddCallStackData(ex, values);

		internal static void H(Exception ex, params object[] values) => CBL.AddCallStackData(ex, values);
	}
}
