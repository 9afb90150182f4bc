// Marks the entry and settings dialogs.
public interface IEntryDialog
{
}
