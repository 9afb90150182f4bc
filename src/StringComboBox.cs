/// <summary>
/// Combo box whose items pair display text with a string value.
/// </summary>
public sealed class StringComboBox : TypedComboBox<string>
{ 
    public StringComboBox()
    {
    }
}
