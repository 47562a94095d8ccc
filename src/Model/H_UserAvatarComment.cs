/*
 * Holds one comment row. UserAvatarId links it to an avatar by Id and CommentUserName names the
 * commenter, with like, recommend and score fields beside the text.
 */
using System;

namespace ObvaVik.Model
{
    /// <summary>
    /// 用户头像回复
    /// </summary>
    public class H_UserAvatarComment
    {
        public int Id { get; set; }

        public int UserAvatarId { get; set; }

        public string CommentUserName { get; set; }

        public string CommentBody { get; set; }

        public DateTime CommentTime { get; set; }

        public bool IsLike { get; set; }

        public bool IsRecommend { get; set; }

        public int Score { get; set; }
    }
}
