namespace milavia {
    /// <summary>
    /// The options window of the "options" menu item. getRegestry removes that item, so
    /// nothing opens it yet and it has no settings of its own.
    /// </summary>
    public class options : System.Windows.Forms.Form {
    }
}
