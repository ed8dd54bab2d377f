/*
 * Calls EmployeeRoleProvider directly against the test database for a random employee id that
 * starts with no roles. It adds roles twice, checks each role is held once, removes one and adds
 * it again.
 */
using System;
using System.Linq;
using CustomMembership;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The role provider on the test database: the employee screens add the roles ticked and take
    /// away those unticked.
    /// </summary>
    public class RoleProviderTests
    {
        [Fact]
        public void AddingRolesAgainKeepsOneOfEachAndRemovedRolesCanBeAddedAgain()
        {
            // Twelve hex digits of a new GUID, so the id has no roles from earlier runs.
            string employeeId = "role" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var provider = new EmployeeRoleProvider();

            provider.AddUsersToRoles(new[] { employeeId }, new[] { "Employee" });
            // Employee is already held and is added again alongside Manager.
            provider.AddUsersToRoles(new[] { employeeId }, new[] { "Employee", "Manager" });

            // Sorted because the provider's order is not fixed. The exact array fails if Employee
            // came back twice.
            Assert.Equal(new[] { "Employee", "Manager" }, provider.GetRolesForUser(employeeId).OrderBy(r => r));
            Assert.True(provider.IsUserInRole(employeeId, "Manager"));
            Assert.False(provider.IsUserInRole(employeeId, "Admin"));

            provider.RemoveUsersFromRoles(new[] { employeeId }, new[] { "Manager" });
            Assert.Equal(new[] { "Employee" }, provider.GetRolesForUser(employeeId));
            // A role removed above can be added again.
            provider.AddUsersToRoles(new[] { employeeId }, new[] { "Manager" });
            Assert.True(provider.IsUserInRole(employeeId, "Manager"));
        }
    }
}
