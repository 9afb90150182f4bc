using System.Windows.Forms;

// Text box used for the memo and preview fields.
public class ExtendedTextBox : TextBox
{
	// Constructor.
	public ExtendedTextBox()
	{}
}
