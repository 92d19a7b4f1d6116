/*
 * Plain data records for one wing and its luster, holding only ids and levels.
 */
using NetCmd;

// 翅膀
public class COneWing
{
    public int Id;
    public int Level;
    public int StarLevel;
}

public class COneWingLuster
{
    public int Id;
    public int StarLevel;
}
