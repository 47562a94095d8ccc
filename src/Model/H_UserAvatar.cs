/*
 * Holds one avatar record of a user: three image strings, Avatar, AvatarLarge and AvatarThumb,
 * with a creation time, an IsUse flag and a view count.
 */
using System;

namespace ObvaVik.Model
{
    /// <summary>
    /// 用户头像
    /// </summary>
    public class H_UserAvatar
    {
        public int Id { get; set; }

        public string UserName { get; set; }

        public string Avatar { get; set; }

        public string AvatarLarge { get; set; }

        public string AvatarThumb { get; set; }

        public DateTime CreatedTime { get; set; }

        public bool IsUse { get; set; }

        public int ViewCount { get; set; }
    }
}
