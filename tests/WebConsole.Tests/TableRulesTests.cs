/*
 * Checks in memory, with no served site, the rules the list pages rest on: the table model orders
 * rows by a column's comparator or by time rather than by text, page sizes fall back to the first
 * configured one, and running times drop leading zero units.
 */
using System;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>Rules the list pages rest on: column order, page sizes, running times.</summary>
    public class TableRulesTests
    {
        [Fact]
        public void AddressColumn_SortsByAddress_NotByText()
        {
            EventInformationTableModel model = new EventInformationTableModel(3);
            model.SetObjects(new object[]
            {
                new EventHistory { EventNumber = "10.0.0.10" },
                new EventHistory { EventNumber = "10.0.0.2" },
                new EventHistory { EventNumber = "unknown" },
            });
            SSCTableRowSorter sorter = new SSCTableRowSorter();
            sorter.SetModel(model);
            sorter.SetComparator(new IPAddressComparator(), 0);
            model.SetSorter(sorter);
            model.Sort(0, true);
            // Column 0 shows each row's EventNumber, so the rows' order can be read from it.
            Assert.Equal(new[] { "10.0.0.2", "10.0.0.10", "unknown" }, Array.ConvertAll(model.rows, r => (string)r.cells[0].text));
        }

        [Fact]
        public void EventDateColumn_SortsByTime_NotByText()
        {
            EventInformationTableModel model = new EventInformationTableModel(3);
            model.SetObjects(new object[]
            {
                new EventHistory { EventNumber = "2", OccurredDate = new DateTime(2021, 1, 5, 0, 0, 0, DateTimeKind.Utc) },
                new EventHistory { EventNumber = "1", OccurredDate = new DateTime(2020, 12, 1, 0, 0, 0, DateTimeKind.Utc) },
            });
            // No comparator is set here, yet 2020-12-01 must sort before 2021-01-05, putting event
            // "1" first.
            model.Sort(1, true);
            Assert.Equal(new[] { "1", "2" }, Array.ConvertAll(model.rows, r => (string)r.cells[0].text));
        }

        [Fact]
        public void PageSize_IsTheRequestedOne_ElseTheFirstOffered_AndTheComboSelectsIt()
        {
            // With no requested size, the first size offered under Machine.List.PageSizes is
            // expected, which is 20.
            Assert.Equal(20, SSCUtility.GetCurrentPageSize(null, "Resource", "Machine.List.PageSizes"));
            Assert.Equal(50, SSCUtility.GetCurrentPageSize("50", "Resource", "Machine.List.PageSizes"));
            SSCMenu combo = SSCUtility.CreatePageSizeSelectComboBox("displayCountCombBox", "50", "Resource", "Machine.List.PageSizes");
            Assert.Equal(3, combo.GetItemCount());
            // Item 1 is the requested "50", so only it is selected.
            Assert.True(combo.GetItem(1).selected);
            Assert.False(combo.GetItem(0).selected);
        }

        [Fact]
        public void RunningTime_LeavesOutLeadingZeroUnits()
        {
            // 24 * 60 + 65 = 1505 minutes, which is 1440 (1 d) + 60 (1 h) + 5 min.
            Assert.Equal("1 d 1 h 5 min", SSCUtility.GetBootTime(TimeSpan.FromMinutes(24 * 60 + 65)));
            // Zero time still shows the minutes unit.
            Assert.Equal("0 min", SSCUtility.GetBootTime(TimeSpan.Zero));
        }
    }
}
