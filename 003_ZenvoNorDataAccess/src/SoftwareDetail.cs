/*
 * Declares two deployment enums and SoftwareDetail, a data-contract Scenario subclass.
 * SoftwareDetail adds deployment data such as scenario point, priority, manager, machine, image
 * and custom profile. The parameterless constructor gives the image and string members non-null
 * starting values. The second constructor copies the shared Scenario members from an existing
 * scenario and then applies the same starting values.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// Values run without gaps from -6 to 21; the six negative members sit below P_ON_PRE, which is
    /// 0.
    /// </summary>
    public enum AS_DEPLOY_KIND
    {
        UNKNOWN = -6,
        SET_DHCP = -5,
        G_PARE_ON = -4,
        G_SUB_ON = -3,
        G_PARE_OFF = -2,
        G_SUB_OFF = -1,
        P_ON_PRE = 0,
        L_ON_PRE = 1,
        G_ON = 2,
        L_ON_DEF = 3,
        L_ON_POST = 4,
        P_ON_POST = 5,
        P_OFF_PRE = 6,
        L_OFF_PRE = 7,
        G_OFF = 8,
        L_OFF_DEF = 9,
        L_OFF_POST = 10,
        P_OFF_POST = 11,
        ALL_ON = 12,
        ALL_OFF = 13,
        NOTHING_CONCERNED = 14,
        ALL = 15,
        L_ON_ASSIGN = 16,
        L_ON_REPLACE = 17,
        G_SUB_ON_ASSIGN = 18,
        G_SUB_ON_REPLACE = 19,
        G_ON_ASSIGN = 20,
        G_ON_REPLACE = 21
    }

    /// <summary>
    /// Values run without gaps from -1 for UNKNOWN to 2 for NOTHING_CONCERNED.
    /// </summary>
    public enum AS_DEPLOY_LINE
    {
        UNKNOWN = -1,
        ON = 0,
        OFF = 1,
        NOTHING_CONCERNED = 2
    }

    /// <summary>
    /// With DataContract, only members marked DataMember are serialized. DeployKind has no
    /// DataMember, so it is left out and holds its zero value, P_ON_PRE, after deserialization.
    /// </summary>
    [DataContract]
    public class SoftwareDetail : Model.Scenario
    {
        private ScenarioRelationType relationType = default(ScenarioRelationType);
        private ScenarioPoint scenarioPoint = default(ScenarioPoint);
        private int priority = default(int);
        private Guid managerIdentifier = default(Guid);
        private String managerName = default(String);
        private Model.CustomProfile customProfile = default(Model.CustomProfile);

        [DataMember()]
        public ScenarioPoint ScenarioPoint
        {
            get { return this.scenarioPoint; }
            set { scenarioPoint = value; }
        }

        [DataMember()]
        public int Priority
        {
            get { return this.priority; }
            set { priority = value; }
        }

        [DataMember()]
        public ScenarioRelationType RelationType
        {
            get { return this.relationType; }
            set { relationType = value; }
        }

        [DataMember()]
        public Guid ManagerIdentifier
        {
            get { return this.managerIdentifier; }
            set { managerIdentifier = value; }
        }

        [DataMember()]
        public String ManagerName
        {
            get { return this.managerName; }
            set { managerName = value; }
        }

        [DataMember()]
        public Model.CustomProfile CustomProfile
        {
            get { return this.customProfile; }
            set { customProfile = value; }
        }

        [DataMember()]
        public String MachineName { get; set; }

        [DataMember()]
        public Model.ScenarioImage ScenarioImage { get; set; }

        [DataMember()]
        public Model.MachineProfile MachineProfile { get; set; }

        public AS_DEPLOY_KIND DeployKind { get; set; }

        [DataMember()]
        public bool IsUseDefaultImage { get; set; }

        [DataMember()]
        public Model.DeployFilePermission DeployFilePermission { get; set; }

        /// <summary>
        /// Sets ScenarioImage to a new empty image and sets ManagerName and MachineName to empty
        /// strings, so readers do not meet null. ManagerIdentifier is set to Guid.Empty, which
        /// equals its default.
        /// </summary>
        public SoftwareDetail()
        {
            ScenarioImage = new Model.ScenarioImage();
            ManagerIdentifier = Guid.Empty;
            ManagerName = "";
            MachineName = "";
        }

        /// <summary>
        /// Copies the Scenario members one by one, adding the ExtendedParameters entries to this
        /// object's own collection. Members that Scenario lacks, such as ScenarioPoint, Priority,
        /// CustomProfile, MachineProfile and DeployKind, keep their defaults. A null scenario
        /// raises NullReferenceException on the first read.
        /// </summary>
        public SoftwareDetail(Model.Scenario scenario)
        {
            Cost = scenario.Cost;
            Description = scenario.Description;
            DuplicateId = scenario.DuplicateId;
            ElementId = scenario.ElementId;
            foreach (var key in scenario.ExtendedParameters.Keys)
            {
                ExtendedParameters.Add(key, scenario.ExtendedParameters[key]);
            }
            Identifier = scenario.Identifier;
            Location = scenario.Location;
            ManagedName = scenario.ManagedName;
            ManagedStatus = scenario.ManagedStatus;
            Name = scenario.Name;
            Type = scenario.Type;
            Uuid = scenario.Uuid;
            MachineId = scenario.MachineId;
            ScenarioImageId = scenario.ScenarioImageId;
            // This constructor does not chain to the parameterless one, so it repeats that setup.
            // ScenarioImage is a fresh empty object even though ScenarioImageId is copied.
            ScenarioImage = new Model.ScenarioImage();
            ManagerIdentifier = Guid.Empty;
            ManagerName = "";
            MachineName = "";
            Path = scenario.Path;
            ScenarioPolicy = scenario.ScenarioPolicy;
            TargetScope = scenario.TargetScope;
            ManagedSubStatus = scenario.ManagedSubStatus;
            ResourcePoolType = scenario.ResourcePoolType;
            TenantId = scenario.TenantId;
        }

    }
}
