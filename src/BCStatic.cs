// Shared constants.
public sealed class BCStatic
{
    /// <summary>
    /// The start-up key, the same under the machine hive and the user hive.
    /// </summary>
    public static string RegKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

    public BCStatic()
    {
    }
}
