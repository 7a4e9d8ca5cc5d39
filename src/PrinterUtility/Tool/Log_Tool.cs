/*
 * Records communication trace entries in a process-wide history capped at the newest 1000, guarded
 * by one lock, and notifies TraceAdded subscribers of each new entry. Log_Tool.Trace forwards to
 * CommTraceHub.Add. Its two preview helpers turn bytes or text into a single line with CR and LF
 * shown as escapes, cut to a maximum length with a trailing ellipsis.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PrinterUtility.Tool
{
    public sealed class CommTraceEntry
    {
        public DateTime Timestamp { get; set; }
        public string Channel { get; set; }
        public string Direction { get; set; }
        public CommResultType ResultType { get; set; }
        public string Message { get; set; }
    }

    public static class CommTraceHub
    {
        private const int MaxHistoryCount = 1000;
        private static readonly object SyncRoot = new object();
        private static readonly List<CommTraceEntry> History = new List<CommTraceEntry>();

        public static event Action<CommTraceEntry> TraceAdded;

        public static void Add(string channel, string direction, CommResultType resultType, string message)
        {
            // A null channel, direction or message becomes an empty string, so readers never see
            // null in these fields.
            var entry = new CommTraceEntry
            {
                Timestamp = DateTime.Now,
                Channel = channel ?? string.Empty,
                Direction = direction ?? string.Empty,
                ResultType = resultType,
                Message = message ?? string.Empty
            };

            Action<CommTraceEntry> traceAdded;
            lock (SyncRoot)
            {
                History.Add(entry);
                if (History.Count > MaxHistoryCount)
                {
                    // Drops the oldest entries so that at most MaxHistoryCount remain.
                    History.RemoveRange(0, History.Count - MaxHistoryCount);
                }

                // The handler is copied under the lock and invoked after the lock is released, so
                // subscribers run without holding SyncRoot.
                traceAdded = TraceAdded;
            }

            traceAdded?.Invoke(entry);
        }

        public static List<CommTraceEntry> GetSnapshot()
        {
            lock (SyncRoot)
            {
                // Returns a copy so callers can enumerate it while other threads keep adding.
                return new List<CommTraceEntry>(History);
            }
        }
    }

    class Log_Tool
    {
        public static void Trace(string channel, string direction, CommResultType resultType, string message)
        {
            CommTraceHub.Add(channel, direction, resultType, message);
        }

        public static string PreviewBytes(byte[] data, int maxLength = 120)
        {
            if (data == null || data.Length == 0)
            {
                return string.Empty;
            }

            // Here maxLength counts bytes, before they are decoded with Encoding.Default and
            // escaped.
            int previewLength = Math.Min(data.Length, maxLength);
            string preview = Encoding.Default.GetString(data, 0, previewLength).Replace("\r", "\\r").Replace("\n", "\\n");
            if (data.Length > maxLength)
            {
                preview += "...";
            }

            return preview;
        }

        public static string PreviewString(string text, int maxLength = 120)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            // Truncation comes after escaping, so each CR or LF counts as two characters: "ab\r\n"
            // with maxLength 3 gives ab\ followed by ...
            string preview = text.Replace("\r", "\\r").Replace("\n", "\\n");
            if (preview.Length > maxLength)
            {
                return preview.Substring(0, maxLength) + "...";
            }

            return preview;
        }
    }
}
