/*
 * Holds the one-letter status codes that the API pages write back, either alone or as a prefix
 * before a colon and a detail, such as F:message.
 */
using System;

namespace ObvaVik.WebAPI
{
    public class Output
    {
        public static readonly string Success = "T";
        public static readonly string Fail = "F";
        public static readonly string Exception = "E";
        public static readonly string UserNameNotExist = "Y";
        public static readonly string PasswordInvalid = "M";
        public static readonly string UserNameExist = "C";
        public static readonly string EmailExist = "N";
    }
}
