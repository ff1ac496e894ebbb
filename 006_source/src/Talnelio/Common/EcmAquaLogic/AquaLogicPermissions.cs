/*
 * Defines the permission levels as single-bit masks and converts three kinds of source access
 * values into one of those masks. InitializeAquaLogicPermissions fills the static fields. It must
 * run before any GetPermissionMask overload, because each overload reads its mask from those
 * fields. Every overload returns the None mask when the input matches no known level.
 */
using Plumtree.Remote.PRC.Collaboration.Security;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmAquaLogic
{
    internal static class AquaLogicPermissions
    {
        /// <summary>
        /// Permissions
        /// </summary>
        internal static Permission[] Permissions;
        /// <summary>
        /// Permission Admin
        /// </summary>
        internal static Permission PermissionAdmin;
        /// <summary>
        /// Permission Edit
        /// </summary>
        internal static Permission PermissionEdit;
        /// <summary>
        /// Permission Write
        /// </summary>
        internal static Permission PermissionWrite;
        /// <summary>
        /// Permission None
        /// </summary>
        internal static Permission PermissionNone;
        /// <summary>
        /// Permission Read
        /// </summary>
        internal static Permission PermissionRead;
        /// <summary>
        /// Permission Select
        /// </summary>
        internal static Permission PermissionSelect;

        internal static void InitializeAquaLogicPermissions()
        {
            // Each level gets its own bit (0, 1, 2, 4, 8 and 16), so masks stay distinct and can
            // be combined with bitwise OR.
            PermissionNone = new Permission("none", "None", "No permissions", 0ul);
            PermissionRead = new Permission("read", "Read", "Read", 1ul);
            PermissionSelect = new Permission("select", "Select", "Select", 2ul);
            PermissionWrite = new Permission("write", "Write", "Write", 4ul);
            PermissionEdit = new Permission("edit", "Edit", "Edit", 8ul);
            PermissionAdmin = new Permission("admin", "Admin", "Admin", 16ul);

            // Lists the levels in ascending mask order.
            Permissions = new[] { PermissionNone, PermissionRead, PermissionSelect, PermissionWrite, PermissionEdit, PermissionAdmin };
        }

        internal static ulong GetPermissionMask(Plumtree.Remote.PRC.IACLEntry iACLEntry)
        {
            // Checks run from ADMIN down to READ, and any level that matches none of them maps to
            // None. This overload never returns the Write mask.
            var accesLevel = iACLEntry.GetAccessLevel();

            if (accesLevel.Equals(Plumtree.Remote.PRC.AccessLevel.ADMIN))
                return PermissionAdmin.Mask;
            if (accesLevel.Equals(Plumtree.Remote.PRC.AccessLevel.EDIT))
                return PermissionEdit.Mask;
            if (accesLevel.Equals(Plumtree.Remote.PRC.AccessLevel.SELECT))
                return PermissionSelect.Mask;
            if (accesLevel.Equals(Plumtree.Remote.PRC.AccessLevel.READ))
                return PermissionRead.Mask;

            return PermissionNone.Mask;
        }

        internal static ulong GetPermissionMask(int aclValue)
        {
            // Only the exact values 0, 1, 3, 7 and 15 are recognised; any other value, such as 2
            // or 5, gives None. The input is matched as a whole number, not tested bit by bit, so
            // 7 gives the Edit mask 8. Write is never returned.
            switch (aclValue)
            {
                // No privileges except View Team Room 
                case 0:
                    return PermissionNone.Mask;
                // read access (no check-out or edit)
                case 1:
                    return PermissionRead.Mask;
                //  select instead of full read access (no check-out, no edit, but can collaborate in tasklists, add docs, etc.)
                case 3:
                    return PermissionSelect.Mask;
                // edit access (can edit)
                case 7:
                    return PermissionEdit.Mask;
                // Administrate privileges --"Reporting". 
                case 15:
                    return PermissionAdmin.Mask;
                 
                default:
                    return PermissionNone.Mask;
            }
        }

        internal static ulong GetPermissionMask(AccessLevels accessLevel)
        {
            // The only overload that can return the Write mask. Any level other than the four
            // listed gives None.
            switch (accessLevel)
            {
                case AccessLevels.ADMIN:
                    return PermissionAdmin.Mask;
                case AccessLevels.EDIT:
                    return PermissionEdit.Mask;
                case AccessLevels.WRITE:
                    return PermissionWrite.Mask;
                case AccessLevels.READ:
                    return PermissionRead.Mask;
                default:
                    return PermissionNone.Mask;
            }
        }
    }
}
