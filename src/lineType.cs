/// <summary>
/// Three named positions top, mid and bot, valued 0, 1 and 2.
/// </summary>
public enum lineType { top, mid, bot }
