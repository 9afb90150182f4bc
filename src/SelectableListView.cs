/*
 * Editable list view using the default padding of 2 and adding nothing of its own.
 */
using System.Windows.Forms;

public sealed class SelectableListView : EditableListView
{
    public SelectableListView()
    {
    }
}
