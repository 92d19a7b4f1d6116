/*
 * Names the package URL for a background variant that adds nothing to its base.
 */
using FairyGUI;

public class CommmonBgCom3 : CommmonBgComBase
{
    public const string URL = "ui://Common/CommmonBgCom3";
}
