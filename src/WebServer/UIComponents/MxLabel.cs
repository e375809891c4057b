namespace AspNet40.WebServer.UIComponents
{
    /// <summary>
    /// The dialogs' own Label; it sets nothing beyond what System.Windows.Forms.Label has.
    /// </summary>
    public class MxLabel : System.Windows.Forms.Label
    {
    }
}
