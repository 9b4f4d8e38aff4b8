using System;

/// <summary>
/// Which distance a fade travels: the direct delta or the wrapped one (through 1 back to 0).
/// </summary>
public enum FadeDirection
{
    Direct = 0,
    Wrapped = 1,
}
