using System;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace Tests.ScanMasterDesigner
{
    // The marking's error path: a scanning service call that fails reports the error (HYK, the part's
    // reporter) and rethrows. The reporter's names come from the part's hidden string table, which
    // is not there, so the report stops with an exception instead of reading the table again
    // from the table's own error report until the stack overflows.
    public class ErrorReportTests
    {
        [Fact]
        public void AFailingScanningServiceCallEndsInAnException()
        {
            Type serviceType = Assembly.Load("ScanMasterDesigner").GetType("ScanMasterDesigner.Designer.ScanningService");
            object service = FormatterServices.GetUninitializedObject(serviceType);

            var error = Assert.Throws<TargetInvocationException>(() => serviceType.GetProperty("DeviceClasses").GetValue(service));

            Assert.IsType<TypeInitializationException>(error.InnerException);
        }
    }
}
