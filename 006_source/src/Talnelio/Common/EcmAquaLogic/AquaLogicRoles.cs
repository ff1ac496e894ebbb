/*
 * Defines six cumulative access roles, ranging from none up to admin, in which each role holds
 * every permission of the role before it plus one more. InitializeAquaLogicRoles must run before
 * the fields are read; until then they are null. Each role stores the values the
 * AquaLogicPermissions fields hold at the moment of the call, so a later change to those fields
 * does not reach roles already built.
 */
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmAquaLogic
{
    internal static class AquaLogicRoles
    {
        internal static Role[] AllRoles;
        internal static Role NoneRole;
        internal static Role ReadRole;
        internal static Role SelectRole;
        internal static Role WriteRole;
        internal static Role EditRole;
        internal static Role AdminRole;

        internal static void InitializeAquaLogicRoles()
        {
            NoneRole = new Role("none", "None", "None", new Permission[] { AquaLogicPermissions.PermissionNone });
            ReadRole = new Role("read", "Read", "Read", new Permission[] { AquaLogicPermissions.PermissionNone, AquaLogicPermissions.PermissionRead });
            SelectRole = new Role("select", "Select", "Select", new Permission[] { AquaLogicPermissions.PermissionNone, AquaLogicPermissions.PermissionRead, AquaLogicPermissions.PermissionSelect });
            WriteRole = new Role("write", "Write", "Write", new Permission[] { AquaLogicPermissions.PermissionNone, AquaLogicPermissions.PermissionRead, AquaLogicPermissions.PermissionSelect, AquaLogicPermissions.PermissionWrite });
            EditRole = new Role("edit", "Edit", "Edit", new Permission[] { AquaLogicPermissions.PermissionNone, AquaLogicPermissions.PermissionRead, AquaLogicPermissions.PermissionSelect, AquaLogicPermissions.PermissionWrite, AquaLogicPermissions.PermissionEdit });
            AdminRole = new Role("admin", "Admin", "Admin", new Permission[] { AquaLogicPermissions.PermissionNone, AquaLogicPermissions.PermissionRead, AquaLogicPermissions.PermissionSelect, AquaLogicPermissions.PermissionWrite, AquaLogicPermissions.PermissionEdit, AquaLogicPermissions.PermissionAdmin });
            // AllRoles lists the roles from fewest to most permissions, so a role's index equals
            // its permission count minus one; for example, AdminRole sits at index 5 and holds six
            // permissions.
            AllRoles = new Role[]{NoneRole, ReadRole,SelectRole,
		                WriteRole,EditRole,AdminRole};
        }
    }
}
