/*
 * Holds one user row as plain properties with no logic; Birthday is nullable, so a user may have
 * none, while CreatedTime always holds a value.
 */
using System;

namespace ObvaVik.Model
{
    /// <summary>
    /// 用户
    /// </summary>
    public class H_User
    {
        public int Id { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public DateTime CreatedTime { get; set; }

        public bool IsEffective { get; set; }

        public DateTime? Birthday { get; set; }

        public string Sex { get; set; }

        public string Signature { get; set; }
    }
}
