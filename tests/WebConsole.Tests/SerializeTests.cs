/*
 * Checks the JSON that the console's JsonSerializer writes for what pages send: a table view with
 * its model's rows, an array of client exceptions that is read back, and the list of added,
 * updated and deleted nodes between two trees. Each output is parsed again with
 * JavaScriptSerializer, so assertions see dictionaries, object arrays and numbers rather than raw
 * text, and no site or database is needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using Xunit;

namespace WebConsole.Tests
{
    /// <summary>The JSON the pages write: tables, the tree's update list and the error list.</summary>
    public class SerializeTests
    {
        /// <summary>
        /// Every event gets the same fixed UTC time, so the date cell can be checked against one
        /// exact value.
        /// </summary>
        private static EventHistory Event(string number, string message)
        {
            return new EventHistory { EventNumber = number, Message = message, OccurredDate = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc) };
        }

        /// <summary>
        /// JavaScriptSerializer returns JSON objects as dictionaries and arrays as object[], the
        /// shapes the casts below rely on.
        /// </summary>
        private static IDictionary<string, object> Parse(string json)
        {
            return (IDictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
        }

        [Fact]
        public void EventTable_IsWrittenWithItsMarkedFieldsOnly_SortedByTheColumn()
        {
            EventInformationTableModel model = new EventInformationTableModel(3);
            model.SetObjects(new object[] { Event("2", "b <x>"), Event("1", "a"), Event("3", "c") });
            // Sorts on the first column, the event number, with false for descending: the input 2,
            // 1, 3 becomes 3, 2, 1, as asserted below.
            model.Sort(0, false);
            Hashtable ht = new Hashtable();
            ht.Add("table", new SSCTableView { tableModel = model, maxRows = 20 });

            // The table is written inside a Hashtable under the key table, and the parsed result
            // is read back under that key.
            IDictionary<string, object> table = (IDictionary<string, object>)Parse(JsonSerializer.GetInstance().ToJson(ht))["table"];
            Assert.Equal(20, table["maxRows"]);
            object[] rows = (object[])((IDictionary<string, object>)table["tableModel"])["rows"];
            string[] numbers = Array.ConvertAll(rows, r => (string)((IDictionary<string, object>)((object[])((IDictionary<string, object>)r)["cells"])[0])["text"]);
            Assert.Equal(new[] { "3", "2", "1" }, numbers);
            // rows[1] holds the event numbered 2, the first one given.
            IDictionary<string, object> row = (IDictionary<string, object>)rows[1];
            // Rows keep the id they were given (their index) through the sort.
            Assert.Equal("0", row["rowId"]);
            // The second cell is the date, typed datetime and written as milliseconds since the
            // Unix epoch, so adding them to the epoch must give back the event's time exactly.
            IDictionary<string, object> dateCell = (IDictionary<string, object>)((object[])row["cells"])[1];
            Assert.Equal("datetime", dateCell["type"]);
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Convert.ToDouble(dateCell["text"])));
            // The third cell is the message, read back with its angle brackets as given.
            Assert.Equal("b <x>", ((IDictionary<string, object>)((object[])row["cells"])[2])["text"]);
            // SSCTableRow's column count is not a marked property, so it is not written.
            Assert.False(row.ContainsKey("currentColumnCount"));
        }

        [Fact]
        public void Sort_KeepsTheOrderOfEqualValues()
        {
            EventInformationTableModel model = new EventInformationTableModel(3);
            // The second array gives each row its id; the two events numbered 1 are the pair whose
            // order must survive.
            model.SetObjects(new object[] { Event("1", "x"), Event("1", "y"), Event("0", "z") }, new[] { "a", "b", "c" });
            // Ascending on the number: z's row c, numbered 0, comes first, and rows a and b, both
            // numbered 1, stay in their input order, giving c, a, b.
            model.Sort(0, true);
            Assert.Equal(new[] { "c", "a", "b" }, Array.ConvertAll(model.rows, r => r.rowId));
        }

        [Fact]
        public void ErrorList_ReadsBackAsTheErrorPageReadsIt()
        {
            // The client exception is made from an exception with a quoted message and an inner
            // cause.
            SSCException error = SSCUtility.ConvertToClientException(new InvalidOperationException("disk \"A\" busy", new Exception("cause")));
            string json = JsonSerializer.GetInstance().ToJson(new[] { error });
            // ArrayFromJson reads the written array back as SSCException objects; the quotes in
            // the message must survive the escaping both ways.
            SSCException[] read = JsonSerializer.GetInstance().ArrayFromJson<SSCException>(json);
            Assert.Single(read);
            Assert.Equal("disk \"A\" busy", read[0].Message);
            // The cause is checked on the exception made here, not on the one read back.
            Assert.Equal("cause", error.InnerException.Message);
        }

        [Fact]
        public void TreeDiff_ReportsAddedUpdatedAndDeletedNodes()
        {
            SSCTreeNode oldRoot = new SSCTreeNode { id = "root", text = "Root" };
            oldRoot.Add(new SSCTreeNode { id = "a", text = "A" });
            oldRoot.Add(new SSCTreeNode { id = "b", text = "B" });
            SSCTreeNode newRoot = new SSCTreeNode { id = "root", text = "Root" };
            newRoot.Add(new SSCTreeNode { id = "a", text = "A2" });
            // Between the trees, a keeps its id but changes its text, b is only in the old tree
            // and c only in the new one.
            newRoot.Add(new SSCTreeNode { id = "c", text = "C" });

            List<SSCTreeUpdateNode> diff = new List<SSCTreeUpdateNode>();
            SSCTreeNode.GetTreeNodeDiffInfo(oldRoot, newRoot, diff, 0);

            // Three entries in the order updated, added, deleted.
            Assert.Equal(3, diff.Count);
            Assert.Equal(SSCTreeUpdateNodeType.Updated, diff[0].NodeType);
            Assert.Equal("a", diff[0].id);
            Assert.Equal(SSCTreeUpdateNodeType.Added, diff[1].NodeType);
            Assert.Equal("c", diff[1].id);
            // The added node's index is its place among the new root's children: c is second, so
            // 1.
            Assert.Equal(1, diff[1].IndexOfAddedNode);
            Assert.Equal(SSCTreeUpdateNodeType.Deleted, diff[2].NodeType);
            Assert.Equal("b", diff[2].id);
            // The update list goes to the page with the kinds as numbers.
            object[] written = (object[])new JavaScriptSerializer().DeserializeObject(JsonSerializer.GetInstance().ToJson(diff));
            // NodeType is written as the enum's integer value, not its name.
            Assert.Equal((int)SSCTreeUpdateNodeType.Added, ((IDictionary<string, object>)written[1])["NodeType"]);
        }
    }
}
