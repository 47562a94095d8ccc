/*
 * Holds a photo that a user collected from another user, named by ThirdUserName, with thumbnail
 * and large image strings; here IsLike is a string, not a bool as in the comment models.
 */
using System;

namespace ObvaVik.Model
{
    /// <summary>
    /// 用户收藏图片
    /// </summary>
    public class H_UserGatherThirdPhoto
    {
        public int Id { get; set; }

        public string UserName { get; set; }

        public string ThirdUserName { get; set; }

        public string ThirdPhotoThumb { get; set; }

        public string ThirdPhotoLarge { get; set; }

        public string IsLike { get; set; }

        public string ShortDescription { get; set; }

        public DateTime CreatedTime { get; set; }

        public int ViewCount { get; set; }
    }
}
