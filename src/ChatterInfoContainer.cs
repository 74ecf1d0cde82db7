/*
 * Gives a list of chatters its own type name, adding no members.
 */
using System.Collections.Generic;

public class ChatterInfoContainer : List<ChatterInfo>
{
}
