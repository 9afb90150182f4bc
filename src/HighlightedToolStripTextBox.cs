/*
 * A tool strip text box drawn as a flat window-colored rectangle whose border takes the renderer's
 * selected-highlight color while the pointer is over it or it has focus. The mouse and focus
 * overrides record that state in _status and repaint through SetStatus.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

// sensible replacement for ToolStripTextBox in ToolStrip controls
public sealed partial class HighlightedToolStripTextBox : ToolStripTextBox
{
    /// <summary>
    /// -1 until the first mouse or focus event, 1 while hovered or focused, 0 otherwise; OnPaint
    /// also checks Focused directly.
    /// </summary>
    private int _status = -1;			// mouse status

    public HighlightedToolStripTextBox()
    {
        Padding = new Padding(2);
        Margin = new Padding(4, 0, 1, 0);
        BorderStyle = BorderStyle.None;
    }

    // Paint the textbox rectangularly(with a border)
    protected override void OnPaint(PaintEventArgs e)
    {
        ProfessionalColorTable colorTable = new ProfessionalColorTable();

        // Colors come from the owner's professional renderer when it has one, and from a default
        // table otherwise.
        if (Owner != null && Owner.Renderer != null && Owner.Renderer is ToolStripProfessionalRenderer)
        {
            colorTable = ((ToolStripProfessionalRenderer)Owner.Renderer).ColorTable;
        }

        Color bgColor = SystemColors.Window;
        Color bdColor =
            (_status == 1 || Focused) ?
            colorTable.ButtonSelectedHighlightBorder :
            colorTable.SeparatorDark;


        // fill out backcolor
        using (SolidBrush b = new SolidBrush(bgColor))
        {
            e.Graphics.FillRectangle(b, 0, 2, Bounds.Width - 1, Bounds.Height - 5);
        }

        // border
        using (Pen p = new Pen(bdColor))
        {
            e.Graphics.DrawRectangle(p, 0, 2, Bounds.Width - 1, Bounds.Height - 5);
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        // Moving the mouse away keeps the highlight while the box still has focus; OnLostFocus
        // clears it later.
        if (!Focused)
            SetStatus(0);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        SetStatus(1);
    }

    protected override void OnMouseHover(EventArgs e)
    {
        base.OnMouseHover(e);
        SetStatus(1);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        SetStatus(1);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        SetStatus(0);
    }

    private void SetStatus(int status)
    {
        _status = status;
        Invalidate();
    }
}
