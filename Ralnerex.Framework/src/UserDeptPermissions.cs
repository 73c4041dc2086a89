/*
 * Department permission entries for a member arrive as UserDeptPermissions and are turned into
 * dbUserDeptPermissions for local storage by a member-by-member copy. Both types declare the same
 * eight properties, so a property added to one must also be added to the other and to
 * ParseUserDeptPermissions, or it never reaches the stored copy. The conversion keeps no state and
 * can be called any number of times, each call giving a new object.
 */
using System;
using SQLite;

namespace Ralnerex.Framework
{
    /// <summary>
    /// One department permission as received, naming the member, the Bid value, a code and name,
    /// and the department's code and name; Type is an integer whose values are not spelled out
    /// here.
    /// </summary>
    public class UserDeptPermissions
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the member id.
        /// </summary>
        /// <value>
        /// The member id.
        /// </value>
        public int MemberId { get; set; }

        /// <summary>
        /// Gets or sets the bid.
        /// </summary>
        /// <value>
        /// The bid.
        /// </value>
        public int Bid { get; set; }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        ///科室Code
        /// </summary>
        /// <value>
        /// The dept code.
        /// </value>
        public string DeptCode { get; set; }

        /// <summary>
        /// Gets or sets the name of the dept.
        /// </summary>
        /// <value>
        /// The name of the dept.
        /// </value>
        public string DeptName { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public int Type { get; set; }

        /// <summary>
        /// Parses the user dept permissions.
        /// </summary>
        /// <returns>dbUserDeptPermissions.</returns>
        public dbUserDeptPermissions ParseUserDeptPermissions()
        {
            // Copies all eight properties. String properties are shared by reference, which does no
            // harm since strings are immutable.
            return new dbUserDeptPermissions()
            {
                Id = this.Id,
                MemberId = this.MemberId,
                Bid = this.Bid,
                Code = this.Code,
                Name = this.Name,
                DeptCode = this.DeptCode,
                DeptName = this.DeptName,
                Type = this.Type
            };
        }
    }

    /// <summary>
    /// Storage-side twin of UserDeptPermissions with the same eight properties, produced only by
    /// ParseUserDeptPermissions in the code here.
    /// </summary>
    public class dbUserDeptPermissions
    {

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the member id.
        /// </summary>
        /// <value>
        /// The member id.
        /// </value>
        public int MemberId { get; set; }

        /// <summary>
        /// Gets or sets the bid.
        /// </summary>
        /// <value>
        /// The bid.
        /// </value>
        public int Bid { get; set; }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the dept code.
        /// </summary>
        /// <value>
        /// The dept code.
        /// </value>
        public string DeptCode { get; set; }

        /// <summary>
        /// Gets or sets the name of the dept.
        /// </summary>
        /// <value>
        /// The name of the dept.
        /// </value>
        public string DeptName { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public int Type { get; set; }
    }
}
