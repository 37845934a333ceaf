/// <summary>
/// Lets a type supply a path for an editor icon through one read-only property.
/// </summary>
public interface IFHierarchyIcon
{
	string EditorIconPath { get; }
}
