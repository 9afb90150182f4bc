using System;
using System.Windows.Forms;

// Wizard page.
public class PanelBase : UserControl
{
	// Page title, shown above the page.
	public string Title = String.Empty;
	// Page description, shown under the title.
	public string Description = String.Empty;

	// Constructor.
	public PanelBase()
	{}

	// Initialize control data.
	public virtual void LoadContent()
	{}
	// Validate control data.
	public new virtual bool Validate()
	{
		return true;
	}
}
