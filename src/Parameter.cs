/*
 * Defines the request field names the API pages read from the query string or form, and the
 * command words that choose an action. Pages compare Command values with these words ignoring
 * case, so add and ADD both select Add.
 */
using System;

namespace ObvaVik.WebAPI
{
    public class Parameter
    {
        public static readonly string UserName = "UserName";
        public static readonly string OtherUserName = "OtherUserName";
        public static readonly string Password = "Password";
        public static readonly string Email = "Email";
        public static readonly string Output = "Output";
        public static readonly string Command = "Command";
        /// <summary>
        /// Clients must send this field as DataValue, not JsonData, so renaming either side breaks
        /// the match.
        /// </summary>
        public static readonly string JsonData = "DataValue";
        //收藏图片资源ID
        public static readonly string ThirdPhotoId = "ThirdPhotoId";

        //关注或者拉黑关系
        //0-关注 1-粉丝 2-拉黑
        public static readonly string RelationShip = "RelationShip";

        //共返回多少条
        public static readonly string Number = "Number";

        //从第几条开始检索
        public static readonly string StartIndex = "StartIndex";

        public static readonly string CommentId = "CommentId";

        public static readonly string UserGatherThirdPhotoId = "UserGatherThirdPhotoId";
        public static readonly string ThirdPhotoThumb = "ThirdPhotoThumb";
        public static readonly string ThirdPhotoLarge = "ThirdPhotoLarge";
        public static readonly string IsLike = "IsLike";
        public static readonly string ShortDescription = "ShortDescription";

        public static readonly string CommentBody = "CommentBody";
        public static readonly string IsRecommend = "IsRecommend";
        public static readonly string Score = "Score";

        public static readonly string UserGatherThirdPhotoCommentId = "UserGatherThirdPhotoCommentId";
    }

    /// <summary>
    /// Values expected in the Command field, compared with CurrentCultureIgnoreCase. On the edit
    /// pages a command that matches nothing leaves the reply at its default, F.
    /// </summary>
    public class CommandParameterValue
    {
        public static readonly string Upload = "Upload";
        public static readonly string Add = "Add";
        public static readonly string Delete = "Delete";
        public static readonly string Update = "Update";
        public static readonly string All = "All";
        public static readonly string Single = "Single";
    }
}
