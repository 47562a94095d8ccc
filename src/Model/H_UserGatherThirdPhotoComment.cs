/*
 * Holds one comment row on a collected photo, linked to it through UserGatherThirdPhotoId; its
 * other fields match those of the avatar comment model.
 */
using System;

namespace ObvaVik.Model
{
    /// <summary>
    /// 用户收藏图片回复
    /// </summary>
    public class H_UserGatherThirdPhotoComment
    {
        public int Id { get; set; }

        public int UserGatherThirdPhotoId { get; set; }

        public string CommentUserName { get; set; }

        public string CommentBody { get; set; }

        public DateTime CommentTime { get; set; }

        public bool IsLike { get; set; }

        public bool IsRecommend { get; set; }

        public int Score { get; set; }
    }
}
