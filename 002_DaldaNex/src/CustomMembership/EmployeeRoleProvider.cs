/*
 * Answers role questions and adds or deletes employee role rows, using a new unit of work for each
 * call and saving once at its end. Role names are resolved to RoleIds through AI_MRoles, and links
 * are stored by RoleId. Only GetRolesForUser, IsUserInRole, AddUsersToRoles, RemoveUsersFromRoles
 * and ApplicationName work; the other role methods throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using AI_HrnPayrollModel;
using RenroTec;
using RenroTec.Repositories;

namespace CustomMembership
{
    /// <summary>
    /// Roles over the AI_MRoles and EmployeeRole tables; users are EmployeeIds. An EmployeeRole
    /// row with ObsInd "N" means the employee holds the role.
    /// </summary>
    public class EmployeeRoleProvider : RoleProvider
    {
        public override string ApplicationName { get; set; }

        public override string[] GetRolesForUser(string username)
        {
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                EmployeeRoleRepository _empRoleRepository = new EmployeeRoleRepository(_uow);
                RoleRepository _roleRepository = new RoleRepository(_uow);
                // The first step collects the RoleIds of the user's links whose ObsInd is "N".
                List<string> roleIds = _empRoleRepository.FindBy(A => A.EmployeeId == username && A.ObsInd == "N").Select(A => A.RoleId).ToList();
                // All live roles are loaded and then filtered in memory. A link to a role whose
                // ObsInd is "Y" yields no name, so links to R1 and a removed R2 return only R1's
                // name.
                return _roleRepository.FindBy(A => A.ObsInd == "N").ToList()
                    .Where(A => roleIds.Contains(A.RoleId)).Select(A => A.RoleName).ToArray();
            }
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            // Runs the full lookup on every call and compares names exactly, case included.
            return GetRolesForUser(username).Contains(roleName);
        }

        /// <summary>
        /// A role the user already holds is left as it is.
        /// </summary>
        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                EmployeeRoleRepository _empRoleRepository = new EmployeeRoleRepository(_uow);
                RoleRepository _roleRepository = new RoleRepository(_uow);
                foreach (string roleName in roleNames)
                {
                    // The role is looked up by name whatever its ObsInd.
                    AI_MRoles role = _roleRepository.FindBy(A => A.RoleName == roleName).FirstOrDefault();
                    if (role == null)
                        throw new ArgumentException("Unknown role: " + roleName);
                    foreach (string username in usernames)
                    {
                        // Any existing link, whatever its ObsInd, stops a new row from being
                        // added.
                        EmployeeRole existing = _empRoleRepository.FindBy(A => A.EmployeeId == username && A.RoleId == role.RoleId).FirstOrDefault();
                        if (existing == null)
                        {
                            _empRoleRepository.Add(new EmployeeRole { EmployeeId = username, RoleId = role.RoleId, ObsInd = "N" });
                        }
                    }
                }
                _uow.Save();
            }
        }

        /// <summary>
        /// The users' rows of the roles are deleted, so adding a role again makes a new row.
        /// </summary>
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            using (IUnitOfWork _uow = GetUOW.GetUOWInstance)
            {
                EmployeeRoleRepository _empRoleRepository = new EmployeeRoleRepository(_uow);
                RoleRepository _roleRepository = new RoleRepository(_uow);
                // Role names that match no role are ignored here, whereas AddUsersToRoles throws
                // for them. Links are deleted whatever their ObsInd.
                List<string> roleIds = _roleRepository.FindBy(A => roleNames.Contains(A.RoleName)).Select(A => A.RoleId).ToList();
                foreach (EmployeeRole existing in _empRoleRepository.FindBy(A => usernames.Contains(A.EmployeeId) && roleIds.Contains(A.RoleId)).ToList())
                    _empRoleRepository.Delete(existing);
                _uow.Save();
            }
        }

        public override void CreateRole(string roleName) { throw new NotSupportedException(); }
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
        public override bool RoleExists(string roleName) { throw new NotSupportedException(); }
        public override string[] GetUsersInRole(string roleName) { throw new NotSupportedException(); }
        public override string[] GetAllRoles() { throw new NotSupportedException(); }
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { throw new NotSupportedException(); }
    }
}
