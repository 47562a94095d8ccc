/*
 * Checks a string against an email pattern held in one shared Regex.
 */
using System.Text.RegularExpressions;

namespace ObvaVik.Common
{
    /// <summary>
    /// 页面数据校验
    /// </summary>
    public class PageValidate
    {
        private static readonly Regex RegEmail = new Regex(@"^[\w-]+(\.[\w-]+)*@[\w-]+(\.[\w-]+)+$");

        /// <summary>
        /// 是否为Email地址
        /// </summary>
        public static bool IsEmail(string inputData)
        {
            return RegEmail.IsMatch(inputData);
        }
    }
}
