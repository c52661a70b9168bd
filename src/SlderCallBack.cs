/// <summary>
/// Callback taking one long value and returning nothing.
/// </summary>
public delegate void SlderCallBack(long value);
