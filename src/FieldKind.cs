// Value types of grid cells and import fields.
public enum FieldKind : int
{
	String = 10,
	Integer = 20,
	Number = 21,
	Date = 30,
	Boolean = 40,
}
