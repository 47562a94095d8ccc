/*
 * Holds one link from UserName to OtherUserName, with the kind of link kept as the string
 * RelationShip.
 */
using System;

namespace ObvaVik.Model
{
    /// <summary>
    /// 用户关系：0-关注 1-粉丝 2-拉黑
    /// </summary>
    public class H_UserRelationship
    {
        public int Id { get; set; }

        public string UserName { get; set; }

        public string OtherUserName { get; set; }

        public string RelationShip { get; set; }

        public DateTime CreatedTime { get; set; }
    }
}
