/*
 * Checks the hardware part of a host request: CPU and memory settings, custom property names and
 * the disk list. Each public entry-point returns early on a null profile. It then runs the shared
 * CPU, memory and property checks and passes the disks to the matching create, reconfigure or
 * import rules in DiskProfilesValidator. IsEmpty reports whether a profile carries any CPU, memory
 * or disk setting at all.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20140410;
using MachineProfile = ZenvoNor.WebConnector.Models.Base.v20140410.MachineProfile;

namespace ZenvoNor.WebConnector.Models.Validator
{
    /// <summary>
    /// class MachineProfileValidator
    /// </summary>
    public static class MachineProfileValidator
    {
        #region Method
        /// <summary>
        /// Whether or not the value is empty.
        /// </summary>
        /// <param name="model">The MachineProfile model.</param>
        /// <returns>Bool.</returns>
        public static bool IsEmpty(this MachineProfile model)
        {
            // Null counts as empty. Otherwise the profile is empty only when CPU and Memory are
            // both null and the disk list is empty, so a profile holding only Properties is still
            // reported as empty.
            if (model == null)
            {
                return true;
            }
            return model.CPU == null && model.Memory == null && model.Disks.IsEmpty();
        }

        /// <summary>
        /// Validate create host request.
        /// </summary>
        /// <param name="model">The MachineProfile model.</param>
        /// <param name="allowSystemDiskSizeIsZero">If system disk size zero allow, true.</param>
        public static void ValidateCreateHostRequest(this MachineProfile model, bool allowSystemDiskSizeIsZero = true)
        {
            if (model == null)
            {
                return;
            }
            
            ValidateCommon(model);

            // The flag defaults to true, so a system disk of size 0 passes unless the caller
            // passes false.
            model.Disks.ValidateCreateHostRequest(allowSystemDiskSizeIsZero);
        }

        /// <summary>
        /// Validate reconfigure host request.
        /// </summary>
        /// <param name="model">The MachineProfile model.</param>
        public static void ValidateReconfigureHostRequest(this MachineProfile model)
        {
            if (model == null)
            {
                return;
            }

            // The shared checks run before the disk checks, so a bad CPU or memory value is
            // reported before any disk error.
            ValidateCommon(model);

            model.Disks.ValidateReconfigureHostRequest();
        }

        /// <summary>
        /// Validate import host request.
        /// </summary>
        /// <param name="model">The MachineProfile model.</param>
        public static void ValidateImportHostRequest(this MachineProfile model)
        {
            if (model == null)
            {
                return;
            }

            ValidateCommon(model);

            model.Disks.ValidateImportHostRequest();
        }

        /// <summary>
        /// Validate machine profile common.
        /// </summary>
        /// <param name="model">The MachineProfile model.</param>
        private static void ValidateCommon(MachineProfile model)
        {
            // Each section is checked only when it is present, so a profile with only Memory set
            // skips every CPU check.
            if (model.CPU != null)
            {
                // Count starts at 1, while Limit and Reservation start at 0. Share must match a
                // CpuShare value.
                BaseValidator.ValidateRange(model.CPU.Count, "CPU.Count", 1, 9999);
                BaseValidator.ValidateRange(model.CPU.Limit, "CPU.Limit", 0, 99999);
                BaseValidator.ValidateRange(model.CPU.Reservation, "CPU.Reservation", 0, 99999);
                BaseValidator.ValidateEnum<CpuShare>(model.CPU.Share, "CPU.Share");
            }
            if (model.Memory != null)
            {
                // Memory Size may go up to 9999999, but Limit and Reservation keep the narrower
                // 0..99999 bound.
                BaseValidator.ValidateRange(model.Memory.Size, "Memory.Size", 1, 9999999);
                BaseValidator.ValidateRange(model.Memory.Limit, "Memory.Limit", 0, 99999);
                BaseValidator.ValidateRange(model.Memory.Reservation, "Memory.Reservation", 0, 99999);
                BaseValidator.ValidateEnum<MemoryShare>(model.Memory.Share, "Memory.Share");
            }
            // Only the property names are checked; property values are not.
            if (model.Properties.IsNotEmpty())
            {
                foreach (var customProperty in model.Properties)
                {
                    BaseValidator.ValidateNotBlank(customProperty.Name, "Properties.Name");
                }
            }
        }
        #endregion
    }
}
