/*
 * Base for the table DAOs. Every Query overload returns null, and QueryAll returns an empty list,
 * unless a subclass overrides it. In developer mode the overloads log an error so that a call with
 * an unsupported key type gets noticed.
 */
using System.Collections.Generic;

public class DaoBase
{
    /// <summary>
    /// Subclasses override only the key type their map uses. DragonClawDao overrides just the long
    /// overload, so calling its Query with an int argument binds here and returns null.
    /// </summary>
    public virtual IMeta Query(int key)
    {
        if (DeveloperMode.isEnable)
        {
            Logger.LogError("Query(int key)未重定义");
        }
        return null;
    }

    public virtual IMeta Query(long key)
    {
        if (DeveloperMode.isEnable)
        {
            Logger.LogError("Query(long key)未重定义");
        }
        return null;
    }

    public virtual IMeta Query(string key)
    {
        if (DeveloperMode.isEnable)
        {
            Logger.LogError("Query(string key)未重定义");
        }
        return null;
    }

    public virtual IMeta Query(GameData key)
    {
        if (DeveloperMode.isEnable)
        {
            Logger.LogError("Query(GameData key)未重定义");
        }
        return null;
    }

    public virtual List<IMeta> QueryAll()
    {
        // Unlike the Query overloads, this logs nothing, so an unsupported QueryAll silently
        // yields an empty list.
        return new List<IMeta>();
    }
}
