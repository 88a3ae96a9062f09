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
        private static string LogWith(Exception exception, params ILogFilter[] filters)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
            var listener = new FileLogListener { FileName = path, FlushImmediately = true };
            foreach (ILogFilter filter in filters)
            {
                listener.Filters.Add(filter);
            }
            LogManager.Listeners.Add(listener);
            try
            {
                LogManager.GetLogger("Job").Log("Error", exception, "marking stopped");
            }
            finally
            {
                LogManager.Shutdown();
            }
            return File.ReadAllText(path);
        }

        [Fact]
        public void AnErrorsExceptionIsWrittenToTheLogFile()
        {
            string text = LogWith(new InvalidOperationException("lens not found"), new AcceptAllFilter());

            Assert.Contains("System.InvalidOperationException: lens not found", text);
        }

        [Fact]
        public void AnEntryTwoFiltersAcceptIsWrittenOnce()
        {
            string text = LogWith(null, new MatchFilter { MatchLevel = true, StringToMatch = "Error", AcceptOnMatch = true }, new AcceptAllFilter());

            Assert.Single(Regex.Matches(text, "marking stopped"));
        }

        [Fact]
        public void ALinearPolynomialHasItsRoot()
        {
            ComplexNumber[] roots = MathUtil.FindRoot(new double[] { 0, 2, -6 });

            Assert.Equal(3.0, Assert.Single(roots).RealNumber, 6);
        }
    }
}
