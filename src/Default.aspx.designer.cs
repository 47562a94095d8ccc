namespace ObvaVik.WebAPI
{
    public partial class Default
    {
        /// <summary>
        /// form1
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
