/*
 * Pairs a Scenario with the ScenarioRelation that places it. Scenario fields are exposed
 * read-only, while the relation's Priority can be read and written. Both objects are required and
 * are kept by reference, so setting Priority here changes the relation object the caller passed
 * in.
 */
using System;
using System.Text;
using ZenvoNor.Model;

namespace ZenvoNor.WebConnector.Models
{
    public class ScenarioModels
    {
        #region Property

        public Scenario Scenario { get; private set; }
        public ScenarioRelation ScenarioRelation { get; private set; }
        public string ScenarioName { get { return Scenario.Name; } }
        public Guid ScenarioId { get { return Scenario.Identifier; } }
        public ScenarioType ScenarioType { get { return Scenario.Type; } }
        public ScenarioPoint ScenarioPoint { get { return ScenarioRelation.ScenarioPoint; } }
        public int Priority
        {
            get
            {
                return ScenarioRelation.Priority;
            }
            set
            {
                ScenarioRelation.Priority = value;
            }
        }

        #endregion

        #region Public Method

        public ScenarioModels(Scenario scenario, ScenarioRelation scenarioRelation)
        {
            // The null checks up front let every derived property dereference Scenario and
            // ScenarioRelation without guarding.
            if (scenario == null)
            {
                throw new ArgumentNullException("scenario");
            }
            if (scenarioRelation == null)
            {
                throw new ArgumentNullException("scenarioRelation");
            }
            Scenario = scenario;
            ScenarioRelation = scenarioRelation;
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendFormat("<Scenario: {0} ({1})", ScenarioName, ScenarioId);
            // When the type's text lists several names joined by ", ", the "Unknown, " entry is
            // dropped; for example, "Unknown, LocalScript" prints as "LocalScript".
            builder.AppendFormat(", Type=[{0}]", ScenarioType.ToString().Replace("Unknown, ", ""));
            builder.AppendFormat(", Priority={0}", Priority);
            builder.AppendFormat(", Point={0}", ScenarioPoint);
            builder.AppendFormat(", ImageId={0}", Scenario.ScenarioImageId);
            builder.AppendFormat(", Location=[{0}]", Scenario.Location);
            builder.AppendFormat(", Path=[{0}]", Scenario.Path);
            builder.Append(">");
            return builder.ToString();
        }

        #endregion
    }
}
