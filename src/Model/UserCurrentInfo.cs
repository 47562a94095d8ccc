/*
 * Carries a flat view of one user drawn from several records: the profile fields as in H_User, the
 * avatar fields and view count as in H_UserAvatar, the contact fields as in H_UserContact, and
 * four counts.
 */
using System;

namespace ObvaVik.Model
{
    /// <summary>
    /// 用户当前信息（User.aspx）：资料、当前头像、联系方式、关系与收藏数
    /// </summary>
    public class UserCurrentInfo
    {
        public DateTime? Birthday { get; set; }

        public string Sex { get; set; }

        public string Signature { get; set; }

        public string Avatar { get; set; }

        public string AvatarLarge { get; set; }

        public string AvatarThumb { get; set; }

        public DateTime CreatedTime { get; set; }

        public int ViewCount { get; set; }

        public string Email { get; set; }

        public string Phone1 { get; set; }

        public string Phone2 { get; set; }

        public string WeiBo { get; set; }

        public string WeiXin { get; set; }

        public string QQ { get; set; }

        public string Website { get; set; }

        public string HomeAddress { get; set; }

        public string Province { get; set; }

        public string City { get; set; }

        public string District { get; set; }

        /// <summary>
        /// FollowList, FanList, BlackList and GatherList are int counts, not lists.
        /// </summary>
        public int FollowList { get; set; }

        public int FanList { get; set; }

        public int BlackList { get; set; }

        public int GatherList { get; set; }
    }
}
