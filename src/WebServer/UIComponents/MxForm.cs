namespace AspNet40.WebServer.UIComponents
{
    /// <summary>
    /// The dialogs' own Form; it sets nothing beyond what System.Windows.Forms.Form has.
    /// </summary>
    public class MxForm : System.Windows.Forms.Form
    {
    }
}
