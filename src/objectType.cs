/// <summary>
/// Unit kinds checked by target searches and p_9's attack follow-up.
/// </summary>
public enum objectType { Cp, Mo, Tw, Nx }
