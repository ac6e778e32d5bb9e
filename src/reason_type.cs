/// <summary>
/// Enumeration whose zero default is na; s_2_3 is the other value.
/// </summary>
public enum reason_type { na, s_2_3 }
