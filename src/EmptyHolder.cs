/*
 * Holds no state; its only constructor takes no arguments and does nothing.
 */
using System.Windows.Forms;
using System.Security.Permissions;

public sealed class EmptyHolder
{
    public EmptyHolder()
    {
    }
}
