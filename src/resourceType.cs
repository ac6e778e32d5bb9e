/// <summary>
/// Resource kinds, where None is the zero default for unset fields.
/// </summary>
public enum resourceType { None, Mana }
