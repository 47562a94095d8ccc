/*
 * Holds one user's contact details as strings, tied to the user by UserName, which the business
 * class of the same name uses for lookups. It carries phones, social accounts, a website and an
 * address split into province, city and district.
 */
using System;

namespace ObvaVik.Model
{
    /// <summary>
    /// 用户联系方式
    /// </summary>
    public class H_UserContact
    {
        public int Id { get; set; }

        public string UserName { get; set; }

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
    }
}
