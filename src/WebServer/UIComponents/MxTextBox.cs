namespace AspNet40.WebServer.UIComponents
{
    /// <summary>
    /// The dialogs' own TextBox; it sets nothing beyond what System.Windows.Forms.TextBox has.
    /// </summary>
    public class MxTextBox : System.Windows.Forms.TextBox
    {
    }
}
