/*
 * Checks that one Log_Tool.Trace call both raises CommTraceHub.TraceAdded and is stored in the
 * hub's snapshot with its channel, direction and result type.
 */
using System.Linq;
using PrinterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    public class CommTraceTests
    {
        [Fact]
        public void TraceLineReachesSnapshotAndTraceAdded()
        {
            CommTraceEntry raised = null;
            // The filter on the unique message ignores lines that other code traces through the
            // same static hub.
            System.Action<CommTraceEntry> handler = entry => { if (entry.Message == "trace-test-line") raised = entry; };
            CommTraceHub.TraceAdded += handler;
            try
            {
                Log_Tool.Trace("USB", "READ", CommResultType.Success, "trace-test-line");
            }
            finally
            {
                // Unsubscribing in finally keeps the static event from holding this handler after
                // the test.
                CommTraceHub.TraceAdded -= handler;
            }

            Assert.Equal("trace-test-line", raised.Message);
            CommTraceEntry stored = CommTraceHub.GetSnapshot().Last(e => e.Message == "trace-test-line");
            Assert.Equal("USB", stored.Channel);
            Assert.Equal("READ", stored.Direction);
            Assert.Equal(CommResultType.Success, stored.ResultType);
        }
    }
}
