// Stand-in for NGUI's BetterList<T>: a plain list.
using System.Collections.Generic;

public class BetterList<T> : List<T>
{
}
