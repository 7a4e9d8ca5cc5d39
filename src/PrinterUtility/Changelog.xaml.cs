/*
 * Builds a read-only table of changelog entries by pairing a list of dates with a list of versions
 * by index. The window is its own data context, so the grid's ChangelogList binding resolves to
 * the rows built here. Once the window has loaded, the fixed column headers are replaced by
 * resource strings where those exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;

namespace PrinterUtility
{
    public class ChangeRow
    {
        public string ChangelogDate { get; set; }
        public string ChangelogVersion { get; set; }
    }

    public partial class Changelog : Window
    {
        public ObservableCollection<ChangeRow> ChangelogList { get; private set; }

        public Changelog(List<string> changeDate, List<string> changeVersion)
        {
            InitializeComponent();

            ChangelogList = new ObservableCollection<ChangeRow>();
            // The shorter list sets the row count and a null list counts as empty, so 3 dates and
            // 2 versions give 2 rows and the third date is dropped.
            int count = Math.Min(changeDate != null ? changeDate.Count : 0, changeVersion != null ? changeVersion.Count : 0);
            for (int i = 0; i < count; i++)
            {
                ChangelogList.Add(new ChangeRow { ChangelogDate = changeDate[i], ChangelogVersion = changeVersion[i] });
            }

            DataContext = this;

            // Headers are replaced only after loading, once the grid's columns exist.
            Loaded += (_, __) => RefreshColumnHeaders();
        }

        private void RefreshColumnHeaders()
        {
            if (changelogGrid?.Columns == null || changelogGrid.Columns.Count < 2) return;
            // Each header falls back to its fixed text when the resource is absent or is not a
            // string.
            changelogGrid.Columns[0].Header = this.TryFindResource("Changelog_Date") as string ?? "Date";
            changelogGrid.Columns[1].Header = this.TryFindResource("Changelog_Version") as string ?? "Version";
        }
    }
}
