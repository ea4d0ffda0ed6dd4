/*
 * Lists the targets a software is assigned to and releases the software from chosen ones.
 * InitDestinationListTable asks the scenario manager for the assignments, gives each row an id of
 * the form target_point_priority and sorts on the first column. ReleaseScenarioRelationList takes
 * those ids back from the selection, splits each on '_' and rebuilds one ScenarioRelation per id
 * before one manager call. The id written by one method is parsed by the other, so the two must
 * change together.
 */
using System;
using System.Collections.Generic;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>Where a software is distributed (the software detail pages' destination list) and its release from there.</summary>
    public static partial class ScenarioUtility
    {
        /// <summary>
        /// One row a target the software is assigned to (its row id: the target's id, the point and the priority):
        /// its path (else name), its kind (group, model, host), when it runs and its priority; maxRows a page.
        /// </summary>
        public static SSCTableView InitDestinationListTable(Guid softwareId, string maxRows)
        {
            IScenarioManager manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
            // A null result from the manager is treated as no assignments.
            ScenarioAssignment[] assignments = manager.EnumerateScenarioAssignment(softwareId) ?? new ScenarioAssignment[0];
            List<string> rowIds = new List<string>();
            foreach (ScenarioAssignment assignment in assignments)
            {
                // The "N" format keeps hyphens out, and the point and priority are integers, so
                // '_' splits the id cleanly. A target with point value 2 and priority 10 gives its
                // 32 hex digits followed by "_2_10". A negative priority keeps its '-' and still
                // parses.
                rowIds.Add(assignment.TargetId.ToString("N") + "_" + (int)assignment.ScenarioPoint + "_" + assignment.Priority);
            }
            // Four columns: target, kind, point and priority.
            DestinationListTableModel model = new DestinationListTableModel(4);
            model.SetObjects(assignments, rowIds.ToArray());
            // Sorts on column 0, the path-or-name column, before the view is built.
            model.Sort(0, true);
            // The page size comes from maxRows together with the named resource setting.
            return SSCUtility.CreateSSCTableView(model, SSCUtility.GetCurrentPageSize(maxRows, "Resource", "Scenario.DestinationList.PageSizes"));
        }

        /// <summary>Releases the software (softwareId) from the selected rows of the destination list.</summary>
        public static void ReleaseScenarioRelationList(string selected, string softwareId)
        {
            List<ScenarioRelation> relations = new List<ScenarioRelation>();
            // Each selected id must have the three fields written by InitDestinationListTable.
            // int.Parse throws on any other form.
            foreach (string rowId in SSCUtility.StringSplit(selected))
            {
                string[] parts = rowId.Split('_');
                // ScenarioPoint is rebuilt from its int value, and every relation gets the same
                // softwareId.
                relations.Add(new ScenarioRelation
                {
                    Identifier = SSCUtility.StringToGuid(parts[0]),
                    ScenarioId = SSCUtility.StringToGuid(softwareId),
                    ScenarioPoint = (ScenarioPoint)int.Parse(parts[1]),
                    Priority = int.Parse(parts[2]),
                });
            }
            // An empty selection makes no call to the manager.
            if (relations.Count > 0)
            {
                IScenarioManager manager = SSCUtility.GetManagerByType(typeof(IScenarioManager).Name) as IScenarioManager;
                manager.ReleaseSoftware(relations.ToArray());
            }
        }

        private class DestinationListTableModel : SSCTableModel
        {
            public DestinationListTableModel(int columnCount) : base(columnCount)
            {
            }

            public override SSCTableCell ConvertToCell(object obj, int column)
            {
                ScenarioAssignment assignment = (ScenarioAssignment)obj;
                switch (column)
                {
                    case 0:
                        // The path is used when present. An empty or null path falls back to the
                        // target's name.
                        return SSCTableCell.CreateTextCell(string.IsNullOrEmpty(assignment.TargetPath) ? assignment.TargetName : assignment.TargetPath);
                    case 1:
                        // Sources other than group, model and host show an empty cell.
                        return SSCTableCell.CreateTextCell(assignment.Source == ProfileSource.Group ? Resources.Messages.Text_Group
                            : assignment.Source == ProfileSource.Model ? Resources.Messages.Text_Model
                            : assignment.Source == ProfileSource.Host ? Resources.Messages.Text_Host : "");
                    case 2:
                        return SSCTableCell.CreateTextCell(assignment.ScenarioPoint.ToString());
                    default:
                        // Column 3, and any later column, shows the priority as a number cell.
                        return SSCTableCell.CreateNumberCell(assignment.Priority.ToString());
                }
            }
        }
    }
}
