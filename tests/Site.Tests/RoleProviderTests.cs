using System;
using System.Linq;
using CustomMembership;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The role provider on the test database: the employee screens save every role ticked,
    /// including those the employee already holds.
    /// </summary>
    public class RoleProviderTests
    {
        [Fact]
        public void AddingRolesAgainKeepsOneOfEachAndAddsTheNewOne()
        {
            string employeeId = "role" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var provider = new EmployeeRoleProvider();

            provider.AddUsersToRoles(new[] { employeeId }, new[] { "Employee" });
            provider.AddUsersToRoles(new[] { employeeId }, new[] { "Employee", "Manager" });

            Assert.Equal(new[] { "Employee", "Manager" }, provider.GetRolesForUser(employeeId).OrderBy(r => r));
            Assert.True(provider.IsUserInRole(employeeId, "Manager"));
            Assert.False(provider.IsUserInRole(employeeId, "Admin"));
        }
    }
}
