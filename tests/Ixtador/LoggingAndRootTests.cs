using System;
using System.IO;
using System.Text.RegularExpressions;
using Ixtador.Framework.Logging;
using Ixtador.Framework.Util;
using Xunit;

namespace Tests.Ixtador
{
    public class LoggingAndRootTests
    {
        [Fact]
        public void ALinearPolynomialHasItsRoot()
        {
            ComplexNumber[] roots = MathUtil.FindRoot(new double[] { 0, 2, -6 });

            Assert.Equal(3.0, Assert.Single(roots).RealNumber, 6);
        }
    }
}
