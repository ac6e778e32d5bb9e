/// <summary>
/// Team identifiers with explicit values; Mob implicitly takes 3 after Red.
/// </summary>
public enum teamType { None = 0, Blue = 1, Red = 2, Mob }
